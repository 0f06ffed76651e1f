namespace Sollenix.Service.Configuration.Strategies.Implementation.Schema4Strategy
{
    using System.Collections.Generic;

    /// <summary>
    /// These are parameter keys of the older scheme. Each key is a dotted path made of a section
    /// and a field name.
    /// </summary>
    public class SettingsKey : SettingsKeyBase
    {
        public const string DO_NOT_TRACK_HEADER_KEY = "stealth.send_dnt";
        public const string BLOCK_WEB_RTC_KEY = "stealth.block_webrtc";
        public const string BLOCK_FIRST_PARTY_COOKIES_MIN_KEY = "stealth.first_party_cookies_min";
        public const string BLOCK_THIRD_PARTY_COOKIES_PERIOD_MIN_KEY = "stealth.third_party_cookies_min";
        public const string REGULAR_FILTERS_KEY = "regular_filters";
        public const string DNS_REGULAR_FILTERS_KEY = "dns.regular_filters";
        public const string EXTENSIONS_KEY = "extensions.value";
        public const string HIDE_IP_KEY = "win.ip";
        public const string DISABLE_WINDOWS_DEFENDER_KEY = "win.disable_windows_defender";
        public const string DISABLE_WAP_PUSH_MESSAGE_ROUTING_SERVICE_KEY = "win.disable_wap_push_message_routing_service";
        public const string DISABLE_WINDOWS_TELEMETRY_KEY = "win.disable_windows_telemetry";
        public const string DISABLE_WINDOWS_RECALL_KEY = "win.disable_windows_recall";
        public const string TURN_OFF_ADVERTISING_ID_KEY = "win.turn_off_advertising_id";
        public const string DRIVER_TYPE_KEY = "win.driver_type";
        /// <summary>
        /// These three values are the recognised values for DRIVER_TYPE_KEY. They are not keys
        /// themselves, so they are not listed in IMPORT_PARAMETERS.
        /// </summary>
        public const string DRIVER_TYPE_WFP = "wfp";
        public const string DRIVER_TYPE_TDI = "tdi";
        public const string DRIVER_TYPE_SOCKFILTER = "sockfilter";
        public const string SELF_DESTRUCT_COOKIES_MIN_KEY = "stealth.self_destruct_cookies_min";
        public const string BLOCK_TRACKERS_KEY = "stealth.block_trackers";
        public const string DNS_CUSTOM_FILTERS_KEY = "dns.custom_filters";

        /// <summary>
        /// This list holds the keys accepted on import under this scheme. A new key is ignored
        /// until it is added here, and the order follows the constants except that the custom DNS
        /// filters key comes earlier. REGULAR_FILTERS_KEY, EXTENSIONS_KEY, HIDE_IP_KEY and the
        /// Windows disable keys have no entry in the export mapping.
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
