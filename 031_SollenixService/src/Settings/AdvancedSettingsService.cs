/*
 * Keeps the service's advanced settings. It loads them once from the preferences store into a
 * cache and hands out copies whose null entry values are filled from per-key default factories.
 * Changed entries are saved back, and the change is announced over the communication service. Most
 * defaults come from core filtering settings and DNS proxy defaults read once at construction; a
 * few are computed at fill time from the installed driver flags, the build type and the locale. At
 * construction and on each DriverInstalled event, the driver state and stored settings are
 * checked, and clients may be told that the settings can break applications compatibility. The
 * DISABLE_CLIENT_IPS default stays null until SetDefaultFallbackDomains stores a list, and Dispose
 * removes the driver event subscription.
 */
using Sollenix.Dns.AGDnsApi;
using Sollenix.Dns.Api.DnsProxyServer.Configs;
using Sollenix.Dns.DnsProxyServer;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Commons.Application;
using Sollenix.Commons.Localization;
using Sollenix.Commons.Model.Enums;
using Sollenix.Commons.Model.Settings;
using Sollenix.Core;
using Sollenix.Core.Api.ProxyServer.Configs;
using Sollenix.CoreApi.Driver;
using Sollenix.CoreApi.Driver.Configuration;
using Sollenix.Global.Model.Settings;
using Sollenix.Ipc.Events;
using Sollenix.Service.Database;
using Sollenix.Service.Settings.SettingsTransfer.Impl;
using SolleNix.Utils.Base.Collections;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Client;
using SolleNix.Utils.Common;
using SolleNix.Utils.Extensions;
using SolleNix.Utils.Ipc.Events;
using SolleNix.Utils.Lang;
using SolleNix.Utils.Workaround;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TinyMessenger;
using static Sollenix.CoreApi.Driver.Configuration.InstalledDriver;

namespace Sollenix.Service.Settings
{
    [Obsolete("Sollenix.Global.Model.Settings.AdvancedSettings is obsolete. Windows advanced settings should be used")]
    public class AdvancedSettingsService : IAdvancedSettingsService, IDisposable
    {
        #region Private fields

        private readonly IPreferencesService _preferencesService;
        private readonly ICommunicationService _communicationService;
        /// <summary>
        /// Its InstalledDriver flags are read in three places: at startup, in the compatibility
        /// check, and each time the ENABLE_TLS13 default is produced. Its DriverInstalled event
        /// drives the compatibility notification.
        /// </summary>
        private readonly IDriverManagementService _driverManagementService;

        private const int NO_DRIVERS = 1;
       
        /// <summary> Identifier of the locale in which SolleNix drivers do not support parameter change </summary>
        private static readonly string[] _notSupportedChangeDriverParameteLocale =
        {
            ATTRS.Russian, ATTRS.Chinese, ATTRS.China, ATTRS.Korean
        };

        /// <summary> Default list value of the advanced setting that holds localizations </summary>
        private static readonly List<string> _supportedLocalizationForAdvancedSettings = new List<string>
        {
            ATTRS.Albanian, 
            ATTRS.Czech,
            ATTRS.French,
            ATTRS.Spanish,
            ATTRS.Turkish,
            ATTRS.Welsh,
            ATTRS.Italian,
            ATTRS.Japanese,
            string.Empty,
            ATTRS.Kazakh,
            ATTRS.Mongolian,
            ATTRS.Tatar,
            ATTRS.Uzbek,
            ATTRS.Uyghur
        };

        /// <summary> Current list of fallback servers </summary>
        private List<string> _defaultFallbackDomains;

        /// <summary> Cached advanced settings </summary>
        [TempWorkaround("Variable is excluded  from obfuscationto remove DNS_BLOCKING_MODE settings value, more:https://tracker.example/browse/AG-24974")]
        [Obfuscation(Exclude = true)]
        private AdvancedSettings m_AdvancedSettings;

        /// <summary> Factories of the default values of advanced settings by their keys </summary>
        private Dictionary<string, Func<object>> _defaultSettingsValuesFactory;

        #endregion

