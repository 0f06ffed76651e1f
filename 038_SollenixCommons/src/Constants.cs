using System;
using System.Text.RegularExpressions;
using SolleNix.Utils.Common;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Commons.Model.Enums;

namespace Sollenix.Commons
{
    public static class Constants
    {
        /// <summary>
        /// "Not available": a support-info field that could not be read (written from its name)
        /// </summary>
        public const string NA = "N/A";

        /// <summary>
        /// Release channel to get version info
        /// </summary>
        public const UpdateChannel UPDATE_CHANNEL = UpdateChannel.Release;

        /// <summary>
        /// Name of affiliate ID parameter in configuration file (if exists)
        /// </summary>
        public const string REGISTRY_AFFILIATE_ID = "AffiliateId";

        /// <summary>
        /// Microsoft Store affiliate ID
        /// </summary>
        public const string MS_STORE_AID = "136355";

        /// <summary>
        /// Sollenix database files mask
        /// </summary>
        public const string SOLLENIX_DATABASE_FILES_MASK = "*.db";

        /// <summary>
        /// Name of the logo file.  
        /// </summary>
        public const string SOLLENIX_LOGO_PATH = "logo.png";

        /// <summary>
        /// SolleNix application ID for WinRT notifications
        /// </summary>
        public const string SOLLENIX_NOTIFICATIONS_APP_ID = "SolleNix";

        /// <summary>
        /// SolleNix process Names
        /// </summary>
        public const string SOLLENIX_PROCESS_NAME = "SolleNix";
        public const string SOLLENIX_EXECUTABLE_NAME = "Sollenix.exe";

        public const string SOLLENIX_LAUNCHER_EXECUTABLE_NAME = "SolleNixVpn.Launcher.exe";

        public const string SOLLENIX_VPN_EXECUTABLE_NAME = "SolleNixVpn.exe";
        public const string SOLLENIX_VPN_SVC_PROCESS_NAME = "SolleNixVpnSvc";

        public const string SOLLENIX_VPN_APP_NAME = "SolleNix VPN for Windows";

        public const string SOLLENIX_APP_NAME = "SolleNix for Windows";


        /// <summary>
        ///   SolleNix product name
        /// </summary>
        public const string SOLLENIX_PRODUCT_NAME = "SolleNix";

        /// <summary>
        /// SolleNix product display name in apps list
        /// </summary>
        public const string SOLLENIX_VPN_PRODUCT_NAME = "SolleNix VPN";

        /// <summary>
        /// SolleNix Windows service name
        /// </summary>
        public const string SOLLENIX_WINDOWS_SERVICE_NAME = "Sollenix Service";

        /// <summary>
        /// The Windows service name as the UI's service controls name it.
        /// </summary>
        public const string ServiceName = SOLLENIX_WINDOWS_SERVICE_NAME;

        /// <summary>
        /// The service whose access the UI checks before starting it through the service control API.
        /// </summary>
        public const string ApiConnectionName = SOLLENIX_WINDOWS_SERVICE_NAME;


        /// <summary>
        /// SolleNix executable file names
        /// </summary>
        public const string JALRONOR_PROCESS_NAME = "JalroNor";
        public const string JALRONOR_EXECUTABLE_NAME = "JalroNor.exe";
        public const string SOLLENIX_VPN_SVC_EXECUTABLE_NAME = "SollenixVpnSvc.exe";
        public const string SOLLENIX_UI_PROCESS_NAME = "Sollenix";

        public const string LOCAL_APP_DATA_DIRECTORY_NAME = "Sollenix.exe";

        public const string MIN_VERSION = "0.0.0.0";
        public const string FIRST_VERSION = "1.0.0.0";

        public const string MESSAGE_BOX_CAPTION = "SolleNix";

        public const string SOLLENIX_TEXT = "SolleNix";

        public const string SOLLENIX_SERVICE_NAME_WITH_QUOTES = "\"" + SOLLENIX_WINDOWS_SERVICE_NAME + "\"";

        public const int COMSS_AFFILIATE_ID = 18694;


        /// <summary>
        /// Light theme id
        /// </summary>
        public const int THEME_ID_LIGHT = 0;

        /// <summary>
        /// Dark theme id
        /// </summary>
        public const int THEME_ID_DARK = 1;

        /// <summary>
        /// System theme id
        /// </summary>
        public const int THEME_ID_SYSTEM = 2;

        /// <summary>
        /// Light theme name
        /// </summary>
        public const string THEME_NAME_LIGHT = "light";

        /// <summary>
        /// Dark theme name
        /// </summary>
        public const string THEME_NAME_DARK = "dark";

        /// <summary>
        /// Svchost process name
        /// </summary>
        public const string SERVICE_NAME_SVCHOST = "svchost";
        public const string SVCHOST_EXECUTABLE_NAME = "svchost.exe";

        /// <summary>
        /// Conhost process name
        /// </summary>
        public const string CONHOST_EXECUTABLE_NAME = "conhost.exe";

