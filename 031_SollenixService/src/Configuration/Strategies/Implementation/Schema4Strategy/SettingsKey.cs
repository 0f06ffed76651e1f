/*
 * Defines the string keys that schema-4 settings links read and write. SettingsKey inherits
 * SettingsKeyBase, so the keys it declares and the shared base keys are both in scope without
 * qualification. A second set of constants gives the generator and parser names for the same
 * strings, mostly by aliasing either kind of key. ProxySettingsMap ties the stealth mode's boolean
 * keys to StealthModeSettings property names. IMPORT_PARAMETERS is the list
 * SettingsUrlSchema4Strategy hands out as its ImportParameters, and
 * SettingsKeys.ImportToExportMapping is built from a subset of the same keys.
 */
namespace Sollenix.Service.Configuration.Strategies.Implementation.Schema4Strategy
{
    using System.Collections.Generic;

    /// <summary>
    /// Public and non-static, so other code can both derive from it and reach the base keys through
    /// it.
    /// </summary>
    public class SettingsKey : SettingsKeyBase
    {
        /// <summary>
        /// The "stealth." prefix groups the browser-privacy options, while "win." and "dns." group
        /// the system and DNS options further down.
        /// </summary>
        public const string DO_NOT_TRACK_HEADER_KEY = "stealth.send_dnt";
        public const string BLOCK_WEB_RTC_KEY = "stealth.block_webrtc";
        public const string BLOCK_FIRST_PARTY_COOKIES_MIN_KEY = "stealth.first_party_cookies_min";
        public const string BLOCK_THIRD_PARTY_COOKIES_PERIOD_MIN_KEY = "stealth.third_party_cookies_min";
        /// <summary>
        /// Filter lists have two keys: this one for the content blocker and the "dns." one below
        /// for DNS filtering, so the two lists travel separately.
        /// </summary>
        public const string REGULAR_FILTERS_KEY = "regular_filters";
        public const string DNS_REGULAR_FILTERS_KEY = "dns.regular_filters";
        public const string EXTENSIONS_KEY = "extensions.value";
        public const string HIDE_IP_KEY = "win.ip";
        public const string DISABLE_WINDOWS_DEFENDER_KEY = "win.disable_windows_defender";
        public const string DISABLE_WAP_PUSH_MESSAGE_ROUTING_SERVICE_KEY = "win.disable_wap_push_message_routing_service";
        public const string DISABLE_WINDOWS_TELEMETRY_KEY = "win.disable_windows_telemetry";
        public const string DISABLE_WINDOWS_RECALL_KEY = "win.disable_windows_recall";
        public const string TURN_OFF_ADVERTISING_ID_KEY = "win.turn_off_advertising_id";
        /// <summary>
        /// Every constant ending in _KEY in this class appears in IMPORT_PARAMETERS.
        /// </summary>
        public const string DRIVER_TYPE_KEY = "win.driver_type";
        /// <summary>
        /// These three are plain string values, not key names; they are not in IMPORT_PARAMETERS,
        /// ProxySettingsMap or ImportToExportMapping.
        /// </summary>
        public const string DRIVER_TYPE_WFP = "wfp";
        public const string DRIVER_TYPE_TDI = "tdi";
        public const string DRIVER_TYPE_SOCKFILTER = "sockfilter";
        /// <summary>
        /// Like the two cookie keys above, this name ends in "_min"; it is both imported and mapped
        /// in SettingsKeys.
        /// </summary>
        public const string SELF_DESTRUCT_COOKIES_MIN_KEY = "stealth.self_destruct_cookies_min";
        public const string BLOCK_TRACKERS_KEY = "stealth.block_trackers";
        public const string DNS_CUSTOM_FILTERS_KEY = "dns.custom_filters";

