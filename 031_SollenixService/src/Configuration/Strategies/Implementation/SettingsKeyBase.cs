namespace Sollenix.Service.Configuration.Strategies.Implementation
{
    using System.Collections.Generic;

    /// <summary>
    /// Various useful constants for working with generic settings transportation models.
    /// </summary>
    public class SettingsKeyBase
    {
        /// <summary>
        /// Settings keys shared by the settings import.
        /// </summary>
        protected static readonly List<string> SHARED_IMPORT_PARAMETERS = new List<string>
        {
            STEALTH_MODE_KEY,
            HIDE_SEARCH_QUERIES_KEY,
            DO_NOT_TRACK_HEADER_KEY,
            X_CLIENT_KEY,
            DISABLE_THIRD_PARTY_CACHE_KEY,
            BLOCK_WEB_RTC_KEY,
            BLOCK_BROWSER_PUSH_API_KEY,
            BLOCK_BROWSER_LOCATION_API_KEY,
            TURN_OFF_ADVERTISING_ID_KEY,
            DISABLE_WINDOWS_DEFENDER_KEY,
            DISABLE_WAP_PUSH_MESSAGE_ROUTING_SERVICE_KEY,
            ANTI_DPI_ENABLED_KEY,
            STRIP_URL_KEY,
            BLOCK_THIRD_PARTY_AUTHORIZATION_KEY,
            DISABLE_WINDOWS_TELEMETRY_KEY,
            DISABLE_WINDOWS_RECALL_KEY,
            IS_PARENTAL_CONTROL_ENABLED_KEY,
            IS_SAFE_SEARCH_ENABLED_KEY,
            IS_BLOCK_EXECUTABLES_DOWNLOAD_ENABLED_KEY,
            IS_BROWSING_SECURITY_ENABLED_KEY,
            IS_ANONYMOUS_STATISTIC_ENABLED_KEY,
            IS_DNS_ENABLED_KEY,
            DNS_FILTERS_ENABLED_KEY,
            BLOCK_FIRST_PARTY_COOKIES_MIN_KEY,
            BLOCK_THIRD_PARTY_COOKIES_PERIOD_MIN_KEY,
            BLOCK_BROWSER_FLASH_KEY,
            BLOCK_BROWSER_JAVA_KEY,
            HIDE_IP_KEY,
            HIDE_USER_AGENT_KEY,
            REMOVE_REFERRER_FROM_THIRD_PARTY_REQUESTS_KEY,
            DNS_TIMEOUT_KEY,
            FALLBACK_MODE_KEY,
            CUSTOM_FALLBACK_KEY,
            CUSTOM_BOOTSTRAP_KEY,
            DNS_REGULAR_FILTERS_KEY,
            DNS_SERVERS_KEY,
            REGULAR_FILTERS_KEY,
            CUSTOM_FILTERS_KEY,
            EXTENSIONS_KEY,
            EXTENSIONS_ENABLED_KEY
        };

        /// <summary>
        /// App "Stealth mode is enabled" <see cref="bool"/> key.
        /// </summary>
        public const string STEALTH_MODE_KEY = "stealth.enabled";

        /// <summary>
        /// App "Hide my search queries" <see cref="bool"/> key.
        /// </summary>
        public const string HIDE_SEARCH_QUERIES_KEY = "stealth.hide_search_queries";

        /// <summary>
        /// App "Donot track" header <see cref="bool"/> key.
        /// </summary>
        public const string DO_NOT_TRACK_HEADER_KEY = "stealth.DNT";

        /// <summary>
        /// App "Send x-client" header <see cref="bool"/> key.
        /// </summary>
        public const string X_CLIENT_KEY = "stealth.x_client";

        /// <summary>
        /// App "Block redirects via 3d party cache" header <see cref="bool"/> key.
        /// </summary>
        public const string DISABLE_THIRD_PARTY_CACHE_KEY = "stealth.disable_third_party_cache";

        /// <summary>
        /// App "Block WebRTC" <see cref="bool"/> key.
        /// </summary>
        public const string BLOCK_WEB_RTC_KEY = "stealth.webrtc";

        /// <summary>
        /// App "Block browser push API" <see cref="bool"/> key.
        /// </summary>
        public const string BLOCK_BROWSER_PUSH_API_KEY = "stealth.push";

        /// <summary>
        /// App "Block browser location API access" <see cref="bool"/> key.
        /// </summary>
        public const string BLOCK_BROWSER_LOCATION_API_KEY = "stealth.location";

        /// <summary>
        /// App "Turn off advertising id" <see cref="bool"/> key.
        /// </summary>
        public const string TURN_OFF_ADVERTISING_ID_KEY = "stealth.turn_off_advertising_id";

        /// <summary>
        /// App "Disable Windows defender" <see cref="bool"/> key.
        /// </summary>
        public const string DISABLE_WINDOWS_DEFENDER_KEY = "stealth.disable_windows_defender";

        /// <summary>
        /// App "Disable wap push message routing service" <see cref="bool"/> key.
        /// </summary>
        public const string DISABLE_WAP_PUSH_MESSAGE_ROUTING_SERVICE_KEY =
            "stealth.disable_wap_push_message_routing_service";

        /// <summary>
        /// App "Anti-dpi is enabled" <see cref="bool"/> key.
        /// </summary>
        public const string ANTI_DPI_ENABLED_KEY = "stealth.dpi";

        /// <summary>
        /// App "Remove tracking cookies strip url" <see cref="bool"/> key.
        /// </summary>
        public const string STRIP_URL_KEY = "stealth.strip_url";

        /// <summary>
        /// App "Block 3d party applications Google/FB authorization" <see cref="bool"/> key.
        /// </summary>
        public const string BLOCK_THIRD_PARTY_AUTHORIZATION_KEY = "stealth.block_third_party_auth";

        /// <summary>
        /// App "Windows telemetry is disabled" <see cref="bool"/> key.
        /// </summary>
        public const string DISABLE_WINDOWS_TELEMETRY_KEY = "stealth.disable_windows_telemetry";

        /// <summary>
        /// App "Windows recall is disabled" <see cref="bool"/> key.
        /// </summary>
        public const string DISABLE_WINDOWS_RECALL_KEY = "stealth.disable_windows_recall";

        /// <summary>
        /// App "Parental control is enabled" <see cref="bool"/> key.
        /// </summary>
        public const string IS_PARENTAL_CONTROL_ENABLED_KEY = "parental_control.enabled";

        /// <summary>
        /// App "Safe search is enabled" <see cref="bool"/> key.
        /// </summary>
        public const string IS_SAFE_SEARCH_ENABLED_KEY = "parental_control.safe_search";

        /// <summary>
        /// App "Block exe download is enabled" <see cref="bool"/> key.
        /// </summary>
        public const string IS_BLOCK_EXECUTABLES_DOWNLOAD_ENABLED_KEY = "parental_control.block_exe";

        /// <summary>
        /// App "Browsing security is enabled" <see cref="bool"/> key.
        /// </summary>
        public const string IS_BROWSING_SECURITY_ENABLED_KEY = "browsing_security.enabled";

        /// <summary>
        /// App "Share anonymous statistics is enabled" <see cref="bool"/> key.
        /// </summary>
        public const string IS_ANONYMOUS_STATISTIC_ENABLED_KEY = "browsing_security.statistics_enabled";

        /// <summary>
        /// App "Dns protection is enabled" <see cref="bool"/> key.
        /// </summary>
        public const string IS_DNS_ENABLED_KEY = "dns.enabled";

        /// <summary>
        /// App "Dns protection filters are enabled" <see cref="bool"/> key.
        /// </summary>
        public const string DNS_FILTERS_ENABLED_KEY = "dns.filters_enabled";

        /// <summary>
        /// App "Block first party cookies" <see cref="int"/> key.
        /// </summary>
        public const string BLOCK_FIRST_PARTY_COOKIES_MIN_KEY = "stealth.first_party_cookies";

        /// <summary>
        /// App "Block third party cookies" <see cref="int"/> key.
        /// </summary>
        public const string BLOCK_THIRD_PARTY_COOKIES_PERIOD_MIN_KEY = "stealth.third_party_cookies";

        /// <summary>
        /// Deprecated app "Block flash applets" <see cref="bool"/> key.
        /// </summary>
        public const string BLOCK_BROWSER_FLASH_KEY = "stealth.flash";

        /// <summary>
        /// Deprecated app "Block java applets" <see cref="bool"/> key.
        /// </summary>
        public const string BLOCK_BROWSER_JAVA_KEY = "stealth.java";

        /// <summary>
        /// APp "Hide IP" <see cref="bool"/> key.
        /// </summary>
        public const string HIDE_IP_KEY = "stealth.ip";

        /// <summary>
        /// App "Hide User-Agent" <see cref="bool"/> key.
        /// </summary>
        public const string HIDE_USER_AGENT_KEY = "stealth.user_agent";

        /// <summary>
        /// App "Remove referer from third party requests" <see cref="bool"/> key.
        /// </summary>
        public const string REMOVE_REFERRER_FROM_THIRD_PARTY_REQUESTS_KEY = "stealth.referrer";

        /// <summary>
        /// App dns timeout <see cref="bool"/> key.
        /// </summary>
        public const string DNS_TIMEOUT_KEY = "dns.timeout";

        /// <summary>
        /// App dns fallback mode <see cref="bool"/> key.
        /// </summary>
        public const string FALLBACK_MODE_KEY = "dns.fallback_mode";

        /// <summary>
        /// App dns custom fallback <see cref="bool"/> key.
        /// </summary>
        public const string CUSTOM_FALLBACK_KEY = "dns.custom_fallback";

        /// <summary>
        /// App dns custom bootstrap <see cref="bool"/> key.
        /// </summary>
        public const string CUSTOM_BOOTSTRAP_KEY = "dns.custom_bootstrap";

        /// <summary>
        /// App "Filters" <see cref="string"/> dns key.
        /// </summary>
        public const string DNS_REGULAR_FILTERS_KEY = "dns.filters";

        /// <summary>
        /// App "Dns servers" <see cref="bool"/> key.
        /// </summary>
        public const string DNS_SERVERS_KEY = "dns.servers";
        
        /// <summary>
        /// App "Regular filters" <see cref="string"/> key.
        /// </summary>
        public const string REGULAR_FILTERS_KEY = "filters";

        /// <summary>
        /// App "Custom filters" <see cref="string"/> key.
        /// </summary>
        public const string CUSTOM_FILTERS_KEY = "custom_filters";

        /// <summary>
        /// App "Scriptlets" <see cref="string"/> key.
        /// </summary>
        public const string EXTENSIONS_KEY = "extensions";

        /// <summary>
        /// App "Scriptlets enabled" <see cref="bool"/> key.
        /// </summary>
        public const string EXTENSIONS_ENABLED_KEY = "extensions.enabled";
        
        /// <summary>
        /// Settings-link schema version key (SettingsUrlFactory reads it to choose the strategy). Not in the first
        /// commit: written from its name.
        /// </summary>
        public const string VERSION_CODE = "version_code";

        /// <summary>
        /// Value of the DNS server key for a user-defined server. Not in the first commit: written from its name.
        /// </summary>
        public const string CUSTOM_DNS_SERVER_KEY = "custom_dns_server";

        /// <summary>
        /// App "Extended browsing security check" <see cref="bool"/> key, the 'protectionLevel' key the parser logs.
        /// </summary>
        public const string BROWSING_SECURITY_EXTENDED_CHECK_KEY = "protectionLevel";

        /// <summary>
        /// The separator of a link value's list items (the settings links' comma).
        /// </summary>
        public const string SPLIT_URL_PARAMETERS = GenericStrategyService.SEPARATOR_COMMA;

        /// <summary>
        /// App "Adblocking is enabled" <see cref="bool"/> key.
        /// </summary>
        public const string IS_ADBLOCKING_ENABLED_KEY = "adblocking.enabled";
    }
}
