/*
 * Builds the parameter dictionary for a Schema4 settings-sharing URL from a SettingsConfiguration.
 * GetGeneralConfiguration is the entry point. It creates one dictionary and passes it through a
 * fixed sequence of private setters, and each setter adds the keys for its own area. Booleans are
 * written as "1" or "0", and id and address lists are joined with
 * SettingsKeyBase.SPLIT_URL_PARAMETERS. The includeDisabledSettings flag decides whether the
 * options under stealth, extensions and browsing security are still written when their own toggle
 * is off. The Schema4 parser reads back the same keys, so the two classes must change together.
 */
namespace Sollenix.Service.Configuration.Strategies.Implementation.Schema4Strategy
{
    using System.Collections.Generic;
    using System.Linq;

    using SolleNix.Utils.Base.DriverInstaller;
    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Base.Network;
    using SolleNix.Utils.Base.Utils;

    using Commons.Model.AdBlocker;

    using Dns;

    using Global.Model.Protobuf;
    using Global.Model.Userscripts;
    using Global.Settings;

    using License;

    /// <summary>
    /// Schema4 URL generator
    /// </summary>
    public class SettingsUrlSchema4Generator : SettingsUrlGeneratorBase
    {
        #region Fields

        /// <summary>
        /// Boolean encodings for the URL. The Schema4 parser reads "1", or "true" in any casing, as
        /// true, so "0" reads back as false.
        /// </summary>
        private const string STEALTH_MODE_OPTION_ENABLED = "1";
        private const string STEALTH_MODE_OPTION_DISABLED = "0";

        /// <summary>,
        /// A mapping from driver type to a string expected by channels. This is a duty of a parser
        /// to map driver type to the value expected by channels api. 
        /// </summary>
        private static readonly IDictionary<DriverType, string> DriverTypes = new Dictionary<DriverType, string>
        {
            { DriverType.Tdi, Strings.Default },
            { DriverType.Ndis, "ndis" },
            { DriverType.None, Strings.None },
        };

        #endregion

        /// <summary>
        /// See Also <see cref="SettingsUrlSchema3Generator.SettingsUrlSchema3Generator"/> constructor.
        /// </summary>
        public SettingsUrlSchema4Generator(IDnsApiConfigurationService dnsApiConfiguration, ILicenseService licenseService) : base(dnsApiConfiguration, licenseService)
        {
        }

        #region SettingsUrlGeneratorBase implementations

        /// <summary>
        /// Gets schema version
        /// </summary>
        public override string SchemaVersion => SchemaVersions.Schema4;

        /// <summary>
        /// Encodes boolean value
        /// </summary>
        /// <param name="value">Value</param>
        /// <returns>String format</returns>
        protected override string EncodeBoolean(bool value)
        {
            return value ? STEALTH_MODE_OPTION_ENABLED : STEALTH_MODE_OPTION_DISABLED;
        }

        /// <summary>
        /// Converts regular filters to string
        /// </summary>
        /// <param name="filters">Regular filters</param>
        /// <returns>Regular filters config as in url format string</returns>
        protected override string GetRegularFiltersConfigurationString(IEnumerable<FilterSubscription> filters)
        {
            // Collects only ids of regular subscriptions. Custom filters are written separately,
            // under their own key, by GetCustomFiltersConfigurationString.
            List<int> regularFilterIds = new List<int>();

            foreach (var filter in filters)
            {
                // Skips custom subscriptions and the user-rules list. For example, enabled filters
                // with ids 2 and 7 plus the user-rules entry produce "2", the separator, then "7".
                if (filter.IsCustom || filter.FilterId == Commons.RustConstants.FilterListManagerConstants.UserRulesId)
                {
                    continue;
                }
                regularFilterIds.Add(filter.FilterId);
            }

            // An empty input yields an empty string, and SetFiltersSubscriptions still writes it
            // under the regular-list key.
            return string.Join(SettingsKeyBase.SPLIT_URL_PARAMETERS, regularFilterIds);
        }