        public AdvancedSettingsService(IPreferencesService preferencesService, ICommunicationService communicationService, IDriverManagementService driverManagementService)
        {
            Logger.InfoStartCreating(this);

            _preferencesService = preferencesService;
            _communicationService = communicationService;
            _driverManagementService = driverManagementService;

            // Must run before the handler call below. The handler reads settings through
            // GetAdvancedSettings, and while the factory is null, default filling only logs a
            // warning and skips every entry.
            InitializeDefaultSettingsFactory();
            
            // Handles the driver state that already holds at construction by calling the handler
            // directly. The subscription on the next line then covers later DriverInstalled
            // events.
            DriverManagementService_DriverInstalled(this, _driverManagementService.InstalledDriver);
            _driverManagementService.DriverInstalled += DriverManagementService_DriverInstalled;
           
            Logger.InfoCompleteCreating(this);
        }

        #region Private methods

        /// <summary>
        ///     Initializes the default settings factory
        /// </summary>
        private void InitializeDefaultSettingsFactory()
        {
            // Both default objects are fetched once here. The lambdas below capture these objects
            // instead of fetching defaults again on each call.
            var defaultFilteringSettings = CoreLibs.GetDefaultFilteringSettings();
            var defaultDnsProxyConfiguration = DnsProxyServer.GetDefaultDnsProxySettings();
            // Chooses the FILTER_SECURE_DNS_METHOD default: FilterTransparently when the core
            // default FilterSecureDnsTransparently is true, otherwise AllRequests.
            var secureFilteringMethod = defaultFilteringSettings.FilterSecureDnsTransparently
                ? SecureDnsFilteringMethod.FilterTransparently
                : SecureDnsFilteringMethod.AllRequests;

            // Each factory runs on every fill. The new List<string>() defaults therefore give each
            // entry its own list, while ADVANCED_SETTINGS_LOCALES hands out the same static list
            // and DISABLE_CLIENT_IPS hands out the current _defaultFallbackDomains reference.
            // Numeric core values are stored as strings via ToString, and drop boxes hold an
            // enum's integer value plus the enum type. ENABLE_TLS13 is evaluated at fill time:
            // with the Legacy flag set in InstalledDriver it becomes false even when the core
            // EnableTls13 is true.
            _defaultSettingsValuesFactory = new Dictionary<string, Func<object>>
            {
                // General
                {ATTRS.SOLLENIX_DNS_SERVERS, () => string.Empty},
                {ADVANCED_SETTING_NAMES.DARK_THEME, () => true},
                {ATTRS.FILTERING_MODE_ENABLED, () => true},
                {ADVANCED_SETTING_NAMES.ENABLE_FILTERING_LOG, () => true},
                {ADVANCED_SETTING_NAMES.FILTER_MOBILE_APP_TRAFFIC, () => false},
                {ADVANCED_SETTING_NAMES.DRIVER_PARAMETER_CHANGE_ENABLED, () => CheckDriverParameterChangeIsAvailability()},
                {ADVANCED_SETTING_NAMES.CACHE_SIZE, () => false},
                {ADVANCED_SETTING_NAMES.APPLICATION_FILTERING, () => false},

                // Encrypted connections
                {ADVANCED_SETTING_NAMES.TRUST_ALL_CERTIFICATES, () => false},
                {ADVANCED_SETTING_NAMES.TRUST_UNTRUSTED_CERTIFICATES, () => false},
                {ADVANCED_SETTING_NAMES.KEEP_SOLLENIX_SELF_SIGNED, () => false},
                {ADVANCED_SETTING_NAMES.GWENT_FILTER, () => false},
                {ADVANCED_SETTING_NAMES.KEEP_ALIVE_INTERVAL, () => defaultFilteringSettings.KeepAliveIntervalSecs.ToString()},
                {ADVANCED_SETTING_NAMES.KEEP_ALIVE_TIMEOUT, () => defaultFilteringSettings.KeepAliveTimeoutSecs.ToString()},
                {ADVANCED_SETTING_NAMES.ENABLE_TLS13, () => defaultFilteringSettings.EnableTls13 && !((_driverManagementService.InstalledDriver & InstalledDriver.Legacy) == InstalledDriver.Legacy)},
                {ADVANCED_SETTING_NAMES.ENABLE_ECH, () => defaultFilteringSettings.EnableEch},
                {ADVANCED_SETTING_NAMES.ENFORCE_CT, () => defaultFilteringSettings.EnforceCertificateTransparency},
                {ADVANCED_SETTING_NAMES.OCSP_CHECK, () => defaultFilteringSettings.OcspCheckEnabled},
                {ADVANCED_SETTING_NAMES.TLS_FRAGMENT_SIZE, () => defaultFilteringSettings.ClientHelloSplitFragmentSize.ToString()},
                {ADVANCED_SETTING_NAMES.HTTP_SPACE_JUGGLING_ENABLED, () => defaultFilteringSettings.HttpSpaceJugglingEnabled},
                {ADVANCED_SETTING_NAMES.HTTP_FRAGMENT_SIZE, () => defaultFilteringSettings.HttpSplitFragmentSize.ToString()},
                {ADVANCED_SETTING_NAMES.TLS_FRAGMENT_SPLIT_DELAY, () => defaultFilteringSettings.SplitDelayMs.ToString()},
                {ADVANCED_SETTING_NAMES.TLS_FIRST_PACKET_AVOID_REASSEMBLING_ENABLED, () => defaultFilteringSettings.IncreaseFirstPacketSizeEnabled},

                // Secure DNS
                {ADVANCED_SETTING_NAMES.FILTER_SECURE_DNS_METHOD, () => new AdvancedSettingDropBox(secureFilteringMethod.ToInt(), typeof(SecureDnsFilteringMethod))},
                {ADVANCED_SETTING_NAMES.FILTER_DNS_OVER_HTTPS, () => defaultFilteringSettings.FilterDnsTransparently},
                {ADVANCED_SETTING_NAMES.FILTER_SECURE_DNS, () => defaultFilteringSettings.FilterSecureDns},
                {ADVANCED_SETTING_NAMES.SERVERS_FALLBACK, () => new AdvancedSettingDropBox(1, typeof(Commons.Model.Enums.DnsFallbackMode))},

                // DNS-level filtering
                {ADVANCED_SETTING_NAMES.BLOCK_MEMORIZED_RESULTS, () => defaultFilteringSettings.KeepAliveEnabled},
                {ADVANCED_SETTING_NAMES.UPSTREAM_TIMEOUT, () => defaultDnsProxyConfiguration.UpstreamTimeoutMs.ToString()},
                {ADVANCED_SETTING_NAMES.DNS_PROXY_OPT_LIST_FOR_BLOCKING_ADBLOCK_RULES, () => new AdvancedSettingDropBox(defaultDnsProxyConfiguration.AdblockRulesBlockingMode.ToInt(), typeof(AdblockRuleBlockingMode))},
                {ADVANCED_SETTING_NAMES.DNS_PROXY_OPT_LIST_FOR_BLOCKING_HOSTS_RULES, () => new AdvancedSettingDropBox(defaultDnsProxyConfiguration.HostsRulesBlockingMode.ToInt(), typeof(HostsRuleBlockingMode))},
                {ADVANCED_SETTING_NAMES.DNS_PROXY_OPT_LIST_FOR_BLOCKING_IPV4_LOCAL_NETWORKS_IP, () => defaultDnsProxyConfiguration.CustomBlockingIpv4 ?? string.Empty},
                {ADVANCED_SETTING_NAMES.DNS_PROXY_OPT_LIST_FOR_BLOCKING_IPV6_LOCAL_NETWORKS_IP, () => defaultDnsProxyConfiguration.CustomBlockingIpv6 ?? string.Empty},
                {ADVANCED_SETTING_NAMES.BLOCK_ALL_HTTPS_QUERIES_ENABLED, () => defaultDnsProxyConfiguration.BlockEch},
                {ADVANCED_SETTING_NAMES.SERVE_SERVFAIL, () => defaultDnsProxyConfiguration.EnableServfailOnUpstreamsFailure},
                {ADVANCED_SETTING_NAMES.SERVE_PARALLEL_QUERIES, () => defaultDnsProxyConfiguration.EnableParallelUpstreamQueries},
                {ADVANCED_SETTING_NAMES.ENABLE_HTTP3, () => defaultDnsProxyConfiguration.EnableHttp3},
                {ADVANCED_SETTING_NAMES.ENABLE_FALLBACK_ON_UPSTREAM_FAILURE, () => defaultDnsProxyConfiguration.EnableFallbackOnUpstreamsFailure},
                {ADVANCED_SETTING_NAMES.DNS_FALLBACK_SERVERS, () => new List<string>()},
                {ADVANCED_SETTING_NAMES.DNS_BOOTSTRAP_SERVERS, () => new List<string>()},
                {ADVANCED_SETTING_NAMES.DISABLE_CLIENT_IPS, () => _defaultFallbackDomains},
                {ADVANCED_SETTING_NAMES.ENABLE_DNS_CACHE, () => true},
                {ADVANCED_SETTING_NAMES.ADVANCED_SETTINGS_LOCALES, () => _supportedLocalizationForAdvancedSettings},
                {ADVANCED_SETTING_NAMES.EXCLUDED_DOMAINS, () => new List<string>()},
                {ADVANCED_SETTING_NAMES.DISABLE_HTTP3, () => defaultFilteringSettings.Http3FilteringEnabled},
                {ADVANCED_SETTING_NAMES.COMPRESS_BODY, () => defaultFilteringSettings.CompressHttpBody},
            };
        }
        