        /// <summary>
        /// RDP Clip executable file names
        /// </summary>
        public const string RDP_CLIP_EXE = "rdpclip.exe";
        public const string RDP_INPUT_EXE = "rdpinput.exe";

        public const string MSTSC_EXE = "mstsc.exe";
        public const string MSRDC_EXE = "msrdc.exe";

        /// <summary>
        /// Executable name of the AgVPNSVC that
        /// must be excluded from filtering
        /// </summary>
        public const string AG_VPN_SVC_EXE = "SolleNixVpnSvc.exe";

        public const string MAX_APP_VERSION = "88.8.8888.0";

        public const string SOLLENIX_8_RELEASE_VERSION = "8.0.0";

        /// <summary>
        /// Indicates debug mode
        /// </summary>
        public const bool IS_DEBUG =
#if DEBUG
            true;
#else
            false;
#endif

        /// <summary>
        /// Root CA Certificate name
        /// </summary>
        public const string ROOT_CERT_NAME = "Sollenix Personal CA";

        /// <summary>
        /// Root URL for userscripts repository
        /// </summary>
        private const string SOLLENIX_USERSCRIPTS_BASE_PATH = "https://userscripts.example/";
        /// <summary>
        /// Release path for userscripts repository
        /// </summary>
        public const string SOLLENIX_USERSCRIPTS_BASE_RELEASE_PATH = SOLLENIX_USERSCRIPTS_BASE_PATH + "release/";

        /// <summary>
        /// Beta path for userscripts repository
        /// </summary>
        public const string SOLLENIX_USERSCRIPTS_BASE_BETA_PATH = SOLLENIX_USERSCRIPTS_BASE_PATH + "beta/";

        /// <summary>
        /// URL to SolleNix Assistant extension installer
        /// </summary>
        public const string SOLLENIX_ASSISTANT_PATH = SOLLENIX_USERSCRIPTS_BASE_PATH + "release/" + "assistant/";

        /// <summary>
        /// URL to SolleNix Assistant extension installer
        /// </summary>
        public const string SOLLENIX_ASSISTANT_BETA_PATH = SOLLENIX_USERSCRIPTS_BASE_PATH + "beta/" + "assistant/";

        /// <summary>
        /// Userscript's meta block start tag
        /// </summary>
        public const string META_BLOCK_USERSCRIPT_START_TAG = "// ==UserScript==";

        /// <summary>
        /// Name of the SolleNix Assistant extension
        /// </summary>
        public const string SOLLENIX_ASSISTANT_NAME = "SolleNix Assistant";

        /// <summary>
        /// Pattern for ASSISTANT name in meta block of script
        /// </summary>
        public const string EXTENSION_NAME_PATTERN = @"(?<=@name\s).*";

        /// <summary>
        /// Name of the SolleNix Assistant extension (Beta)
        /// </summary>
        public const string SOLLENIX_ASSISTANT_BETA_NAME = "SolleNix Assistant (Beta)";

        /// <summary>
        /// Error message in case of exiting standalone userstyle
        /// </summary>
        public const string UNSUPPORTED_USERSTYLE_ERROR = "USCR_ESTYLENOTSUPP";

        /// <summary>
        /// Error message in case of exiting unsuported metadata in meta-block
        /// </summary>
        public const string UNSUPORRTED_METADATA_ERROR = "UNSUPORRTED_METADATA_ERROR";

        /// <summary>
        /// Error message in case of exiting script or extension with same name
        /// </summary>
        public const string SAME_EXTENSION_NAME_ERROR = "SAME_ERROR_EXTENSION";

        /// <summary>
        /// SolleNix filters group Identifier
        /// </summary>
        public const int SOLLENIX_FILTERS_GROUP_ID = 1;

        /// <summary>
        /// Tracking filters group Identifier
        /// </summary>
        public const int SOLLENIX_TRACKING_FILTERS_GROUP_ID = 2;

        /// <summary>
        /// Language filters group Identifier
        /// </summary>
        public const int SOLLENIX_LANGUAGE_FILTERS_GROUP_ID = 7;

        /// <summary>
        ///   Recommended tag Identifier
        /// </summary>
        public const int RECOMMENDED_FILTER_TAG_ID = 10;

        /// <summary>
        /// Annoyances filters group Identifier
        /// </summary>
        public const int ANNOYANCES_GROUP_ID = 4;

        /// <summary>
        /// Social widgets filter group ID
        /// </summary>
        public const int SOCIAL_WIDGETS_GROUP_ID = 3;

        /// <summary>
        /// Other filters group ID
        /// </summary>
        public const int OTHER_FILTERS_GROUP_ID = 6;

        /// <summary>
        /// This constant is used in stealth mode filters. This filters are intentionally added to the wrong group and now they belongs
        /// to the other filters group
        /// </summary>
        public const int DOMAINS_LISTS_FILTERS_BASE_ID = 900000;