        /// <summary>
        /// Gets general configuration
        /// </summary>
        /// <param name="settingsConfiguration">Settings configuration with current selected settings</param>
        /// <param name="reportPage">URL used to share the settings</param>
        /// <param name="includeDisabledSettings">True to include settings that has default state</param>
        /// <returns>Configuration parameters</returns>
        protected override Dictionary<string, string> GetGeneralConfiguration(SettingsConfiguration settingsConfiguration, string reportPage, bool includeDisabledSettings)
        {
            Logger.Verbose("Getting general configuration parameter as strings for report settings URL generation");
            // This one dictionary is shared by every setter below, and each setter adds only its
            // own keys.
            Dictionary<string, string> configuration = new Dictionary<string, string>();

            // The schema version comes first. It is the same value that SchemaVersion reports.
            SetSchemaVersion(configuration);

            SetSollenixBlockerParameters(configuration, settingsConfiguration);

            SetCustomFilters(settingsConfiguration, configuration);

            FillLicenseType(configuration);

            // This setter and several after it receive includeDisabledSettings. When it is false,
            // options that depend on a toggle that is off are left out.
            SetProtectionSettings(configuration, settingsConfiguration, reportPage, includeDisabledSettings);

            SetAdditionalOptions(configuration, settingsConfiguration, includeDisabledSettings);

            SetExtensionOptions(configuration, settingsConfiguration, includeDisabledSettings);

            // The DNS setters ignore includeDisabledSettings and write their values whatever the
            // toggle states are.
            SetDnsProtectionSettings(configuration, settingsConfiguration);

            SetCustomDnsServer(configuration, settingsConfiguration);

            SetDnsCustomFilters(configuration, settingsConfiguration);

            SetBrowsingSecurityOptions(configuration, settingsConfiguration, includeDisabledSettings);

            return configuration;
        }

        #endregion

        private void SetSchemaVersion(Dictionary<string, string> configuration)
        {
            SetParameter(configuration, SettingsKeyBase.VERSION_CODE, SchemaVersions.Schema4);
        }

        private void SetSollenixBlockerParameters(Dictionary<string, string> configuration, SettingsConfiguration settingsConfiguration)
        {
            SetBooleanParameter(configuration, SettingsKey.ADBLOCKER_ENABLED, settingsConfiguration.ProtectionSettings.IsAdBlockerEnabled);
        }

        private void SetCustomFilters(SettingsConfiguration settings, Dictionary<string, string> configuration)
        {
            // Handles standard content-blocking subscriptions. DNS subscriptions go through the
            // same helper in SetDnsCustomFilters, with DNS keys.
            SetFiltersSubscriptions(settings, configuration, FilterSubscriptionType.Standard, SettingsKey.ADBLOCKER_REGULAR_FILTERS, SettingsKey.FILTER_CUSTOM_FILTERS);
        }

        private void SetProtectionSettings(Dictionary<string, string> configuration, SettingsConfiguration settingsConfiguration,
            string reportPage, bool includeDisabledSettings)
        {
            Global.Model.Settings.StealthModeSettings stealthModeSettings = settingsConfiguration.ProtectionSettings.StealthModeSettings;

            bool areStealthModeEnabled = settingsConfiguration.ProtectionSettings.IsStealthModeEnabled;
            // The stealth toggle is written even when the rest of this section is skipped.
            SetBooleanParameter(configuration, SettingsKey.ENABLE_STEALTH, areStealthModeEnabled);

            // With stealth off and includeDisabledSettings false, only ENABLE_STEALTH is emitted.
            // The parser also stops reading stealth options when that flag is false.
            if (!areStealthModeEnabled && !includeDisabledSettings)
            {
                return;
            }

            SetBooleanParameters(SettingsKey.ProxySettingsMap, configuration, stealthModeSettings);
            SetBooleanParameter(configuration, SettingsKey.ANTI_DPI_KEY, stealthModeSettings.AntiDpiConfiguration.Enabled);

            // A cookie TTL is written only while its blocking option is on. The parser treats a
            // present TTL as blocking on with that TTL, and an absent one as off with the core
            // default TTL.
            if (stealthModeSettings.BlockFirstPartyCookies)
            {
                SetParameter(configuration, SettingsKey.FIRST_PARTY_COOKIES_TTL, stealthModeSettings.BlockFirstPartyCookiesMin.ToString());
            }

            if (stealthModeSettings.BlockThirdPartyCookies)
            {
                SetParameter(configuration, SettingsKey.THIRD_PARTY_COOKIES_TTL, stealthModeSettings.BlockThirdPartyCookiesPeriodMin.ToString());
            }

            bool isBlockTrackersEnabled = IsBlockTrackersEnabled(settingsConfiguration);
            SetBooleanParameter(configuration, SettingsKey.BLOCK_TRACKERS_KEY, isBlockTrackersEnabled);

            if (stealthModeSettings.RemoveReferrerFromThirdPartyRequests)
            {
                // When no custom referrer is set, falls back to the host of reportPage, taken with
                // UrlUtils.GetHost. This gives a non-empty value, so the parser turns
                // RemoveReferrerFromThirdPartyRequests back on.
                string customReferrer = string.IsNullOrEmpty(stealthModeSettings.CustomReferrer) ? UrlUtils.GetHost(reportPage) : stealthModeSettings.CustomReferrer;
                SetParameterWithEncode(configuration, SettingsKey.CUSTOM_REFERER, customReferrer);
            }

            if (stealthModeSettings.HideUserAgent)
            {
                // Written only when HideUserAgent is on. The parser maps a non-empty value to
                // HideUserAgent true.
                SetParameterWithEncode(configuration, SettingsKey.CUSTOM_USER_AGENT, stealthModeSettings.CustomUserAgent);
            }

            // The Flash and Java flags are only emitted inside the stealth section. The parser
            // likewise reads them only after its stealth check.
            SetBooleanParameter(configuration, SettingsKey.BLOCK_FLASH, settingsConfiguration.WindowsAdvancedSettings.BlockBrowserFlash.Value);
            SetBooleanParameter(configuration, SettingsKey.BLOCK_JAVA, settingsConfiguration.WindowsAdvancedSettings.BlockJava.Value);
        }

