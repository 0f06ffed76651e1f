/*
 * Builds the filter list manager's configuration for one filter list type.
 * GetFilterManagerConfiguration starts from the manager's own default configuration and replaces
 * its compilation policy. It then fills in the working directory, locale, timeout, product
 * identity and the metadata and localization URLs. By default each URL is the backend filter base
 * URL plus a fixed relative path. The URLs, the update concurrency and the dispatch delay can be
 * overridden when DeveloperConfigUtils.Config is an InstanceDeveloperConfigUtils, and the
 * integrity key from the preferences service is copied only when it is not empty.
 */
using System;
using Sollenix.Commons;
using Sollenix.Commons.Application;
using Sollenix.Commons.Localization;
using Sollenix.Commons.Settings;
using Sollenix.Service.Database;
using SolleNix.FilterListManager;
using SolleNix.Utils.Base.Logging;
using FilterListManager;
using IFilterListManager = SolleNix.FilterListManager.IFilterListManager;

namespace Sollenix.Service.FilterListManager
{
    using Configuration = global::FilterListManager.Configuration;
    /// <summary>
    /// Service for getting URLs to download filters and filter localizations
    /// </summary>
    public sealed class FilterManagerConfigurationService : IFilterManagerConfigurationService
    {
        // Urls of filters metadata
        private readonly string _filterMetadataUrl;
        /// <summary>
        /// Built once in the constructor and returned by AppendMetadataFileName for every type
        /// other than RegularFilter when no developer override is present.
        /// </summary>
        private readonly string _dnsFilterMetadatUrl;

        // Urls of filters localization metadata
        private readonly string _filterLocalizationMetadataUrl;
        private readonly string _dnsFilterLocalizationMetadataUrl;

        // Relative paths of filters metadata and localization files
        private const string DnsFilterMetadataPath = "/dns/filters_apps.json";
        private const string DnsFilterLocalizationMetadataPath = "/dns/filters_apps_i18n.json";
        private const string FilterMetadataPath = "/windows/filters.json";
        private const string FilterLocalizationMetadataPath = "/windows/filters_i18n.js";

        // Default values for update filters interval
        private const int DefaultUpdateFiltersIntervalInHrs = 5; //hrs
        private const int DefaultFilterListRequestTimeoutMs = 60 * 1000; //milliseconds, filter must be downloaded for 60 sec max

        private readonly IPreferencesService _preferencesService;

        /// <summary>
        /// Half the logical processors, never below one: 8 processors give 4, and 1 processor gives
        /// 0, which Math.Max raises to 1.
        /// </summary>
        private static readonly int UpdateFilterConcurrencyDefaultValue = Math.Max(1, Environment.ProcessorCount / 2);

        /// <summary>
        /// Used whenever the developer setting is missing, zero or negative.
        /// </summary>
        private const int UpdateFilterDispatchDelayDefaultValueMs= 60;
        
        /// <summary>
        /// Creates a new instance of this class
        /// </summary>
        public FilterManagerConfigurationService(IPreferencesService preferencesService)
        {
            _preferencesService = preferencesService;

            // Base URL plus relative path, computed once per instance; because the fields are
            // readonly, a later change to Urls.BackendFilterUrl does not reach this instance.
            _filterLocalizationMetadataUrl = Urls.BackendFilterUrl + FilterLocalizationMetadataPath;
            _dnsFilterLocalizationMetadataUrl = Urls.BackendFilterUrl + DnsFilterLocalizationMetadataPath;

            _filterMetadataUrl = Urls.BackendFilterUrl + FilterMetadataPath;
            _dnsFilterMetadatUrl = Urls.BackendFilterUrl + DnsFilterMetadataPath;
        }

        #region Methods

        private string AppendLocalizationUrl(FilterListType filterType)
        {
            // The as cast yields null when the developer config is absent or of another type, and
            // the ?. and ?? below then fall back to the built-in URL, as they also do when the
            // override getter returns null.
            InstanceDeveloperConfigUtils config = DeveloperConfigUtils.Config as InstanceDeveloperConfigUtils;

            // Only RegularFilter selects the Windows localization URL; every other FilterListType
            // gets the DNS one.
            switch (filterType)
            {
                case FilterListType.RegularFilter:
                    return config?.GetFiltersLocalizationUrl() ?? _filterLocalizationMetadataUrl;

                default:
                    return config?.GetDnsFiltersLocalizationUrl() ?? _dnsFilterLocalizationMetadataUrl;
            }
        }