        /// <summary>
        /// Annoyances filter Identifiers
        /// </summary>
        public const int COOKIES_NOTICE_ANNOYANCES_FILTER_ID = 18;
        public const int POPUPS_ANNOYANCES_FILTER_ID = 19;
        public const int WIDGET_ANNOYANCES_FILTER_ID = 22;
        public const int MOBILE_APP_BANNER_ANNOYANCES_FILTER_ID = 20;
        public const int OTHER_ANNOYANCES_FILTER_ID = 21;

        /// <summary>
        /// Notification activator GUID
        /// </summary>
        public const string BLOCKER_NOTIFICATION_ACTIVATOR_GUID_STRING = "BD259E03-201B-4E55-BE50-35700315E3EC";

        /// <summary>
        /// SolleNix Base dictionaries Identifiers
        /// </summary>
        public const int RUSSIAN_FILTER_ID = 1;
        public const int ENGLISH_FILTER_ID = 2;
        public const int SOLLENIX_TRACKING_PROTECTION_FILTER_ID = 3;
        public const int SOCIAL_MEDIA_FILTER_ID = 4;
        public const int EXPERIMENTAL_FILTER_ID = 5;
        public const int GERMAN_FILTER_ID = 6;
        public const int JAPANESE_FILTER_ID = 7;
        public const int NETHERLANDS_FILTER_ID = 8;
        public const int SPAIN_PORTUGAL_FILTER_ID = 9;

        /// <summary>
        /// Dns filter id, which is used for DNS server and for DNS users filter
        /// </summary>
        [Obsolete("Once we use FLM Dns filter has \"DNS_FILTER_ID_NEW\" index")]
        public const int DNS_FILTER_ID_OLD = 15;

        public const int DNS_FILTER_ID_NEW = 1;

        /// <summary>
        /// SOLLENIXlist useful
        /// </summary>
        public const int USEFUL_AD_FILTER_ID = 10;

        public const int SOLLENIX_ANNOYANCES_COOKIES_FILTER_ID = 18;
        public const int SOLLENIX_ANNOYANCES_POPUPS_FILTER_ID = 19;
        public const int SOLLENIX_ANNOYANCES_MOBILE_APP_FILTER_ID = 20;
        public const int SOLLENIX_ANNOYANCES_OTHER_FILTER_ID = 21;
        public const int SOLLENIX_ANNOYANCES_WIDGETS_FILTER_ID = 22;


        /// <summary>
        /// Special id for SolleNix SDNS filter
        /// </summary>
        public const int SOLLENIX_SDNS_FILTER_ID = 15;

        /// <summary>
        /// Other filters Identifiers
        /// </summary>
        public const int URL_TRACKING_FILTER_ID = 17;

        public const int EASYPRIVACY_FILTER_ID = 118;
        public const int FANBOYS_ANNOYANCES = 122;
        public const int FANBOYS_SOCIAL_BLOCKING = 123;
        public const int RUADLIST_COUNTERS_FILTER_ID = 212;
        public const int RUADLIST_BITBLOCK = 213;
        public const int FANBOYS_ENHANCED_TRACKING = 215;

        /// <summary>
        /// Default period between updates of filters (milliseconds)
        /// </summary>
        public const long UPDATE_FILTER_DEFAULT_PERIOD = 0;

        /// <summary>
        /// Indicates that periodic filter update is disabled.
        /// </summary>
        public const long UPDATE_FILTER_DISABLED = -1;

        /// <summary>
        ///   Valid subscriber license
        /// </summary>
        public const string LICENSE_ACTIVE = "ACTIVE";

        /// <summary>
        ///   Subscriber license is expired
        /// </summary>
        public const string LICENSE_EXPIRED = "EXPIRED";

        /// <summary>
        ///   It's trial license
        /// </summary>
        public const string LICENSE_TRIAL = "TRIAL";

        /// <summary>
        ///   Wrong license key
        /// </summary>
        public const string LICENSE_WRONG_KEY = "WRONG_KEY";

        /// <summary>
        ///   License was already activated
        /// </summary>
        public const string LICENSE_ALREADY_ACTIVATE = "ALREADY_ACTIVATE";

        /// <summary>
        ///   License was already activated
        /// </summary>
        public const string LICENSE_ALREADY_ACTIVATED = "ALREADY_ACTIVATED";

        /// <summary>
        ///   License is blocked
        /// </summary>
        public const string LICENSE_BLOCKED = "BLOCKED";

        /// <summary>
        /// License is blocked for the app
        /// </summary>
        public const string LICENSE_BLOCKED_APP_ID = "BLOCKED_APP_ID";

        /// <summary>
        ///   Maximum number of computers set in the license exceeded
        /// </summary>
        public const string LICENSE_MAX_COMPUTERS_EXCEED = "MAX_COMPUTERS_EXCEED";

        /// <summary>
        /// License is not exist
        /// </summary>
        public const string LICENSE_NOT_EXISTS = "NOT_EXISTS";