        /// <summary>
        ///     Sets custom fallback domains, that will be installed as the WindowsRegistry default configuration
        /// </summary>
        /// <param name="defaultFallbackDomains"> The domains </param>
        public void SetDefaultFallbackDomains(List<string> defaultFallbackDomains)
        {
            // Only the reference is stored. The DISABLE_CLIENT_IPS factory reads this field on
            // every fill, so a later call changes the defaults of later fills. Before any call,
            // that factory returns null and the entry stays null.
            _defaultFallbackDomains = defaultFallbackDomains;
        }

        /// <summary>
        ///     Checks if a applications compatibility can brake by changes in advanced settings
        /// </summary>
        /// <returns> Is any changes in advanced settings that can brake applications compatibility </returns>
        public bool CheckIfAdvancedSettingsCanBreakApplicationsCompatibility(List<AdvancedSettingsEntry> advancedSettings)
        {
            // Compares the service's current InstalledDriver, not the event argument, for exact
            // equality. Any other value, including OnlyReadableData combined with further flags,
            // returns true, which the driver handler treats as no risk.
            if (_driverManagementService.InstalledDriver != InstalledDriver.OnlyReadableData)
            {
                Logger.Verbose("[ag:CheckIfAdvancedSettingsCanBreakApplicationsCompatibility] SolleNix drivers are working as usual");

                return true;
            }

            // Find uses ordinal equality on the DARK_THEME key and returns the first match if the
            // key occurs more than once. With no such entry the method returns true.
            var hasCustomDnsServersSetting = advancedSettings.Find(i => string.Equals(i.Key, ADVANCED_SETTING_NAMES.DARK_THEME));
            if (hasCustomDnsServersSetting == null)
            {
                Logger.Verbose("[ag:CheckIfAdvancedSettingsCanBreakApplicationsCompatibility] Changes in advanced settings can not break applications compatibility");

                return true;
            }

            // Only a boxed bool true counts as enabled. A string such as "True", or any other
            // non-bool value, is treated as disabled.
            var customDnsEnabled = hasCustomDnsServersSetting.Value is bool && (bool) hasCustomDnsServersSetting.Value;
            if (!customDnsEnabled)
            {
                Logger.Verbose("[ag:CheckIfAdvancedSettingsCanBreakApplicationsCompatibility] Changes in advanced settings can not break applications compatibility");

                return true;
            }

            // Reached only when the driver is exactly OnlyReadableData and the DARK_THEME entry
            // holds true; for example, those two conditions make the handler publish its
            // notification.
            return false;
        }