        private void SetAdditionalOptions(Dictionary<string, string> configuration, SettingsConfiguration settingsConfiguration, bool includeDisabledSettings)
        {
            Global.Model.Settings.StealthModeSettings stealthModeSetting = settingsConfiguration.ProtectionSettings.StealthModeSettings;

            // Unknown driver types are sent as Strings.None (see GetDriverType).
            string driverType = GetDriverType(settingsConfiguration.NetworkSettings.DriverType);
            SetParameter(configuration, SettingsKey.DRIVER_TYPE, driverType);

            // These Windows options are written whatever the stealth state. The parser reads them
            // in ParseNetworkSettings, also outside its stealth check.
            SetBooleanParameter(configuration, SettingsKey.DISABLE_WINDOWS_TELEMETRY, stealthModeSetting.DisableWindowsTelemetry);
            SetBooleanParameter(configuration, SettingsKey.TURN_OFF_ADVERTISING_ID, stealthModeSetting.TurnOffAdvertisingId);
            SetBooleanParameter(configuration, SettingsKey.DISABLE_DEFENDER, stealthModeSetting.DisableWindowsDefender);
            SetBooleanParameter(configuration, SettingsKey.DISABLE_WINDOWS_PUSH_MESSAGE_SERVICE, stealthModeSetting.DisableWAPPushMessageRoutingService);
            SetBooleanParameter(configuration, SettingsKey.WINDOWS_RECALL, stealthModeSetting.DisableWindowsRecall);

            // The custom IP is sent only while HideIp is on. The parser sets HideIp from whether
            // this key has a value.
            if (stealthModeSetting.HideIp)
            {
                SetParameterWithEncode(configuration, SettingsKey.CUSTOM_IP, stealthModeSetting.CustomIp);
            }
        }

        private void SetExtensionOptions(Dictionary<string, string> configuration, SettingsConfiguration settingsConfiguration, bool includeDisabledSettings)
        {
            // The extensions toggle is written before the early return, so it is present even when
            // the URL list is not.
            SetBooleanParameter(configuration, SettingsKey.ENABLE_USERSCRIPTS, settingsConfiguration.ProtectionSettings.IsExtensionsEnabled);

            // When disabled settings are requested we need to include empty URLs too, but keep current behavior for other modes
            if (!settingsConfiguration.ProtectionSettings.IsExtensionsEnabled && !includeDisabledSettings)
            {
                Logger.Verbose("Extensions are disabled, skip applying the custom userscripts settings");
                return;
            }

            // When includeDisabledSettings is true, the list is written even with extensions off,
            // so it may be empty.
            string customUserscriptUrls = GetExtensionsConfigurationString(settingsConfiguration.Userscripts);
            SetParameterWithEncode(configuration, SettingsKey.USERSCRIPTS_KEY, customUserscriptUrls);
        }

        private void SetDnsProtectionSettings(Dictionary<string, string> configuration, SettingsConfiguration settingsConfiguration)
        {
            Global.Model.Settings.DnsSettings dnsProtectionSettings = settingsConfiguration.DnsSettings;

            SetBooleanParameter(configuration, SettingsKey.DNS_PROTECTION_ENABLED, dnsProtectionSettings.IsEnabled);
            SetBooleanParameter(configuration, SettingsKey.DNS_FILTERS_ENABLED, dnsProtectionSettings.DnsFiltersEnabled);

            WindowsAdvancedSettings was = settingsConfiguration.WindowsAdvancedSettings;

            // The upstream timeout comes from the DNS API configuration service held by the base
            // class, not from the settings object.
            var upstreamTimeoutMs = m_DnsApiConfigurationService.GetUpstreamTimeoutMs();
            SetParameterWithEncode(configuration, SettingsKey.DNS_UPSTREAM_TIMEOUT_MS, upstreamTimeoutMs.ToString());

            // The fallback mode is sent as its ToString text.
            var fallbackMode = was.DnsFallback.Mode.Value;
            SetParameterWithEncode(configuration, SettingsKey.DNS_FALLBACK_MODE, fallbackMode.ToString());

            IEnumerable<string> customFallbacks = was.DnsFallback.CustomFallbacks.Value;
            // A null list omits the key, while an empty list writes an empty string. The same rule
            // applies to the bootstraps below.
            if (customFallbacks != null)
            {
                SetParameterWithEncode(configuration, SettingsKey.DNS_CUSTOM_FALLBACKS, string.Join(SettingsKeyBase.SPLIT_URL_PARAMETERS, customFallbacks));
            }

            IEnumerable<string> customBootstraps = was.DnsCustomBootstraps.Value;
            if (customBootstraps != null)
            {
                SetParameterWithEncode(configuration, SettingsKey.DNS_CUSTOM_BOOTSTRAPS, string.Join(SettingsKeyBase.SPLIT_URL_PARAMETERS, customBootstraps));
            }
        }