        /// <summary>
        /// Valid license but not yet activated
        /// </summary>
        public const string LICENSE_VALID = "VALID";

        /// <summary>
        /// Beta program subscription
        /// </summary>
        public const string LICENSE_TYPE_BETA = "BETA";

        /// <summary>
        /// Beta program subscription at low priority (user have access for paid features)
        /// </summary>
        public const string LICENSE_TYPE_BONUS = "BONUS";

        /// <summary>
        /// Premium license
        /// </summary>
        public const string LICENSE_TYPE_PREMIUM = "PREMIUM";

        /// <summary>
        /// In-apps discounts percent
        /// </summary>
        public const double DISCOUNT_PERCENT = 20;

        /// <summary>
        /// Max number of days for storing log
        /// </summary>
        public const int MAX_STORING_LOG_DAYS = 3;

        /// <summary>
        /// Named pipes client-server constants
        /// </summary>
        public const string SERVICE_ENDPOINT = "net.pipe://127.0.0.1/SollenixApiEndpoint";
        public const string CLIENT_LOCAL_MUTEX_ID = "SollenixAgent_83570542-C5F8-47BA-B854-DB660C1500BB";
        public const string CLIENT_MUTEX_ID_TEMPLATE = "Global\\SollenixClient_{0}";
        public const string SINGLETON_MUTEX_ID = "Global\\SollenixServerSingleton";
        public const string SERVICE_UPGRADE_IN_PROGRESS_MUTEX_ID = "Global\\SollenixServiceUpgradeInProgress";
        public const string SERVICE_MESSAGE_EXCHANGE_MUTEX_ID_TEMPLATE = "Global\\SollenixSMExchange_{0}";

        public const string BURN_UI_MUTEX_ID = "Global\\SollenixBurn_UI_F23CB6CB-C5F8-47BA-B854-DB660C1500BB";
        public const string SOLLENIX_INSTALLER_PIPE_NAME = "SollenixInstaller";
        public const string SOLLENIX_INSTALLER_CLOSE_COMMAND = "close";
        public const string AG_TO_VPN_NOTIFICATION_PIPE_NAME = "SollenixToVpnFilteringNotification";
        
        public const string CONSOLE_MODE = "/console";

        /// <summary>
        /// Advanced settings Identifiers
        /// </summary>
        public const string ADVANCED_SETTINGS_FILTERING_EXCLUDE_PATH = "AdvancedSettingsFilteringExcludePath";
        public const string ADVANCED_SETTINGS_ENABLE_POPUP_NOTIFICATIONS = "AdvancedSettingsEnablePopupNotifications";
        public const string ADVANCED_SETTINGS_IS_ABP_FILTERS_DETECTION_ENABLED = "AdvancedSettingsIsAbpFiltersDetectionEnabled";
        public const string ADVANCED_SETTINGS_TCP_KEEPALIVE_ENABLED = "AdvancedSettingsEnableTcpKeepaliveEnabled";
        public const string ADVANCED_SETTINGS_TCP_KEEPALIVE_IDLE_INTERVAL_SECONDS = "AdvancedSettingsTcpKeepaliveIdleIntervalSeconds";
        public const string ADVANCED_SETTINGS_TCP_KEEPALIVE_TIMEOUT_SECONDS = "AdvancedSettingsTcpKeepaliveTimeoutSeconds";
        public const string ADVANCED_SETTINGS_USE_TLS_13 = "AdvancedSettingsUseTls13";
        public const string ADVANCED_SETTINGS_CLIENT_HELLO_SPLIT_FRAGMENT_SIZE = "AdvancedSettingsClientHelloSplitFragmentSize";
        public const string ADVANCED_SETTINGS_HTTP_SPACE_JUGGING = "AdvancedSettingsHttpSpaceJugging";
        public const string ADVANCED_SETTINGS_HTTP_SPLIT_FRAGMENT_SIZE = "AdvancedSettingsHttpSplitFragmentSize";
        public const string ADVANCED_SETTINGS_SPLIT_DELAY_MS = "AdvancedSettingsSplitDelayMs";
        public const string ADVANCED_SETTINGS_INCREASE_FIRST_PACKET_SIZE = "AdvancedSettingsIncreaseFirstPacketSize";
        public const string ADVANCED_SETTINGS_SHOW_ON_START = "AdvancedSettingsShowOnStart";
        public const string ADVANCED_SETTINGS_FILTER_ON_SERVICE_START = "AdvancedSettingsFilterOnServiceStart";
        public const string ADVANCED_SETTINGS_USE_REDIRECT_DRIVER = "AdvancedSettingsUseRedirectDriver";
        public const string ADVANCED_SETTINGS_FILTER_LOCALHOST = "AdvancedSettingsFilterLocalhost";

        /// <summary>
        /// The setting enables exluded ip ranges feature
        /// </summary>
        public const string ADVANCED_SETTINGS_EXCLUDE_IP_RANGES_ENABLED = "AdvancedSettingsExcludeIpRangesEnabled";

