namespace Sollenix.Service.Configuration.Strategies
{
    using Sollenix.Service.Configuration.Strategies.Implementation;
    using Sollenix.Service.Configuration.Strategies.Interfaces;
    using System.Collections.Generic;

    /// <summary>
    /// Factory implementation for getting app settings url parser instance for the specified schema token.
    /// </summary>
    public class SettingsUrlParserFactory :
        SettingsUrlComponentFactoryBase<ISettingsUrlParser>, ISettingsUrlParserFactory
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parsers">App settings url parser implementations.</param>
        public SettingsUrlParserFactory(IEnumerable<ISettingsUrlParser> parsers)
            : base(parsers, x => x.SchemaVersion)
        {
        }
    }
}
