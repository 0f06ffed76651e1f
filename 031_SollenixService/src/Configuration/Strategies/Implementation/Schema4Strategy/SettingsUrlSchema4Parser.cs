/*
 * Reads a Schema4 settings-sharing URL back into a new EntireConfiguration. Parse first builds the
 * object with its nested protection, stealth, anti-DPI and DNS settings already allocated. It then
 * runs a fixed series of readers, and each pulls named parameters with
 * UrlUtils.GetQueryFragmentParameter and fills its own section. The tracking preset is built last,
 * because it maps the protection settings the earlier steps filled in. Booleans count as true only
 * for "1" or case-insensitive "true". Parse errors in protection, userscript and filter sections
 * are logged and rethrown as ImportUserConfigurationException, each with a message for its
 * section. The injected IGenericStrategyService resolves userscript URLs and DNS server keys, and
 * the injected mapper turns protection settings into a tracking preset.
 */
namespace Sollenix.Service.Configuration.Strategies.Implementation.Schema4Strategy
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Text.RegularExpressions;

    using SolleNix.Utils.Base.DriverInstaller;
    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Base.Network;
    using SolleNix.Utils.Base.Utils;

    using Commons.Mapping;
    using Commons.Model.AdBlocker;
    using Commons.Model.Settings;

    using Configuration.Strategies.Interfaces;

    using Core;
    using Sollenix.Core.Api.ProxyServer.Configs;

    using Global.Model.Protobuf;
    using Global.Model.Userscripts;

    using Global.Settings;

    using Exceptions;

    using AntiDpiConfiguration = Global.Model.Protobuf.AntiDpiConfiguration;
    using CoreLibs = Sollenix.Core.CoreLibs;

    /// <summary>
    /// Schema4 URL parser
    /// </summary>
    public class SettingsUrlSchema4Parser : SettingsUrlParserBase
    {
        #region Fields

        /// <summary>
        /// Resolves userscript metadata from parsed URLs, and a DNS server object from the
        /// UPSTREAM_ID value.
        /// </summary>
        private readonly IGenericStrategyService genericStrategyService;
        /// <summary>
        /// Builds the TrackingProtectionSettingsPreset from the parsed ProtectionSettings in the
        /// final step of Parse.
        /// </summary>
        private readonly IMapper<Global.Model.Settings.ProtectionSettings, TrackingProtectionSettingsPreset> trackingPresetMapper;
        /// <summary>
        /// The two accepted spellings of true. "1" must match exactly, while "true" is compared
        /// ignoring case.
        /// </summary>
        private const string STEALTH_MODE_OPTION_ENABLED = "1";
        private const string TRUE = "true";
        private const string USERSCRIPTS_URL_KEY = "userscripts";

        /// <summary>
        /// A mapping from a string expected by channels api to driver type. This is a duty of a parser
        /// to map the value expected by channels api to driver type. 
        /// </summary>
        private static readonly IDictionary<string, DriverType> DriverTypes = new Dictionary<string, DriverType>
        {
            { Strings.Default, DriverType.Tdi },
            { "ndis", DriverType.Ndis },
            { Strings.None, DriverType.None },
        };

        #endregion

        /// <summary>
        /// See Also -> <see cref="Sollenix.Service.Configuration.Strategies.Implementation.Schema3Strategy.SettingsUrlSchema3Parser.SettingsUrlSchema3Parser(IGenericStrategyService, IMapper&lt;Global.Model.Settings.ProtectionSettings, TrackingProtectionSettingsPreset&gt;)"/>
        /// </summary>
        public SettingsUrlSchema4Parser(IGenericStrategyService genericStrategyService, IMapper<Global.Model.Settings.ProtectionSettings, TrackingProtectionSettingsPreset> trackingPresetMapper)
        {
            this.genericStrategyService = genericStrategyService;
            this.trackingPresetMapper = trackingPresetMapper;
        }


        #region SettingsUrlParserBase Implementations

        /// <summary>
        /// Gets schema version
        /// </summary>
        public override string SchemaVersion => SchemaVersions.Schema4;

        /// <summary>
        /// Parses the string with configuration and returns the class
        /// </summary>
        /// <param name="settingsUrl">Configuration URL</param>
        /// <returns>Entire SolleNix configuration</returns>
        public override EntireConfiguration Parse(string settingsUrl)
        {
            // Starts from a fresh object whose nested settings are pre-allocated, so the readers
            // below can write into them directly. NetworkSettings and WindowsAdvancedSettings are
            // created later, and only when their parameters appear.
            EntireConfiguration entireConfiguration = SetupMappers();

            SetProtectionEnabledValue(settingsUrl, entireConfiguration);

            // May throw ImportUserConfigurationException, which aborts the whole parse.
            SetProtectionSettingsMayThrowException(settingsUrl, entireConfiguration);

            // Writes into DnsSettings and its CustomDnsServers list, both created by SetupMappers.
            SetDnsExtendedProtectionSettings(settingsUrl, entireConfiguration.DnsSettings);

            ParseNetworkSettings(settingsUrl, entireConfiguration);

            ParseExtensionsSettings(settingsUrl, entireConfiguration);

            ParseCustomFilters(settingsUrl, entireConfiguration);

            ParseDnsRegularFilters(settingsUrl, entireConfiguration);

            // Must run after the stealth, browsing security and extension readers, because it maps
            // the ProtectionSettings they filled.
            CopyTrackingProtectionSettingsPreset(entireConfiguration);

            return entireConfiguration;
        }
        #endregion

        #region Private methods

        private static EntireConfiguration SetupMappers()
        {
            // CustomDnsServers starts empty. SetDnsExtendedProtectionSettings later passes it to
            // GetDnsServer.
            return new EntireConfiguration
            {
                ProtectionSettings = new Global.Model.Settings.ProtectionSettings
                {
                    StealthModeSettings = new Global.Model.Settings.StealthModeSettings
                    {
                        AntiDpiConfiguration = new AntiDpiConfiguration()
                    }
                },
                DnsSettings = new Global.Model.Settings.DnsSettings()
                {
                    CustomDnsServers = new List<DnsServerExt>(),
                }
            };
        }

        private void SetProtectionEnabledValue(string settingsUrl, SettingsConfiguration entireConfiguration)
        {
            string isAdBlockerEnabled = UrlUtils.GetQueryFragmentParameter(settingsUrl, SettingsKey.ADBLOCKER_ENABLED);
            // A missing or empty parameter turns the ad blocker off rather than leaving a default.
            if (string.IsNullOrEmpty(isAdBlockerEnabled))
            {
                entireConfiguration.ProtectionSettings.IsAdBlockerEnabled = false;
                return;
            }

            // Only "1" or "true" in any casing enable it. For example, "0" or "yes" give false.
            entireConfiguration.ProtectionSettings.IsAdBlockerEnabled = IsUrlParamIsTrue(isAdBlockerEnabled);
        }

        private void SetProtectionSettingsMayThrowException(string settingsUrl, EntireConfiguration entireConfiguration)
        {
            // Wraps both stealth and browsing security parsing. Any exception is logged and
            // rethrown with IMPORT_SETTINGS_ERROR. One example is Convert.ToInt32 failing on a
            // non-numeric cookie TTL in SetValues.
            try
            {
                SetStealthSettings(settingsUrl, entireConfiguration);

                SetBrowsingSecurityParameters(settingsUrl, entireConfiguration.ProtectionSettings);
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, "Unable to parse protection settings from Url");
                throw new ImportUserConfigurationException(ServiceExceptionMessages.IMPORT_SETTINGS_ERROR, ex);
            }
        }

        private void SetStealthSettings(string settingsUrl, EntireConfiguration entireConfiguration)
        {
            Global.Model.Settings.ProtectionSettings protectionSettings = entireConfiguration.ProtectionSettings;

            // Goes through the reflection-based setter, which leaves IsStealthModeEnabled at its
            // default when the parameter is absent.
            SetBooleanParameter(protectionSettings, nameof(Global.Model.Settings.ProtectionSettings.IsStealthModeEnabled), SettingsKey.ENABLE_STEALTH, settingsUrl);
            // With stealth off, every stealth option, including the Flash and Java flags below,
            // keeps the value from SetupMappers. This matches the generator, which writes them
            // only inside its stealth section.
            if (!protectionSettings.IsStealthModeEnabled)
            {
                Logger.Verbose("Stealth is disabled, skip applying the stealth settings");
                return;
            }

            Global.Model.Settings.StealthModeSettings stealthModeSettings = protectionSettings.StealthModeSettings;

            // Uses the same ProxySettingsMap the generator writes from, so each proxy option is
            // read back under the same key.
            SetBooleanParameters(SettingsKey.ProxySettingsMap, settingsUrl, stealthModeSettings);

            AntiDpiConfiguration antiDpiConfigurationSettings = stealthModeSettings.AntiDpiConfiguration;

            SetBooleanParameter(antiDpiConfigurationSettings, nameof(AntiDpiConfiguration.Enabled), SettingsKey.ANTI_DPI_KEY, settingsUrl);

            // Derives each option's on or off state from whether its value is present in the URL.
            SetValues(stealthModeSettings, settingsUrl);

            string blockBrowserFlash = UrlUtils.GetQueryFragmentParameter(settingsUrl, SettingsKey.BLOCK_FLASH);
            string blockBrowserJava = UrlUtils.GetQueryFragmentParameter(settingsUrl, SettingsKey.BLOCK_JAVA);

            // When neither flag is present, WindowsAdvancedSettings is not touched and may stay
            // null.
            if (string.IsNullOrEmpty(blockBrowserFlash) && string.IsNullOrEmpty(blockBrowserJava))
            {
                return;
            }

            // Created lazily, only when at least one of the two flags appears.
            if (entireConfiguration.WindowsAdvancedSettings == null)
            {
                entireConfiguration.WindowsAdvancedSettings = new WindowsAdvancedSettings();
            }

            WindowsAdvancedSettings windowsAdvancedSettings = entireConfiguration.WindowsAdvancedSettings;

            // Each flag is set only if present, so the other one keeps its constructed default.
            if (!string.IsNullOrEmpty(blockBrowserFlash))
            {
                windowsAdvancedSettings.BlockBrowserFlash.Value = IsUrlParamIsTrue(blockBrowserFlash);
            }

            if (!string.IsNullOrEmpty(blockBrowserJava))
            {
                windowsAdvancedSettings.BlockJava.Value = IsUrlParamIsTrue(blockBrowserJava);
            }
        }

        private void SetValues(Global.Model.Settings.StealthModeSettings stealthModeSettings, string settingsUrl)
        {
            string hideIp = UrlUtils.GetQueryFragmentParameter(settingsUrl, SettingsKey.CUSTOM_IP);
            // A present CUSTOM_IP turns HideIp on and stores the URL-decoded value. An absent one
            // turns HideIp off and clears the IP. The user agent and referrer below follow the
            // same pattern.
            if (string.IsNullOrEmpty(hideIp))
            {
                stealthModeSettings.HideIp = false;
                stealthModeSettings.CustomIp = string.Empty;
            }
            else
            {
                stealthModeSettings.HideIp = true;
                stealthModeSettings.CustomIp = UrlUtils.UrlDecode(hideIp);
            }

            string customUserAgent = UrlUtils.GetQueryFragmentParameter(settingsUrl, SettingsKey.CUSTOM_USER_AGENT);
            if (string.IsNullOrEmpty(customUserAgent))
            {
                stealthModeSettings.HideUserAgent = false;
                stealthModeSettings.CustomUserAgent = string.Empty;
            }
            else
            {
                stealthModeSettings.HideUserAgent = true;
                stealthModeSettings.CustomUserAgent = UrlUtils.UrlDecode(customUserAgent);
            }

            string customReferrer = UrlUtils.GetQueryFragmentParameter(settingsUrl, SettingsKey.CUSTOM_REFERER);
            if (string.IsNullOrEmpty(customReferrer))
            {
                stealthModeSettings.RemoveReferrerFromThirdPartyRequests = false;
                stealthModeSettings.CustomReferrer = string.Empty;
            }
            else
            {
                stealthModeSettings.RemoveReferrerFromThirdPartyRequests = true;
                stealthModeSettings.CustomReferrer = UrlUtils.UrlDecode(customReferrer);
            }

            // Supplies the core default TTLs used when a cookie TTL is absent.
            DefaultFilteringSettings defaultFilteringSettings = CoreLibs.GetDefaultFilteringSettings();

            string firstPartyCookies = UrlUtils.GetQueryFragmentParameter(settingsUrl, SettingsKey.FIRST_PARTY_COOKIES_TTL);
            if (string.IsNullOrEmpty(firstPartyCookies))
            {
                stealthModeSettings.BlockFirstPartyCookies = false;
                stealthModeSettings.BlockFirstPartyCookiesMin = defaultFilteringSettings.DefaultFirstPartyCookiesTtlMin;
            }
            else
            {
                stealthModeSettings.BlockFirstPartyCookies = true;
                // For example, "60" gives blocking on with 60 minutes. A value such as "abc" makes
                // Convert.ToInt32 throw, and the caller turns that into an import error.
                stealthModeSettings.BlockFirstPartyCookiesMin = Convert.ToInt32(firstPartyCookies);
            }

            string thirdPartyCookies = UrlUtils.GetQueryFragmentParameter(settingsUrl, SettingsKey.THIRD_PARTY_COOKIES_TTL);
            if (string.IsNullOrEmpty(thirdPartyCookies))
            {
                stealthModeSettings.BlockThirdPartyCookies = false;
                stealthModeSettings.BlockThirdPartyCookiesPeriodMin = defaultFilteringSettings.DefaultThirdPartyCookiesTtlMin;
            }
            else
            {
                stealthModeSettings.BlockThirdPartyCookies = true;
                stealthModeSettings.BlockThirdPartyCookiesPeriodMin = Convert.ToInt32(thirdPartyCookies);
            }
        }

        private void ParseNetworkSettings(string settingsUrl, EntireConfiguration entireConfiguration)
        {
            Global.Model.Settings.StealthModeSettings stealthModeSettings = entireConfiguration.ProtectionSettings.StealthModeSettings;

            // Networking settings
            string driverType = UrlUtils.GetQueryFragmentParameter(settingsUrl, SettingsKey.DRIVER_TYPE);
            // NetworkSettings is created or changed only when a driver type is present. Unknown
            // strings become DriverType.None.
            if (!string.IsNullOrEmpty(driverType))
            {
                if (entireConfiguration.NetworkSettings == null)
                {
                    entireConfiguration.NetworkSettings = new Global.Model.Settings.NetworkSettings();
                }

                entireConfiguration.NetworkSettings.DriverType = GetDriverType(driverType);
            }

            // WAS settings
            SetBooleanParameter(stealthModeSettings, nameof(Global.Model.Settings.StealthModeSettings.DisableWindowsTelemetry), SettingsKey.DISABLE_WINDOWS_TELEMETRY, settingsUrl);
            // These Windows flags are read whatever the stealth state, and each keeps its default
            // when absent.
            SetBooleanParameter(stealthModeSettings, nameof(Global.Model.Settings.StealthModeSettings.TurnOffAdvertisingId), SettingsKey.TURN_OFF_ADVERTISING_ID, settingsUrl);
            SetBooleanParameter(stealthModeSettings, nameof(Global.Model.Settings.StealthModeSettings.DisableWindowsDefender), SettingsKey.DISABLE_DEFENDER, settingsUrl);
            SetBooleanParameter(stealthModeSettings, nameof(Global.Model.Settings.StealthModeSettings.DisableWAPPushMessageRoutingService), SettingsKey.DISABLE_WINDOWS_PUSH_MESSAGE_SERVICE, settingsUrl);
            SetBooleanParameter(stealthModeSettings, nameof(Global.Model.Settings.StealthModeSettings.DisableWindowsRecall), SettingsKey.WINDOWS_RECALL, settingsUrl);
        }

        private void ParseExtensionsSettings(string settingsUrl, EntireConfiguration entireConfiguration)
        {
            try
            {
                // Tries the current userscripts key first, using the userscript-specific pattern.
                string userscriptUrlsString = UrlUtils.GetQueryFragmentParameter(settingsUrl, SettingsKey.USERSCRIPTS_KEY);
                Regex customExtensionRegex = GenericStrategyService.CustomUserscriptConfigurationRegex;

                // Backward compatibility
                if (string.IsNullOrEmpty(userscriptUrlsString))
                {
                    // Falls back to the older key. The pattern switches along with the key, so old
                    // values are matched with the custom-filters pattern.
                    userscriptUrlsString = UrlUtils.GetQueryFragmentParameter(settingsUrl, SettingsKey.USERSCRIPTS_URL_BACK_COMPAT);
                    customExtensionRegex = GenericStrategyService.CustomFiltersConfigurationRegex;
                }

                var customUserscriptUrls = ParseCustomUrls(userscriptUrlsString, customExtensionRegex);
                // A null result becomes an empty list, so the Count check below cannot fail.
                List<UserscriptMeta> userscripts = this.genericStrategyService.GetExtensionsFromUrls(customUserscriptUrls) ?? new List<UserscriptMeta>();
                entireConfiguration.UserscriptsMeta = userscripts;

                string isExtensionsEnabled = UrlUtils.GetQueryFragmentParameter(settingsUrl, SettingsKey.ENABLE_USERSCRIPTS);
                // Without an explicit toggle, extensions are enabled exactly when at least one
                // userscript was resolved. For example, two resolved URLs give true and none give
                // false.
                entireConfiguration.ProtectionSettings.IsExtensionsEnabled = string.IsNullOrEmpty(isExtensionsEnabled) ? userscripts.Count > 0 : IsUrlParamIsTrue(isExtensionsEnabled);
            }
            catch (Exception ex)
            {
                // Any failure in this section, including inside GetExtensionsFromUrls, becomes an
                // ImportUserConfigurationException with the custom extension filters message.
                Logger.QuietWarn(ex, "Unable to parse extension custom URLs from Url");
                throw new ImportUserConfigurationException(ServiceExceptionMessages.PARSING_SETTINGS_URL_CUSTOM_EXTENSION_FILTERS_ERROR, ex);
            }
        }

        /// <summary>
        /// Fills the regular adblocker id list and the custom adblocker URL list. Either becomes
        /// empty, not null, when its key is missing.
        /// </summary>
        private void ParseCustomFilters(string settingsUrl, EntireConfiguration entireConfiguration)
        {
            // Load regular adblocker filters
            entireConfiguration.RegularFilterList = ParseList(settingsUrl, SettingsKey.ADBLOCKER_REGULAR_FILTERS);

            // Load custom adblocker filters
            entireConfiguration.CustomFilterList = ParseCustomFilter(settingsUrl, FilterSubscriptionType.Standard, SettingsKey.FILTER_CUSTOM_FILTERS);
        }

        private void CopyTrackingProtectionSettingsPreset(EntireConfiguration entireConfiguration)
        {
            var protectionSettings = entireConfiguration.ProtectionSettings;

            // Logs and leaves both preset properties unset when there are no protection settings.
            if (protectionSettings == null)
            {
                Logger.Warn("Protection settings are null. Skipping setting the tracking protection preset");
                return;
            }
            // The mapper may return null. The preset is stored even then, but without an anti-DPI
            // copy.
            TrackingProtectionSettingsPreset trackingProtectionSettingsPreset = trackingPresetMapper.Map(protectionSettings);

            if (trackingProtectionSettingsPreset != null)
            {
                // Copies the parsed anti-DPI configuration into the preset, or a new empty one if
                // stealth settings are missing.
                trackingProtectionSettingsPreset.AntiDpiConfiguration = protectionSettings.StealthModeSettings?.AntiDpiConfiguration ?? new AntiDpiConfiguration();
            }
            else
            {
                Logger.Warn("Cannot convert current settings to a tracking protection preset");
            }
            entireConfiguration.TrackingProtectionSettingsPreset = trackingProtectionSettingsPreset;

            // Always written, with level Custom and Enabled following the stealth toggle, whether
            // or not the preset was built.
            entireConfiguration.GeneralTrackingProtectionSettings = new GeneralTrackingProtectionSettings
            {
                Enabled = protectionSettings.IsStealthModeEnabled,
                Level = TrackingSettingsLevel.Custom
            };
        }

        private void ParseDnsRegularFilters(string settingsUrl, EntireConfiguration entireConfiguration)
        {
            // DNS settings
            SetBooleanParameter(entireConfiguration.DnsSettings, nameof(Global.Model.Settings.DnsSettings.DnsFiltersEnabled), SettingsKey.DNS_FILTERS_ENABLED, settingsUrl);

            // Load regular dns-level filters
            entireConfiguration.DnsRegularFilterList = ParseList(settingsUrl, SettingsKey.DNS_REGULAR_FILTERS);

            // Load custom dns-level filters
            entireConfiguration.DnsCustomFilterList = ParseCustomFilter(settingsUrl, FilterSubscriptionType.Dns, SettingsKey.DNS_CUSTOM_FILTERS);

            // Backward compat
            if (entireConfiguration.DnsCustomFilterList.Count == 0)
            {
                // When the custom DNS key yields nothing, the DNS_REGULAR_FILTERS value is also
                // matched against the custom-filter pattern. This lets URLs that carried custom
                // DNS URLs under the regular key still import them. The list is replaced only if
                // something is found.
                List<string> customFilters = ParseCustomFilter(settingsUrl, FilterSubscriptionType.Dns, SettingsKey.DNS_REGULAR_FILTERS);
                if (customFilters.Count > 0)
                {
                    entireConfiguration.DnsCustomFilterList = customFilters;
                }
            }
        }

        private void SetDnsExtendedProtectionSettings(string settingsUrl, Global.Model.Settings.DnsSettings dnsProtectionSettings)
        {
            string isDnsProtectionEnabled = UrlUtils.GetQueryFragmentParameter(settingsUrl, SettingsKey.DNS_PROTECTION_ENABLED);
            // A missing DNS toggle turns DNS protection off and skips server selection entirely.
            if (string.IsNullOrEmpty(isDnsProtectionEnabled))
            {
                dnsProtectionSettings.IsEnabled = false;
                return;
            }

            dnsProtectionSettings.IsEnabled = IsUrlParamIsTrue(isDnsProtectionEnabled);

            string dnsServerKey = UrlUtils.GetQueryFragmentParameter(settingsUrl, SettingsKey.UPSTREAM_ID);
            // When protection is on but no server key is given, SelectedDnsServer stays unset.
            if (string.IsNullOrEmpty(dnsServerKey))
            {
                return;
            }

            // Resolves the key, either the custom-server marker or joined upstream addresses,
            // against the initially empty CustomDnsServers list.
            var dnsServer = genericStrategyService.GetDnsServer(dnsServerKey, dnsProtectionSettings.CustomDnsServers);
            dnsProtectionSettings.SelectedDnsServer = dnsServer;
        }

        /// <summary>
        /// Decodes the value, splits it on '.' and ',', drops empty pieces, trims whitespace and
        /// skips non-integers with a warning. For example, "1,2, x,,5" gives [1, 2, 5].
        /// </summary>
        private int[] ParseList(string settingsUrl, string urlParamKey)
        {
            try
            {
                string filterIdsString = UrlUtils.GetQueryFragmentParameter(settingsUrl, urlParamKey);

                if (string.IsNullOrEmpty(filterIdsString))
                {
                    Logger.Verbose("Filters from url is empty. Skipping.");
                    // A missing key yields an empty array, never null, so callers can use the
                    // result directly.
                    return new int[0];
                }

                string decodedFilterIds = UrlUtils.UrlDecode(filterIdsString);
                List<int> filterIds = new List<int>();
                foreach (string filterIdString in decodedFilterIds.Split(new[] { '.', ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string normalizedFilterId = filterIdString.Trim();
                    if (!int.TryParse(normalizedFilterId, out int filterId))
                    {
                        Logger.Warn("Could not parse filter identifier {0} from filters of subscription {1}", normalizedFilterId, urlParamKey);
                        continue;
                    }

                    filterIds.Add(filterId);
                }

                return filterIds.ToArray();
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, "Unable to parse filters from url");
                throw new ImportUserConfigurationException(ServiceExceptionMessages.PARSING_SETTINGS_URL_REGULAR_FILTERS_ERROR, ex);
            }
        }

        private List<string> ParseCustomFilter(string settingsUrl, FilterSubscriptionType filterType, string urlParamKey)
        {
            try
            {
                string encodedCustomUrls = UrlUtils.GetQueryFragmentParameter(settingsUrl, urlParamKey);
                if (string.IsNullOrEmpty(encodedCustomUrls))
                {
                    Logger.Verbose("Custom url of {0} filter url is empty. Skipping.", filterType);
                    return new List<string>();
                }

                // Custom filter URLs of both subscription types are matched with the same
                // custom-filters pattern.
                return ParseCustomUrls(encodedCustomUrls, GenericStrategyService.CustomFiltersConfigurationRegex);
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, "Unable to parse filter custom URLs from url");
                throw new ImportUserConfigurationException(ServiceExceptionMessages.PARSING_SETTINGS_URL_CUSTOM_FILTERS_ERROR, ex);
            }
        }

        private List<string> ParseCustomUrls(string encodedCustomUrls, Regex customUrlRegex)
        {
            var customUrls = new List<string>();
            if (string.IsNullOrEmpty(encodedCustomUrls))
            {
                Logger.Verbose("Custom urls for regular expression {0} is empty. Skipping.", customUrlRegex);
                return customUrls;
            }

            // The value is URL-decoded twice. For example, "%252F" becomes "%2F" and then "/".
            string decodedUrls = UrlUtils.UrlDecode(UrlUtils.UrlDecode(encodedCustomUrls));

            Logger.Verbose("Sections of custom URLs is {0}. Matching using regular expression {1}", encodedCustomUrls, customUrlRegex);
            MatchCollection filterUrlMatches = customUrlRegex.Matches(decodedUrls);
            if (filterUrlMatches.Count == 0)
            {
                Logger.Info("Matches of the filters url regular expression {0} is empty of set of {1}", decodedUrls, customUrlRegex);
                return customUrls;
            }

            foreach (Match match in filterUrlMatches)
            {
                if (!match.Success)
                {
                    Logger.Info("Match of the filters url regular expression {0} from set of {1} is empty or unsuccessful. Skipping", match, customUrlRegex);
                    continue;
                }

                // Group 1 of the pattern holds the URL itself, and the full match may include
                // surrounding syntax.
                string customUrl = match.Groups[1].Value;

                Logger.Verbose("Parsing URL from subsection {0}. Actual match is {1}", customUrl, match.Value);
                // Skips entries equal, ignoring case, to the placeholder
                // ENTER_MULTIPLE_FILTER_LISTS_COMMENT, so it never becomes a filter URL.
                if (StringUtils.EqualsIgnoreCase(customUrl, RegularExpressions.ENTER_MULTIPLE_FILTER_LISTS_COMMENT))
                {
                    Logger.Verbose("Found a comment section to enter multiple filters one per line or by using more then one of {0} statement. Skipping", match.Value);
                    continue;
                }

                customUrls.Add(customUrl);
            }

            return customUrls;
        }

        /// <summary>
        /// An absent or empty parameter leaves the property unchanged. The property is looked up by
        /// name on the runtime type, and a missing one is logged and ignored. PropertyInfo.SetValue
        /// throws if the property is not a settable bool.
        /// </summary>
        protected override void SetBooleanParameter(object obj, string propertyName, string paramKey, string sharingUrl)
        {
            string value = UrlUtils.GetQueryFragmentParameter(sharingUrl, paramKey);
            if (string.IsNullOrEmpty(value))
            {
                Logger.Verbose("Setting {0} parameter is empty in sharing url. Skipping", paramKey);
                return;
            }

            PropertyInfo property = obj.GetType().GetProperty(propertyName);
            if (property == null)
            {
                Logger.Info("Cannot find {0} property in object {1}. Skipping", propertyName, obj.GetType().Name);
                return;
            }

            bool isUrlParamTrue = IsUrlParamIsTrue(value);
            property.SetValue(obj, isUrlParamTrue);
        }

        private static bool IsUrlParamIsTrue(string urlParam)
        {
            // For example, "1", "true" and "TRUE" give true, while "0", "yes" and " 1" give false.
            return urlParam == STEALTH_MODE_OPTION_ENABLED || string.Equals(urlParam, TRUE, StringComparison.OrdinalIgnoreCase);
        }

        private static DriverType GetDriverType(string driverType)
        {
            // The lookup uses the dictionary's default case-sensitive comparer, so "NDIS" is not
            // found. Any unmapped value logs a warning and becomes DriverType.None.
            if (!DriverTypes.TryGetValue(driverType, out DriverType value))
            {
                Logger.Warn("Unexpected driver type {0}. Defaulting to None", driverType);
                return DriverType.None;
            }

            return value;
        }



        #endregion
    }
}