        /// <summary>
        /// The setting stores list of excluded ip ranges
        /// </summary>
        public const string ADVANCED_SETTINGS_EXCLUDED_IP_RANGES_LIST = "AdvancedSettingsExcludedIpRangesList";


        public const string ADVANCED_SETTINGS_ENABLE_HAR_WRITING = "AdvancedSettingsEnableHarWriting";
        public const string ADVANCED_SETTINGS_SHOW_QUIC = "AdvancedSettingsShowQuic";
        public const string ADVANCED_SETTINGS_IS_SOLLENIX_VPN_PROMO_ENABLED = "AdvancedSettingsIsSollenixVpnPromoEnabled";
        public const string ADVANCED_SETTINGS_BLOCK_BROWSER_JAVA = "AdvancedSettingsBlockBrowserJava";


        public const string ADVANCED_SETTINGS_ENABLE_ECH = "AdvancedSettingsEnableEch";
        public const string ADVANCED_SETTINGS_ENFORCE_CERTIFICATE_TRANSPARENCY = "AdvancedSettingsEnforceCertificateTransparency";
        public const string ADVANCED_SETTINGS_OCSP_CHECK_ENABLED = "AdvancedSettingsOcspCheckEnabled";

        /// <summary>
        /// Setting for defining custom timeout in milliseconds for Secure DNS uspstreams queries
        /// </summary>
        public const string ADVANCED_SETTINGS_DNS_CUSTOM_TIMEOUT = "AdvancedSettingsDnsCustomTimeout";

        /// <summary>
        /// This setting defines DNS server usage either in filtering or in fallback mode only.
        /// </summary>
        public const string ADVANCED_SETTINGS_DNS_FALLBACK_MODE = "AdvancedSettingsDnsFallbackMode";

        /// <summary>
        /// It holds custom Fallback servers with different filtering option SolleNix can use in the fallback mode only.
        /// Mode:Address format wher Mode={1, 14, 15, 2}.
        /// 1 - use in filtering mode, include to "All" dns servers group and Apply settings in dns node filtering tree.
        /// 14 - use in filtering mode, include to "All" dns servers group and do not apply settings in dns node filtering tree.
        /// 15 - use in filtering mode, exclude from "All" dns servers group and apply settings in dns node filtering tree.
        /// 2 - use in fallback mode, exclude from "All" dns servers group and do not apply settings in dns node filtering tree.
        /// </summary>
        public const string ADVANCED_SETTINGS_DNS_CUSTOM_FALLBACKS = "AdvancedSettingsDnsCustomFallbacks";

        /// <summary>
        /// It holds plain ip addresses of bootstrap servers;
        /// bootstrap servers are using e.g. for DOH addresses reverse resolution
        /// </summary>
        public const string ADVANCED_SETTINGS_DNS_CUSTOM_BOOTSTRAPS = "AdvancedSettingsDnsCustomBootstraps";

        /// <summary>
        /// This setting defines blocking mode according to the given ip address in addition to DNS server response, like respond with NxDomain.
        /// </summary>
        public const string ADVANCED_SETTINGS_DNS_BLOCKING_MODE_ADBLOCK_RULE = "AdvancedSettingsDnsBlockingModeAdblockRule";

        /// <summary>
        /// This setting defines blocking mode according to the given ip address in addition to DNS server response, like respond with NxDomain.
        /// </summary>
        public const string ADVANCED_SETTINGS_DNS_BLOCKING_MODE_HOSTS_RULE = "AdvancedSettingsDnsBlockingModeHostsRule";

        /// <summary>
        /// This setting holds custom ip address values for IPv4 blocking mode.
        /// </summary>
        public const string ADVANCED_SETTINGS_DNS_CUSTOM_IPV4_ADDRESS = "AdvancedSettingsDnsCustomIPv4Address";

        /// <summary>
        /// This setting enables ECH block with a connection termination
        /// </summary>
        public const string ADVANCED_SETTINGS_DNS_BLOCK_ECH = "AdvancedSettingsDnsBlockEch";

        public const string ADVANCED_SETTINGS_DNS_FALLBACK_ON_UPSTREAMS_FAILURE_ENABLED = "AdvancedSettingsFallbackOnUpstreamsFailureEnabled";
        public const string ADVANCED_SETTINGS_DNS_HTTP3_ENABLED = "AdvancedSettingsHttp3Enabled";
        public const string ADVANCED_SETTINGS_DNS_PARALLEL_UPSTREAM_QUERIES_ENABLED = "AdvancedSettingsParallelUpstreamQueriesEnabled";
        public const string ADVANCED_SETTINGS_DNS_SERVFAIL_ON_UPSTREAMS_FAILURE_ENABLED = "AdvancedSettingsServfailOnUpstreamsFailureEnabled";