        /// <summary>
        ///     Gets the advanced settings
        /// </summary>
        /// <returns> The advanced settings </returns>
        public AdvancedSettings GetAdvancedSettings()
        {
            // The store is read only while the cache is null, so after the first call it is not
            // queried again. SaveAdvancedSettings keeps the cache current by replacing it.
            Logger.Verbose("[ag:ProtectionSettingsService.GetAdvancedSettings] Readening advanced settings");

            try
            {
                if (m_AdvancedSettings == null)
                {
                    // A null result from the store becomes an empty AdvancedSettings, which is
                    // cached too, so an empty store is not queried on later calls.
                    m_AdvancedSettings = _preferencesService.GetAdvancedSettings() ?? new AdvancedSettings();
                }

                // Default filling is applied to the object returned by Copy, not to
                // m_AdvancedSettings itself.
                var result = m_AdvancedSettings.Copy();

                // Only entries whose Value is null and whose key has a factory receive a default.
                // Keys missing from the stored list are not added here.
                FillEmptyEntriesWithDefaultValue(result.AdvancedSettingsEntries);

                return result;
            }
            catch (Exception ex)
            {
                Logger.Error("[ex:ProtectionSettingsService.GetAdvancedSettings.Error] Error while readening advanced settings, exception was thrown: {0}", ex);

                // Any failure, including one from the store, is logged and rethrown to the caller
                // with its original stack trace.
                throw;
            }
        }