        private string AppendMetadataFileName(FilterListType filterType)
        {
            InstanceDeveloperConfigUtils config = DeveloperConfigUtils.Config as InstanceDeveloperConfigUtils;

            // Same branching as AppendLocalizationUrl, applied to the metadata URLs.
            switch (filterType)
            {
                case FilterListType.RegularFilter:
                    return config?.GetFiltersMetadataUrl() ?? _filterMetadataUrl;

                default:
                    return config?.GetDnsFiltersMetadataUrl() ?? _dnsFilterMetadatUrl;
            }
        }

        private int GetUpdateFilterConcurrency()
        {
            // -1 stands for "no developer setting", covering both a missing config and a config of
            // another type.
            var value =
                (DeveloperConfigUtils.Config as InstanceDeveloperConfigUtils
                )?.GetFilterUpdateConcurrency() ?? -1;

            // Any value that is not positive, including the -1 sentinel, falls back to the
            // default; a setting of 3 is used as is, while 0 gives the processor-based default.
            var result = value > 0 ? value : UpdateFilterConcurrencyDefaultValue;

            Logger.Verbose($"Filter Update concurrency is {result}, raw value is {value}");
            return result;
        }
        
        private int GetUpdateFilterDispatchDelayMs()
        {
            var value = ((DeveloperConfigUtils.Config) as InstanceDeveloperConfigUtils
                )?.GetFilterUpdateDispatchDelayMs() ?? -1;

            // Same fallback rule with the 60 ms default: -1 or 0 gives 60, while 250 stays 250.
            return value <= 0 ? UpdateFilterDispatchDelayDefaultValueMs : value;
        }

        private void ConfigureIntegration(Configuration config)
        {
            var integrityKey = _preferencesService.GetFlmIntegrityKey();
            // Returning early leaves IntegrityKey as SpawnDefaultConfiguration set it, so an empty
            // key never overwrites it.
            if (string.IsNullOrEmpty(integrityKey))
            {
                Logger.Verbose("FLM service configuration: no integrity key, silent check is not possible");
                return;
            }
            config.IntegrityKey = integrityKey;
        }

        #endregion

        #region IFilterManagerConfigurationService members

        /// <summary>
        /// <see cref="IFilterManagerConfigurationService.GetFilterManagerConfiguration"/>
        /// </summary>
        public Configuration GetFilterManagerConfiguration(IFilterListManager notInitializedManager, FilterListType filterType, System.Collections.Generic.IEnumerable<string> compilerConditionalConstants)
        {
            string metadataUrl = AppendMetadataFileName(filterType);

            string metadataLocalizationUrl = AppendLocalizationUrl(filterType);

            // Starting from the manager's defaults means any field not set below keeps the
            // manager's own value.
            var configuration = notInitializedManager.SpawnDefaultConfiguration();

            // The policy is replaced before the AddRange below, so the constants go into a fresh
            // policy and none from the spawned default policy survive.
            configuration.FiltersCompilationPolicy = new FiltersCompilationPolicy();

            configuration.FilterListType = filterType;
            // A null sequence adds nothing to the new policy.
            if (compilerConditionalConstants != null)
            {
                configuration.FiltersCompilationPolicy.Constants.AddRange(compilerConditionalConstants);
            }

            configuration.WorkingDirectory = Locations.FilterManagerDirectory;
            configuration.Locale = Sollenix.Commons.Culture.Localization.ApplicationLanguage.IetfLanguageTag;
            configuration.DefaultFilterListExpiresPeriodSec = DefaultUpdateFiltersIntervalInHrs;
            configuration.MetadataUrl = metadataUrl;
            configuration.MetadataLocalesUrl = metadataLocalizationUrl;
            configuration.RequestTimeoutMs = DefaultFilterListRequestTimeoutMs;
            configuration.AutoLiftUpDatabase = true;
            configuration.AppName = ApplicationUtils.ProductName;
            configuration.Version = ApplicationUtils.ProductVersion;

            configuration.ShouldIgnoreExpiresForLocalUrls = true;

            ConfigureIntegration(configuration);

            // Both values come from the developer config when it holds positive values, otherwise
            // from the defaults above.
            configuration.FilterUpdateConcurrency = GetUpdateFilterConcurrency();
            configuration.FilterUpdateDispatchDelayMs = GetUpdateFilterDispatchDelayMs();

            return configuration;
        }

        #endregion
    }
}