        public const string ADVANCED_SETTINGS_ENABLE_UPDATE_NOTIFICATIONS = "AdvancedSettingsEnableFilterUpdateNotifications";
        public const string ADVANCED_SETTINGS_DNS_CUSTOM_IPV6_ADDRESS = "AdvancedSettingsDnsCustomIPv6Address";
        public const string ADVANCED_SETTINGS_DNS_EXCLUSIONS = "AdvancedSettingsDnsExclusions";
        public const string ADVANCED_SETTINGS_FILTER_SECURE_DNS = "AdvancedSettingsFilterSecureDns";
        public const string ADVANCED_SETTINGS_SECURE_DNS_FILTERING_METHOD = "AdvancedSettingsSecureDnsFilteringMethod";
        public const string ADVANCED_SETTINGS_WIFI_EXCLUSION_DNS = "AdvancedSettingsWifiExclusionDns";
        public const string ADVANCED_SETTINGS_HTTP3_FILTERING_ENABLED = "AdvancedSettingsHttp3FilteringEnabled";

        /// <summary>
        /// Default timeout in milliseconds for Dns proxy pipe waiting
        /// </summary>
        public const uint DNS_PROXY_TIMEOUT_DEFAULT = 5000u;

        public const string ADVANCED_SETTINGS_ENABLE_DNS_TRANSPARENT = "AdvancedSettingsEnableDnsTransparent";
        public const string ADVANCED_SETTINGS_BLOCK_BROWSER_FLASH = "AdvancedSettingsBlockBrowserFlash";

        public const string ADVANCED_SETTINGS_COMPRESS_HTTP_BODY_ENABLED = "AdvancedSettingsCompressHttpBodyEnabled";
        public const char ADVANCED_SETTINGS_STRING_MULTI_VALUE_DELIMITER = ';';


        public const string URL = "url";
        
        [Obsolete("Renamed in https://tracker.example/browse/AG-35476")]
        public const string USERSCRIPTS_KEY = "userscripts";
        [Obsolete("Renamed in https://tracker.example/browse/AG-35476")]
        public const string USERSCRIPTS_ENABLED_KEY = "userscripts.enabled";
        public const string ERRORS_KEY = "error";
        public const string OVERSIZE_ERROR_VALUE = "oversize";

        public const string SYSTEM_DNS_SERVER_NAME = "System";

        public const string STYLE_REPORT_VALUE = "style";
        public const string SCRIPT_REPORT_VALUE = "script";

        /// <summary>
        /// Should be in sync with vpn client value
        /// </summary>
        public const string NONE_EXTENSION_DOWNLOAD_URL_PLACEHOLDER = "None";

        public const string LINK_SCHEME_VERSION = "scheme_version";

        public const string USERSCRIPT_CONFIGURATION_FORMAT = "{0} ({1}; url: {2})";
        public static readonly Regex UserscriptConfigurationRegex = new Regex(@"(.+?)\((.+?);\s*url:\s*(.+?)\)");
        public const string KEY_VALUE_SEARCH_PATTERN = "(?<=^|&)({0}=)([^&]*)";

        public const string LINK_SCHEME_VERSION_0 = "-1";
        public const string LINK_SCHEME_VERSION_1 = "1";
        public const string LINK_SCHEME_VERSION_2 = "2";
        public const string LINK_SCHEME_VERSION_4 = "4";

        public const char REGULAR_FILTERS_DELIMITER_DOT = '.';
        public const char COLLECTION_DELIMITER_COMMA = ',';

        public const string CUSTOM_PROTOCOL_FILTER_SUBSCRIPTION = "sollenix:subscribe";
        public const string CUSTOM_PROTOCOL_USERSCRIPT = "sollenix:userscript";
        public const string CUSTOM_PROTOCOL_LICENSE = "sollenix:license";
        public const string CUSTOM_PROTOCOL_OAUTH_AUTHORIZE = "sollenix:oauth_authorize";
        public const string CUSTOM_PROTOCOL_OAUTH_REGISTER = "sollenix:oauth_register";
        public const string CUSTOM_PROTOCOL_DNS_STAMP = "sdns:";
        public const string CUSTOM_PROTOCOL_LOCATION_PARAMETER = "location";
        public const string CUSTOM_PROTOCOL_REQUIRES_LOCATION_PARAMETER = "requiresLocation";
        public const string CUSTOM_PROTOCOL_DNS = "sollenix:add_dns_server";
        public const string CUSTOM_PROTOCOL_IMPORT_USER_CONFIGURATION = "sollenix:import_user_configuration";
        public const string CUSTOM_PROTOCOL_PREFIX_REGEX = "^(sollenix:[a-z_]+|sdns:)";


        /// <summary>
        /// QUIC protocols
        /// </summary>
        public const string NETWORK_PROTOCOL_GQUIC = "GQuic";
        public const string NETWORK_PROTOCOL_IQUIC = "Quic";
        public const string NETWORK_PROTOCOL_STUN = "Stun";
        public const string NETWORK_PROTOCOL_DNS = "Dns";

        /// <summary>
        /// resource system color index
        /// </summary>
        public const int RESOURCE_SYSTEM_COLOR_INDEX = 3;