        /// <summary>
        ///     Saves the advanced settings
        /// </summary>
        /// <param name="newAdvancedSettingsEntries"> The new advanced settings to save </param>
        public void SaveAdvancedSettings(List<AdvancedSettingsEntry> newAdvancedSettingsEntries)
        {
            // The current settings already carry the defaults filled in by GetAdvancedSettings.
            // Both the comparison below and the object saved to the store therefore include those
            // default values.
            var currentSettings = GetAdvancedSettings() ?? new AdvancedSettings();

            // When the supplied list equals the current entries according to CollectionsEquals,
            // nothing is stored, the cache is kept and no change message is published.
            if (newAdvancedSettingsEntries.CollectionsEquals(currentSettings.AdvancedSettingsEntries))
            {
                Logger.Info("[ag:ProtectionSettingsService.SaveAdvancedSettings] Nothing changed (specified advanced settings are equal to current): {0}", newAdvancedSettingsEntries);
                return;
            }

            Logger.Info("[ag:ProtectionSettingsService.SaveAdvancedSettings] Saving advanced settings");

            foreach (var setting in newAdvancedSettingsEntries)
            {
                Logger.Verbose("[ag:ProtectionSettingsService.SaveAdvancedSettings] Setting advanced setting: {0}", setting);

                // Entries are applied through Set in the order of the supplied list.
                currentSettings.Set(setting);
            }

            // The cache is replaced before the store call. If that call throws, the cache already
            // holds the new values and no change message is published.
            m_AdvancedSettings = currentSettings;
            _preferencesService.SaveAdvancedSettings(currentSettings);

            // Published only after the store call returns, so a subscriber that reads the settings
            // back gets the new cache.
            _communicationService.Publish(new ServiceAdvancedSettingsChangedMessage());

            Logger.Info("[ag:ProtectionSettingsService.SaveAdvancedSettings] Advanced settings have been saved: {0}", currentSettings);
        }

        /// <summary>
        ///     Reset advanced settings to defaults
        /// </summary>
        public void ResetAdvancedSettingsToDefaults()
        {
            // The default configuration's entries go through SaveAdvancedSettings. They are
            // therefore compared with the current settings, applied through Set, and published
            // only when they differ.
            var defaultSettings = SettingsImportService.GetDefaultSettingsConfiguration().AdvancedSettings;

            this.SaveAdvancedSettings(defaultSettings.AdvancedSettingsEntries);
            this.FillEmptyEntriesWithDefaultValue(defaultSettings.AdvancedSettingsEntries);

            Logger.Info("[ag:ProtectionSettingsService.ResetAdvancedSettingsToDefaults] Advanced settings have been resetted");
        }
        #endregion

        #region Event handlers

        /// <summary>
        ///     Handles the DriverInstalled event of the DriverManagementService control
        /// </summary>
        private void DriverManagementService_DriverInstalled(object sender, Sollenix.CoreApi.Driver.Configuration.InstalledDriver m)
        {
            // Returns early unless the event value has the OnlyReadableData flag. A value carrying
            // extra flags passes this test, but the check below then returns true unless the
            // service's InstalledDriver equals OnlyReadableData exactly.
            if ((m & InstalledDriver.OnlyReadableData) != InstalledDriver.OnlyReadableData)
            {
                Logger.Verbose("[ag:DriverManagementService_DriverInstalled] Driver not in \"ReadableData\" state.");
                return;
            }

            // Read through GetAdvancedSettings, so null values already hold defaults. For example,
            // a stored DARK_THEME entry with a null Value is filled with true and counts as
            // enabled in the check.
            var advancedSettings = GetAdvancedSettings();
            if (CheckIfAdvancedSettingsCanBreakApplicationsCompatibility(advancedSettings.AdvancedSettingsEntries))
            {
                Logger.Verbose("[ag:DriverManagementService_DriverInstalled] Changes in advanced settings can not break applications compatibility: {0}", m);
                return;
            }

            // Publishing message that indicates about that changes in advanced settings can break 
            // applications compatibility
            Logger.Info("[ag:DriverManagementService_DriverInstalled] Notifying clients about that changes in advanced settings can break applications compatibility");
            // Nothing records an earlier notification, so every qualifying call, including the one
            // from the constructor, publishes again.
            _communicationService.Publish(new ServiceSettingsCanBreakApplicationsCompatibilityMessage());
        }

