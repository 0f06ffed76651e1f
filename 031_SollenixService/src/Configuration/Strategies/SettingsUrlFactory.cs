namespace Sollenix.Service.Configuration.Strategies
{
    using Sollenix.Commons.Model.Settings;
    using Sollenix.Service.Configuration.Strategies.Interfaces;
    using SolleNix.Utils.Base.Files;
    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Base.Network;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Factory of the app settings components generator implementation concrete for specified <see cref="string"/> settings schema token.
    /// </summary>
    public class SettingsUrlFactory : ISettingsUrlFactory
    {
        /// <summary>
        /// Dictionary of app settings components generator implementations
        /// </summary>
        private readonly Dictionary<string, ISettingsUrlStrategy> _serializers = new Dictionary<string, ISettingsUrlStrategy>();

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="strategies">Strategies for work with settings url.</param>
        public SettingsUrlFactory(IEnumerable<ISettingsUrlStrategy> strategies)
        {
            Initialize(strategies);
        }
        
        /// <inheritdoc />
        public EntireConfiguration FromUrl(string settingsUrl)
        {
            var schema = GetSchema(settingsUrl);
            var strategy = GetStrategy(schema);
            return strategy.FromUrl(settingsUrl);
        }

        /// <inheritdoc />
        public string ToUrl(EntireConfiguration entireConfiguration)
        {
            // A non-empty ExportPath selects V3, anything else V2; V4 is reached only through the
            // fallback in GetStrategy.
            var schema = !string.IsNullOrEmpty(entireConfiguration.ExportPath) ? SettingsSchema.V3 : SettingsSchema.V2;
            var strategy = GetStrategy(schema);
            return strategy.ToUrl(entireConfiguration);
        }

        private void Initialize(IEnumerable<ISettingsUrlStrategy> settingsUrlStrategies)
        {
            foreach (var settingsUrlStrategy in settingsUrlStrategies)
            {
                // Dictionary.Add throws on a duplicate SchemaVersion, so two strategies for one
                // schema fail at construction.
                _serializers.Add(settingsUrlStrategy.SchemaVersion, settingsUrlStrategy);
            }
        }

        /// <summary>
        /// Gets app settings components generator implementation for specified <see cref="string"/> settings schema token.
        /// </summary>
        /// <param name="schema">Application settings schema token.</param>
        /// <returns>Search app settings components generator implementation.</returns>
        private ISettingsUrlStrategy GetStrategy(string schema)
        {
            // A registered null strategy is treated as missing and falls through to the V4
            // fallback.
            if (_serializers.TryGetValue(schema, out ISettingsUrlStrategy strategy) && strategy != null)
            {
                Logger.Verbose("Found suitable strategy by {0} schema", schema);
                return strategy;
            }

            Logger.Warn("Cannot find suitable strategy by {0} schema", schema);
            // Any unknown schema, including one read from an imported link, is served by V4 if it
            // exists; the exception comes only when V4 is also absent.
            if (_serializers.TryGetValue(SettingsSchema.V4, out ISettingsUrlStrategy latestStrategy))
            {
                return latestStrategy;
            }

            Logger.Warn("Couldn't use {0} as fallback value, because it is not set in {1}", SettingsSchema.V4,
                string.Join(", ", _serializers.Select(p => p.Key)));
            
            throw new KeyNotFoundException("Could not find suitable strategy implementation for the schema '" + schema + "'");
        }

        /// <summary>
        /// Get's shema from the passed configuration url.
        /// </summary>
        /// <param name="url">Configuration sharing url.</param>
        /// <returns>Settings schema to be used for import.</returns>
        private string GetSchema(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                Logger.Verbose("Url is empty, fallback to latest schema: {0}", SettingsSchema.V4);
                return SettingsSchema.V4;
            }

            // A local file path is checked before query parsing, so an existing file is always
            // read as V3 whatever its name contains.
            if (PathUtils.IsPathExists(url))
            {
                Logger.Verbose("Url matches a path on the local file system, so the version is 3");
                return SettingsSchema.V3;
            }

            var schema = UrlUtils.GetQueryFragmentParameter(url, Implementation.SettingsKeyBase.VERSION_CODE);
            if (!string.IsNullOrEmpty(schema))
            {
                Logger.Verbose("Schema found in url: {0}", schema);
                return schema;
            }

            // A link without a schema version parameter is read as V4.
            return SettingsSchema.V4;
        }
    }
}
