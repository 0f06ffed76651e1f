using System.Collections.Generic;

namespace Sollenix.Service.Configuration.Strategies.Implementation.Schema1Strategy
{
    /// <summary>
    /// First schema of settings URL
    /// </summary>
    public class SettingsUrlSchema1Strategy : SettingsUrlStrategyBase
    {
        /// <summary>
        /// The shared key list is captured once, when the type is initialized.
        /// </summary>
        private static readonly List<string> IMPORT_PARAMETERS = SettingsKey.IMPORT_PARAMETERS;

        /// <summary>
        /// Constructor
        /// </summary>
        public SettingsUrlSchema1Strategy(ISettingsUrlGeneratorFactory generatorFactory, ISettingsUrlParserFactory parserFactory) : base(generatorFactory, parserFactory)
        {
        }

        /// <summary>
        /// Parent version
        /// </summary>
        public override string SchemaVersion => Resources.SERVICE_SETTINGS_URL_SCHEMA_1_STRATEGY_SCHEMA_VERSION;

        /// <summary>
        /// List of settings where strategy will work
        /// </summary>
        protected override List<string> ImportParameters => IMPORT_PARAMETERS;
    }
}