        #endregion

        #region Global.Model.Settings.AdvancedSettingsEntry list handling

        /// <summary>
        ///     Fills empty advanced settings entries with default value
        /// </summary>
        /// <param name="entries"> The entries </param>
        private void FillEmptyEntriesWithDefaultValue(List<AdvancedSettingsEntry> entries)
        {
            // A null list makes the foreach throw a NullReferenceException. Null entries inside
            // the list are handled by the per-entry method.
            foreach (var entry in entries)
            {
                FillEmptyEntryWithDefaultValue(entry);
            }
        }

        /// <summary>
        ///     Fills empty advanced settings entry with default value
        /// </summary>
        /// <param name="entry"> The entry </param>
        private void FillEmptyEntryWithDefaultValue(AdvancedSettingsEntry entry)
        {
            // A null entry, a null key or a missing factory each produce a warning and leave the
            // entry unchanged.
            if (entry == null)
            {
                Logger.Warn("[ag:FillEmptyEntryWithDefaultValue] Entry is null");
                return;
            }

            if (entry.Key == null)
            {
                Logger.Warn("[ag:FillEmptyEntryWithDefaultValue] Entry.Key is null");
                return;
            }

            if (_defaultSettingsValuesFactory == null)
            {
                Logger.Warn("[ag:FillEmptyEntryWithDefaultValue] Default settings values factory is null");
                return;
            }

            Func<object> factory;
            // Non-null values, even false or an empty string, are never overwritten. The
            // dictionary uses the default case-sensitive string comparison, so a key that differs
            // only in case finds no factory and keeps its null value.
            if (entry.Value != null || !_defaultSettingsValuesFactory.TryGetValue(entry.Key, out factory))
            {
                return;
            }

            // The factory is invoked separately for each entry, so fill-time defaults such as
            // ENABLE_TLS13 reflect the driver state at that moment.
            entry.Value = factory.Invoke();
        }

        #endregion

         /// <summary> Checks if the localization allows changing SolleNix drivers parameters </summary>
        private bool CheckDriverParameterChangeIsAvailability()
        {
            // An MS Store build always yields false, without looking at the locale.
            if (ApplicationUtils.IsMsStoreBuild())
            {
                Logger.Trace("[ag: CheckDriverParameterChangeIsAvailability] The test has been launched in the building for MS Store. Driver is not affected. ");
                return false;
            }

            var IetfLanguageTag = Localization.ApplicationLanguage.IetfLanguageTag;
            var validStateIetfLanguageTag = LocalizationUtils.GetAppropriateLocale(Localization.SUPPORTED_LOCALES).IetfLanguageTag;
            // Both the application language tag and the tag chosen by GetAppropriateLocale are
            // compared case-insensitively with the listed locales. A match on either one gives
            // false; for example, if only the application language matches, the result is still
            // false.
            var result = !_notSupportedChangeDriverParameteLocale.Any(i => i.EqualsIgnoreCase(validStateIetfLanguageTag) 
                                                                           || i.EqualsIgnoreCase(IetfLanguageTag));
            Logger.Info("[ag:CheckDriverParameterChangeIsAvailability] Driver is affected: {0}. Current_Locale: {1}, ApplicationLanguage_Locale: {2}", result, validStateIetfLanguageTag, IetfLanguageTag);

            return result;
        }

        #region IDisposable implementation

        /// <summary>
        ///     Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources
        /// </summary>
        public void Dispose()
        {
            // Removes the handler added in the constructor. The cached settings are left as they
            // are.
            _driverManagementService.DriverInstalled -= DriverManagementService_DriverInstalled;

            Logger.Info("[ag:Dispose] Object has been disposed");
        }
        #endregion
    }
}