        private void SetCustomDnsServer(Dictionary<string, string> configuration, SettingsConfiguration settingsConfiguration)
        {
            Global.Model.Protobuf.DnsServerExt dnsServerExt = settingsConfiguration.DnsSettings.SelectedDnsServer;
            // With no selected server, UPSTREAM_ID is not written, and the parser then leaves
            // SelectedDnsServer unset.
            if (dnsServerExt == null)
            {
                Logger.Verbose("DNS server key is empty. Skipping.");
                return;
            }

            // A server with Id 0 is sent as the CUSTOM_DNS_SERVER_KEY marker rather than its
            // addresses. Any other server is identified by its upstreams joined with the
            // separator. The parser resolves either form through
            // IGenericStrategyService.GetDnsServer.
            if (dnsServerExt.Id == 0)
            {
                SetParameterWithEncode(configuration, SettingsKey.UPSTREAM_ID, SettingsKeyBase.CUSTOM_DNS_SERVER_KEY);
            }
            else
            {
                var dnsServerKey = StringUtils.Join(SettingsKeyBase.SPLIT_URL_PARAMETERS, dnsServerExt.Upstreams);
                SetParameterWithEncode(configuration, SettingsKey.UPSTREAM_ID, dnsServerKey);
            }
        }

        private void SetDnsCustomFilters(Dictionary<string, string> configuration, SettingsConfiguration settingsConfiguration)
        {
            SetFiltersSubscriptions(settingsConfiguration, configuration, FilterSubscriptionType.Dns, SettingsKey.DNS_REGULAR_FILTERS, SettingsKey.DNS_CUSTOM_FILTERS);
        }

        private void SetBrowsingSecurityOptions(Dictionary<string, string> configuration, SettingsConfiguration settingsConfiguration, bool includeDisabledSettings)
        {
            Global.Model.Settings.ProtectionSettings protectionSetting = settingsConfiguration.ProtectionSettings;

            bool isBrowsingSecurityEnabled = protectionSetting.IsBrowsingSecurityEnabled;
            // The browsing security toggle is written before the early return, so it is present
            // even when the option after it is skipped.
            SetBooleanParameter(configuration, SettingsKey.IS_BROWSING_SECURITY_ENABLED, isBrowsingSecurityEnabled);

            if (!isBrowsingSecurityEnabled && !includeDisabledSettings)
            {
                Logger.Verbose("Browsing security is disabled, skip applying the browsing security settings");
                return;
            }

            SetBooleanParameter(configuration, SettingsKey.IS_SAFEBROWSING_ENABLED, protectionSetting.IsAnonymousStatisticEnabled);
        }

        private void SetFiltersSubscriptions(SettingsConfiguration settings, Dictionary<string, string> configuration, FilterSubscriptionType filterType, string regularListSettingKey, string customListSettingKey)
        {
            // Keeps only enabled subscriptions of the requested type. Both the regular id list and
            // the custom list are built from this same filtered set.
            List<FilterSubscription> filters = settings.FilterSubscriptions.Where(f => f.FilterType == filterType && f.IsEnabled).ToList();
            string regularFilters = GetRegularFiltersConfigurationString(filters);
            // The regular-list key is always written, even when it is empty.
            SetParameterWithEncode(configuration, regularListSettingKey, regularFilters);

            string customFilters = GetCustomFiltersConfigurationString(filters);
            // The custom-list key is left out entirely when there are no custom filters.
            if (string.IsNullOrEmpty(customFilters))
            {
                Logger.Verbose("There is no custom filters to set for filters subscription type {0}. Skipping", filterType);
                return;
            }
            SetParameterWithEncode(configuration, customListSettingKey, customFilters);
        }

        private string GetDriverType(DriverType driverType)
        {
            // An unmapped driver type logs a warning and falls back to Strings.None, which the
            // parser maps back to DriverType.None.
            if (!DriverTypes.TryGetValue(driverType, out string value))
            {
                Logger.Warn("Unexpected driver type {0}. Defaulting to None", driverType);
                return Strings.None;
            }

            return value;
        }
    }
}