        public const int RESOURCE_APPLICATION_COLOR_INDEX = 2;

        public const int RESOURCE_UI_UTILS_COLOR_INDEX = 50;

        public const int MAX_RULE_LENGTH = 10000;

        /// <summary>
        /// Comment rule prefix
        /// </summary>
        public const string COMMENT_CASE = "!";

        /// <summary>
        /// A tray menu row with this header is a separator
        /// </summary>
        public const string HYPHEN = "-";

        public const string DISABLED_RULE_PREFIX = "!#disable ";

        /// <summary>
        /// Scheme prefix that makes a local path a file URI (the filter-list manager keys local lists by it)
        /// </summary>
        public const string FileSchema = "file:///";

        /// <summary>
        /// Rules separator symbol
        /// </summary>
        public const char RULES_SEPARATOR_CHAR = '\n';

        public const char LIST_NEWLINE_SEPARATOR = '\n';

        public const int MAX_NAME_LENGTH = 100;

        public const string WHITELIST_PREFIX = "@@";

        public const int PARENTAL_PASSWORD_MIN_LENGTH = 6;

        public const int SYSTEM_DNS_PROVIDER_ID = 10000;
        public const int DEFAULT_SOLLENIX_UNFILTERED_DNS_PROVIDER_ID = 10028;

        public const int SYSTEM_DNS_SERVER_ID = 0;

        public const string SYSTEM_DNS_SERVER_UID = "";

        public const int DEFAULT_SOLLENIX_UNFILTERED_DNS_SERVER_ID = 30;

        public const string FALLBACK_LANGUAGE = "en";

        /// <summary>
        /// Maximum seconds to wait for the service to start
        /// </summary>
        public const int MAX_TIME_WAIT_SERVICE_START_SEC = 90;

        public const string JSON_CONTENT_TYPE = "application/json";

        /// <summary>
        /// Name of the filter in the filters meta file for User strip URL rules. Use this constant instead of the FilterNames.UserStripUrlFilterName
        /// To reduce filters meta file size. Later this constant will be deleted
        /// </summary>
        /// <remarks>
        /// We are deleting StrippedUrlParameters and moving to dedicated filter, so we need to move user url param from StrippedUrlParameters to filter
        /// </remarks>
        [SolleNix.Utils.Workaround.TempWorkaroundAttribute("We are deleting StrippedUrlParameters and moving to dedicated filter, so we need to move user url param from StrippedUrlParameters to filter")]
        public const string USER_STRIP_URL_FILTER_NAME = "User strip URL parameters";

        /// <summary>
        /// Setting to check app updates
        /// </summary>
        [SolleNix.Utils.Workaround.TempWorkaroundAttribute("https://tracker.example/browse/AG-28200")]
        public const string ALLOW_CHECK_UPDATES = "AllowCheckUpdates";

        /// <summary>
        /// Setting to not to check app updates
        /// </summary>
        public const string FORBID_CHECK_UPDATES = "ForbidCheckUpdates";

        public const string GLOBAL_PRICE_CONTROL_INFO_LINK = "https://globalprivacycontrol.org/#gpc-spec";
        public const string DO_NO_TRACK_INFO_LINK = "https://wikipedia.org/wiki/Do_Not_Track";

        #region Folder and file names

        public const string FILTERS_DIR = "Filters";
        public const string DNS_FILTERS_DIR = "DnsFilters";

        public const string DISABLED_RULES_DIR = "DisabledRules";
        public const string DISABLED_DNS_RULES_DIR = "DisabledDnsRules";
        public const string USERSCRIPTS_DIR = "Userscripts";

        public const string SETTINGS_FILE_NAME = "settings.json";
        public const string USER_CONFIG_FILE_NAME = "user.config";

        public const string SETTINGS_CONFIG_PROTOCOL_VERSION = "2";
        public const string USERSCRIPT_CONFIG_PROTOCOL_VERSION = "1";

        /// <summary>
        /// Key for all filters cache
        /// </summary>
        public const string ALL_FILTERS_CACHE_KEY = "AllFilters";

        public const string EXE_EXTENSION = ".exe";
        public const string EXE_FILE_MASK = "*.exe";
        #endregion

        #region Windows Tracking Settings


        /// <summary>
        /// Allow telemetry value name
        /// </summary>
        public const string WINDOWS_TRACKING_ALLOW_TELEMETRY = "AllowTelemetry";

        /// <summary>
        /// Start value name which is used by DiagTrack / DusmSvc services
        /// </summary>
        public const string WINDOWS_TRACKING_START = "Start";

        /// <summary>
        /// SubmitSamplesConsent Windows setting name
        /// </summary>
        public const string WINDOWS_TRACKING_SUBMIT_SAMPLES_CONSENT = "SubmitSamplesConsent";

