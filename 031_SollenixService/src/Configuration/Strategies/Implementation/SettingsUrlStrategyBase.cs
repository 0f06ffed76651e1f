/*
 * Pairs a URL generator and a URL parser for one schema version and handles export and import
 * through them. The constructor resolves both from their factories by SchemaVersion. FromUrl
 * passes a URL to the parser only if it is non-empty and carries at least one fragment key listed
 * in ImportParameters; otherwise it throws ImportUserConfigurationException with the invalid-URL
 * message.
 */
using System.Collections.Generic;
using System.Linq;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Network;
using Sollenix.Service.Configuration.Strategies.Interfaces;
using Sollenix.Service.Exceptions;
using Sollenix.Commons.Model.Settings;

namespace Sollenix.Service.Configuration.Strategies.Implementation
{
    public abstract class SettingsUrlStrategyBase : ISettingsUrlStrategy
    {
        public abstract string SchemaVersion { get; }

        protected abstract List<string> ImportParameters { get; }

        private readonly ISettingsUrlGenerator m_SettingsUrlGenerator;

        private readonly ISettingsUrlParser m_SettingsUrlParser;

        protected SettingsUrlStrategyBase(
            ISettingsUrlGeneratorFactory generatorFactory, ISettingsUrlParserFactory parserFactory)
        {
            // SchemaVersion is read here during base construction, so a derived override runs
            // before the derived constructor body and must not depend on fields that body sets.
            m_SettingsUrlGenerator = generatorFactory.Resolve(SchemaVersion);
            m_SettingsUrlParser = parserFactory.Resolve(SchemaVersion);
        }

        public EntireConfiguration FromUrl(string settingsUrl)
        {
            if (string.IsNullOrEmpty(settingsUrl))
            {
                Logger.Verbose("SettingsUrlStrategyBase.FromUrl(): Configuration url is empty");
                throw new ImportUserConfigurationException(Resources.Resources.InvalidUrl);
            }

            var paramsKeys = UrlUtils.GetQueryFragmentParameters(settingsUrl).Keys;

            if (!paramsKeys.Any(b => ImportParameters.Contains(b)))
            {
                Logger.Warn($"SettingsUrlStrategyBase.FromUrl(): There are no params which are specified for current strategy. Current strategy schema version is '{SchemaVersion}'");
                throw new ImportUserConfigurationException(Resources.Resources.InvalidUrl);
            }

            return m_SettingsUrlParser.Parse(settingsUrl);
        }

        public string ToUrl(EntireConfiguration entireConfiguration)
        {
            return m_SettingsUrlGenerator.GetUrl(entireConfiguration);
        }
    }
}
