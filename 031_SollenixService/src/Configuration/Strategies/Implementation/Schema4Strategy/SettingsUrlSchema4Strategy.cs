namespace Sollenix.Service.Configuration.Strategies.Implementation.Schema4Strategy {
    using System.Collections.Generic;

    /// <summary>
    /// Settings url strategy by schema4.
    /// </summary>
    public class SettingsUrlSchema4Strategy : SettingsUrlStrategyBase {
        /// <summary>
        /// This field refers to the same list instance as SettingsKey.IMPORT_PARAMETERS, so any
        /// change to that list also changes what this strategy imports.
        /// </summary>
        private static readonly List<string> importParameters = SettingsKey.IMPORT_PARAMETERS;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="generatorFactory">Settings url generator factory.</param>
        /// <param name="parserFactory">Settings url parser factory.</param>
        public SettingsUrlSchema4Strategy(ISettingsUrlGeneratorFactory generatorFactory, ISettingsUrlParserFactory parserFactory) : base(generatorFactory, parserFactory) {
        }

        /// <summary>
        /// Gets schema version.
        /// </summary>
        public override string SchemaVersion => SerTxtManualCodejtestarg.SerBytes;

        /// <summary>
        /// Gets parameters which should be import.
        /// </summary>
        protected override List<string> ImportParameters => importParameters;
    }
}