        /// <summary>
        /// The names the schema-4 generator and parser use: each is the key above or the shared key of the same
        /// meaning (SettingsKeyBase).
        /// </summary>
        public const string ADBLOCKER_ENABLED = IS_ADBLOCKING_ENABLED_KEY;
        /// <summary>
        /// Const aliases are resolved at compile time to the same string, so
        /// ADBLOCKER_REGULAR_FILTERS is exactly "regular_filters" and either name can be used when
        /// reading a link.
        /// </summary>
        public const string ADBLOCKER_REGULAR_FILTERS = REGULAR_FILTERS_KEY;
        public const string FILTER_CUSTOM_FILTERS = CUSTOM_FILTERS_KEY;
        public const string ENABLE_STEALTH = STEALTH_MODE_KEY;
        public const string ANTI_DPI_KEY = ANTI_DPI_ENABLED_KEY;
        /// <summary>
        /// The two TTL names alias the cookie keys, e.g. FIRST_PARTY_COOKIES_TTL is
        /// "stealth.first_party_cookies_min".
        /// </summary>
        public const string FIRST_PARTY_COOKIES_TTL = BLOCK_FIRST_PARTY_COOKIES_MIN_KEY;
        public const string THIRD_PARTY_COOKIES_TTL = BLOCK_THIRD_PARTY_COOKIES_PERIOD_MIN_KEY;
        public const string CUSTOM_REFERER = REMOVE_REFERRER_FROM_THIRD_PARTY_REQUESTS_KEY;
        public const string CUSTOM_USER_AGENT = HIDE_USER_AGENT_KEY;
        public const string BLOCK_FLASH = BLOCK_BROWSER_FLASH_KEY;
        public const string BLOCK_JAVA = BLOCK_BROWSER_JAVA_KEY;
        /// <summary>
        /// From here the Windows aliases follow the "win." keys declared above, e.g. DRIVER_TYPE is
        /// "win.driver_type".
        /// </summary>
        public const string DRIVER_TYPE = DRIVER_TYPE_KEY;
        public const string DISABLE_WINDOWS_TELEMETRY = DISABLE_WINDOWS_TELEMETRY_KEY;
        public const string TURN_OFF_ADVERTISING_ID = TURN_OFF_ADVERTISING_ID_KEY;
        public const string DISABLE_DEFENDER = DISABLE_WINDOWS_DEFENDER_KEY;
        public const string DISABLE_WINDOWS_PUSH_MESSAGE_SERVICE = DISABLE_WAP_PUSH_MESSAGE_ROUTING_SERVICE_KEY;
        public const string WINDOWS_RECALL = DISABLE_WINDOWS_RECALL_KEY;
        /// <summary>
        /// CUSTOM_IP resolves to "win.ip", the same string as HIDE_IP_KEY.
        /// </summary>
        public const string CUSTOM_IP = HIDE_IP_KEY;
        public const string ENABLE_USERSCRIPTS = EXTENSIONS_ENABLED_KEY;
        public const string USERSCRIPTS_KEY = EXTENSIONS_KEY;
        public const string DNS_PROTECTION_ENABLED = IS_DNS_ENABLED_KEY;
        public const string DNS_FILTERS_ENABLED = DNS_FILTERS_ENABLED_KEY;
        /// <summary>
        /// The DNS aliases point at base-class keys, apart from the two filter aliases, which use
        /// the "dns." keys declared here.
        /// </summary>
        public const string DNS_UPSTREAM_TIMEOUT_MS = DNS_TIMEOUT_KEY;
        public const string DNS_FALLBACK_MODE = FALLBACK_MODE_KEY;
        public const string DNS_CUSTOM_FALLBACKS = CUSTOM_FALLBACK_KEY;
        public const string DNS_CUSTOM_BOOTSTRAPS = CUSTOM_BOOTSTRAP_KEY;
        public const string UPSTREAM_ID = DNS_SERVERS_KEY;
        public const string DNS_REGULAR_FILTERS = DNS_REGULAR_FILTERS_KEY;
        public const string DNS_CUSTOM_FILTERS = DNS_CUSTOM_FILTERS_KEY;
        public const string IS_BROWSING_SECURITY_ENABLED = IS_BROWSING_SECURITY_ENABLED_KEY;
        public const string IS_SAFEBROWSING_ENABLED = IS_ANONYMOUS_STATISTIC_ENABLED_KEY;

        /// <summary>
        /// Userscript URLs of older links, which came in the custom filters key's "_ext" twin (as schema 2's).
        /// </summary>
        public const string USERSCRIPTS_URL_BACK_COMPAT = CUSTOM_FILTERS_KEY + "_ext";

        /// <summary>
        /// The stealth mode's boolean keys and the StealthModeSettings properties they carry.
        /// </summary>
        public static readonly Dictionary<string, string> ProxySettingsMap = new Dictionary<string, string>
        {
            { HIDE_SEARCH_QUERIES_KEY, nameof(Global.Model.Settings.StealthModeSettings.HideSearchQueries) },
            { DO_NOT_TRACK_HEADER_KEY, nameof(Global.Model.Settings.StealthModeSettings.SendDoNotTrackHeader) },
            { X_CLIENT_KEY, nameof(Global.Model.Settings.StealthModeSettings.RemoveXClientDataHeader) },
            { DISABLE_THIRD_PARTY_CACHE_KEY, nameof(Global.Model.Settings.StealthModeSettings.DisableThirdPartyCache) },
            { BLOCK_WEB_RTC_KEY, nameof(Global.Model.Settings.StealthModeSettings.BlockWebRtc) },
            { BLOCK_BROWSER_PUSH_API_KEY, nameof(Global.Model.Settings.StealthModeSettings.BlockBrowserPushApi) },
            { BLOCK_BROWSER_LOCATION_API_KEY, nameof(Global.Model.Settings.StealthModeSettings.BlockBrowserLocationApi) },
            { STRIP_URL_KEY, nameof(Global.Model.Settings.StealthModeSettings.StripUrl) },
            { BLOCK_THIRD_PARTY_AUTHORIZATION_KEY, nameof(Global.Model.Settings.StealthModeSettings.BlockThirdPartyAuthorization) }
        };

        /// <summary>
        /// Holds 17 keys. SettingsUrlSchema4Strategy stores this same instance, so any Add or
        /// Remove made at run time changes what that strategy imports; readonly fixes only the
        /// reference.
        /// </summary>
        public static readonly List<string> IMPORT_PARAMETERS = new List<string>
        {
            DO_NOT_TRACK_HEADER_KEY,
            BLOCK_WEB_RTC_KEY,
            BLOCK_FIRST_PARTY_COOKIES_MIN_KEY,
            BLOCK_THIRD_PARTY_COOKIES_PERIOD_MIN_KEY,
            REGULAR_FILTERS_KEY,
            DNS_REGULAR_FILTERS_KEY,
            DNS_CUSTOM_FILTERS_KEY,
            EXTENSIONS_KEY,
            HIDE_IP_KEY,
            DISABLE_WINDOWS_DEFENDER_KEY,
            DISABLE_WAP_PUSH_MESSAGE_ROUTING_SERVICE_KEY,
            DISABLE_WINDOWS_TELEMETRY_KEY,
            DISABLE_WINDOWS_RECALL_KEY,
            TURN_OFF_ADVERTISING_ID_KEY,
            DRIVER_TYPE_KEY,
            SELF_DESTRUCT_COOKIES_MIN_KEY,
            BLOCK_TRACKERS_KEY
        };
    }
}
