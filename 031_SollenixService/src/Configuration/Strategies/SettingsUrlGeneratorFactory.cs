namespace Sollenix.Service.Configuration.Strategies
{
    using Sollenix.Service.Configuration.Strategies.Implementation;
    using Sollenix.Service.Configuration.Strategies.Interfaces;
    using System.Collections.Generic;

    /// <summary>
    /// Factory implementation for getting app settings url generator instance for the specified schema token.
    /// </summary>
    public class SettingsUrlGeneratorFactory :
        SettingsUrlComponentFactoryBase<ISettingsUrlGenerator>, ISettingsUrlGeneratorFactory
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="generators">App settings url generator implementations.</param>
        public SettingsUrlGeneratorFactory(IEnumerable<ISettingsUrlGenerator> generators)
            : base(generators, x => x.SchemaVersion)
        {
        }
    }
}