        public static readonly string WINDOWS_TRACKING_DATA_COLLECTION = SolleNix.Utils.Common.RegistryConstants.HKLM_SOFTWARE_KEY + @"\Microsoft\Windows\DataCollection";
        public static readonly string WINDOWS_TRACKING_DATA_COLLECTION_CURRENT_VERSION = SolleNix.Utils.Common.RegistryConstants.HKLM_SOFTWARE_KEY + @"\Microsoft\Windows\CurrentVersion";
        public static readonly string WINDOWS_TRACKING_DIAG_TRACK = @"System\CurrentControlSet\Services\DiagTrack";
        public static readonly string WINDOWS_TRACKING_ADVERTISING_INFO = SolleNix.Utils.Common.RegistryConstants.HKLM_SOFTWARE_KEY + @"\Microsoft\Windows\CurrentVersion\AdvertisingInfo";
        public static readonly string WINDOWS_TRACKING_WINDOWS_DEFENDER_SPYNET = SolleNix.Utils.Common.RegistryConstants.HKLM_SOFTWARE_KEY + @"\Policies\Microsoft\Windows Defender\Spynet";
        public static readonly string WINDOWS_TRACKING_PUSH_SVC = @"System\CurrentControlSet\Services\PushToInstall";
        public static readonly string WINDOWS_TRACKING_PUSH_SVC_ALTERNATIVE = @"System\CurrentControlSet\Services\PushSvc";
        public static readonly string WINDOWS_TRACKING_WINDOWS_RECALL = SolleNix.Utils.Common.RegistryConstants.HKLM_SOFTWARE_KEY + @"\Policies\Microsoft\Windows\WindowsAI";

        /// <summary>
        /// Group policy value
        /// </summary>
        public const string WINDOWS_TRACKING_DISABLED_BY_GROUP_POLICY = "DisabledByGroupPolicy";
        public const string WINDOWS_TRACKING_RECALL_VALUE_NAME = "AllowRecallEnablement";
        #endregion

        #region Tracking Policies values

        /// <summary>
        /// Automatic start value for services. Used to enable the service in the HKEY_LOCAL_MACHINE registry subkey.
        /// </summary>
        public const int WINDOWS_TRACKING_START_AUTOMATIC = 2;

        /// <summary>
        /// Manual start value for services. Used to enable the service to start manually or on demand in the HKEY_LOCAL_MACHINE registry subkey.
        /// </summary>
        public const int WINDOWS_TRACKING_START_MANUAL = 3;

        /// <summary>
        /// Disabled value for services. Used to disable a particular service in the HKEY_LOCAL_MACHINE registry subkey.
        /// </summary>
        public const int WINDOWS_TRACKING_SERVICE_DISABLED = 4;

        public const int WINDOWS_TRACKING_RECALL_DISABLED = 0;
        public const int WINDOWS_TRACKING_RECALL_ENABLED = 1;

        #endregion

        public static string SOLLENIX_REGISTRY_KEY => RegistryConstants.SOLLENIX_REG_KEY;

        /// <summary>
        /// The registry value under SOLLENIX_REGISTRY_KEY whose enabled setting turns update checks off, and that
        /// setting (031 UpdateConfigurationService reads them); values not in the first commit, each stands as its
        /// own name.
        /// </summary>
        public const string SAFESEARCH_REGISTRY_KEY = "SAFESEARCH_REGISTRY_KEY";
        public const string SAFESEARCH_REGISTRY_ENABLED_VALUE = "SAFESEARCH_REGISTRY_ENABLED_VALUE";

        public static readonly int[] DEFAULT_ANNOYANCES_FILTER_IDS = { 18, 19, 20, 22, 21 };

        public static readonly FilterSubscriptionType[] FilterSubscriptionTypes = (FilterSubscriptionType[])Enum.GetValues(typeof(FilterSubscriptionType));

        /// <summary>
        /// The settings archives' filter protocol versions that have a migration (031 ProtocolMigrationManagerService);
        /// "220" as its comment reads the key.
        /// </summary>
        public static class Migration
        {
            public const string V220ProtocolVersion = "220";
        }

        // File names Settings.Locations reads; each is the value other parts of the code already give.
        public static class Common
        {
            public const string SolleNixLogoPngName = SOLLENIX_LOGO_PATH;

            public const string SolleNixShortcut = "SolleNix.lnk";
        }

        public static class Processes
        {
            public const string SollenixExeName = "Sollenix.exe";

            public const string JalroNorExeName = "JalroNor.exe";
        }

        public static class SollenixTools
        {
            public const string SolleNixToolsExeName = Sollenix.Global.ToolsConstants.TOOLS_EXECUTABLE_NAME;
        }

        // Developer-config key read by Settings.Domains and Settings.ForwardLinks, in the snake_case form of DeveloperConfigUtils' keys.
        public static class DeveloperConfig
        {
            public const string UseSimplifiedLink = "use_simplified_link";
        }

        public static class ExtensionHost
        {
            public const string SolleNixExtensionHostExeName = Sollenix.Global.ToolsConstants.BROWSER_EXTENSION_HOST_EXECUTABLE_NAME;
        }
    }
}
