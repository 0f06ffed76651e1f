using System;
using SolleNix.Utils.Workaround;
using Sollenix.Global.Model.Enums;

namespace Sollenix.Global
{
    /// <summary>
    /// Project-wide constants.
    /// </summary>
    public static class Constants
    {
        #region Consts

        #region Application info

        /// <summary>
        /// Indicating whether the application is a stable (<see cref="UpdateChannel.Release"/>) or a beta build.
        /// </summary>
        public const UpdateChannel UPDATE_CHANNEL = UpdateChannel.Release;

        /// <summary>
        /// Path to the application logo file.
        /// </summary>
        public const string SOLLENIX_LOGO_PATH = "logo.png";

        public const string SOLLENIX_NOTIFICATIONS_APP_ID = "SolleNix";

        /// <summary>
        /// SolleNix executable name
        /// </summary>
        public const string SOLLENIX_EXECUTABLE_NAME = "Sollenix.exe";

        /// <summary>
        /// SolleNix product name.
        /// </summary>
        public const string SOLLENIX_PRODUCT_NAME = "SolleNix";

        /// <summary>
        /// SolleNix service name.
        /// </summary>
        public const string SOLLENIX_WINDOWS_SERVICE_NAME = "Sollenix Service";

        /// <summary>
        /// SolleNix service process name.
        /// </summary>
        public const string JALRONOR_PROCESS_NAME = "JalroNor";

        /// <summary>
        /// Minimal version.
        /// </summary>
        public const string MIN_VERSION = "0.0.0.0";

        /// <summary>
        /// First version.
        /// </summary>
        public const string FIRST_VERSION = "1.0.0.0";

        /// <summary>
        /// Messagebox caption.
        /// </summary>
        public const string MESSAGE_BOX_CAPTION = "SolleNix";

        /// <summary>
        /// Sollenix text
        /// </summary>
        public const string SOLLENIX_TEXT = "SolleNix";

        /// <summary>
        /// Sollenix service name.
        /// </summary>
        public const string SOLLENIX_SERVICE_NAME = "\"" + SOLLENIX_WINDOWS_SERVICE_NAME + "\"";

        public const bool IS_DEBUG =
#if DEBUG
            true;
#else
            false;
#endif

        /// <summary>
        /// SolleNix startup key.
        /// </summary>
        public const string STARTUP_KEY = "Sollenix";

        public const string PERSONALIZE_WINDOWS_THEMES = @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Themes\Personalize";

        public const string SOLLENIX_REG_KEY = @"HKEY_LOCAL_MACHINE\Software\Sollenix";

        public const string SOLLENIX_REG_KEY_64 = @"HKEY_LOCAL_MACHINE\Software\WOW6432Node\Sollenix";

        public const string SOLLENIX_USERSCRIPTS_BASE_RELEASE_PATH = "https://userscripts.scripthost.example/release/";

        public const string SOLLENIX_USERSCRIPTS_BASE_BETA_PATH = "https://userscripts.scripthost.example/beta/";

        public const string SOLLENIX_ASSISTANT_PATH = "https://userscripts.scripthost.example/release/assistant/";

        public const string SOLLENIX_ASSISTANT_BETA_PATH = "https://userscripts.scripthost.example/beta/assistant/";

        public const string META_BLOCK_USERSCRIPT_START_TAG = "// ==UserScript==";

        [TempWorkaround("Upgrading assistant name from Sollenix Assistant to SolleNix Assistant (https://tracker.example/issues/2643)")]
        public const string OBSOLETE_SOLLENIX_ASSISTANT_NAME = "Sollenix Assistant";

        [TempWorkaround("Upgrading assistant name from Sollenix Assistant to SolleNix Assistant (https://tracker.example/issues/2643)")]
        public const string SOLLENIX_ASSISTANT_NAME = "SolleNix Assistant";

        public const string SOLLENIX_ASSISTANT_BETA_NAME = "SolleNix Assistant Beta";

        public const int SOLLENIX_FILTERS_GROUP_ID = 1;
        #endregion

        #region predefined filter ids

        /// <summary>
        /// User filter identifier.
        /// </summary>
        public const int DEFAULT_USER_FILTER_ID = 0;

        /// <summary>
        /// User dns filter identifier.
        /// </summary>
        public const int DEFAULT_USER_DNS_FILTER_ID = 200000;

        /// <summary>
        /// Russian filter identifier.
        /// </summary>
        public const int RUSSIAN_FILTER_ID = 1;

        /// <summary>
        /// English filter identifier.
        /// </summary>
        public const int ENGLISH_FILTER_ID = 2;

        /// <summary>
        /// Spyware filter identifier.
        /// </summary>
        public const int SPYWARE_FILTER_ID = 3;

        /// <summary>
        /// Social media filter identifier.
        /// </summary>
        public const int SOCIAL_MEDIA_FILTER_ID = 4;

        /// <summary>
        /// Experimental filter identifier.
        /// </summary>
        public const int EXPERIMENTAL_FILTER_ID = 5;

        /// <summary>
        /// German filter identifier.
        /// </summary>
        public const int GERMAN_FILTER_ID = 6;

        /// <summary>
        /// Japanese filter identifier.
        /// </summary>
        public const int JAPANESE_FILTER_ID = 7;

        /// <summary>
        /// Dutch filter identifier.
        /// </summary>
        public const int NETHERLANDS_FILTER_ID = 8;

        /// <summary>
        /// Spanish filter identifier.
        /// </summary>
        public const int SPAIN_PORTUGAL_FILTER_ID = 9;

        /// <summary>
        /// Useful ad filter ID
        /// </summary>
        public const int USEFUL_AD_FILTER_ID = 10;

        /// <summary>
        /// SolleNix annoyances.
        /// </summary>
        public const int SOLLENIX_ANNOYANCES_FILTER_ID = 14;

        /// <summary>
        /// SolleNix DNS filter identifier.
        /// </summary>
        public const int SOLLENIX_SDNS_FILTER_ID = 15;

        /// <summary>
        /// Easyprivacy filter identifier.
        /// </summary>
        public const int EASYPRIVACY_FILTER_ID = 118;

        ///<summary>
        /// Filter #14
        /// https://easylist.to/2016/10/19/thank-you-fanboy.html
        /// </summary>
        public const int FANBOYS_ANNOYANCES = 122;

        /// <summary>
        /// Filter #15
        /// https://easylist.to/2016/10/19/thank-you-fanboy.html
        /// </summary>
        public const int FANBOYS_SOCIAL_BLOCKING = 123;

        /// <summary>
        /// Russian counters filter identifier.
        /// </summary>
        public const int RUADLIST_COUNTERS_FILTER_ID = 212;

        /// <summary>
        /// Russian adlist and counters filter identifier.
        /// </summary>
        public const int RUADLIST_BITBLOCK = 213;

        /// <summary>
        /// Fanboy's enhanced tracking blocking (formerly fanboy's tracking and EasyPrivacy lite)
        /// </summary>
        public const int FANBOYS_ENHANCED_TRACKING = 215;

        /// <summary>
        /// Stealth mode stripped urls filter identifier
        /// </summary>
        public const int STEALTH_MODE_STRIPPED_URLS_FILTER_ID = 1000000;

        /// <summary>
        /// Filter update default period.
        /// </summary>
        public const long UPDATE_FILTER_DEFAULT_PERIOD = 0;

        /// <summary>
        /// Filter update is disabled.
        /// </summary>
        public const long UPDATE_FILTER_DISABLED = -1;
        #endregion

        #region License

        /// <summary>
        /// License states
        /// </summary>
        public const string LICENSE_ACTIVE = "ACTIVE";
        public const string LICENSE_EXPIRED = "EXPIRED";
        public const string LICENSE_TRIAL = "TRIAL";
        public const string LICENSE_WRONG_KEY = "WRONG_KEY";
        public const string LICENSE_ALREADY_ACTIVATE = "ALREADY_ACTIVATE";
        public const string LICENSE_ALREADY_ACTIVATED = "ALREADY_ACTIVATED";
        public const string LICENSE_BLOCKED = "BLOCKED";
        public const string LICENSE_BLOCKED_APP_ID = "BLOCKED_APP_ID";
        public const string LICENSE_MAX_COMPUTERS_EXCEED = "MAX_COMPUTERS_EXCEED";
        public const string LICENSE_NOT_EXISTS = "NOT_EXISTS";

        /// <summary>
        /// License types
        /// </summary>
        public const string LICENSE_TYPE_BETA = "BETA";
        public const string LICENSE_TYPE_BONUS = "BONUS";
        public const string LICENSE_TYPE_PREMIUM = "PREMIUM";

        #endregion

        #region Advanced settings constants

        /// <summary>
        /// SolleNix max period of storing log files.
        /// </summary>
        public const int MAX_STORING_LOG_DAYS = 3;

        /// <summary>
        /// Pipe name for wcf communication
        /// </summary>
        public const string SERVICE_ENDPOINT = "net.pipe://127.0.0.1/SollenixApiEndpoint";

        /// <summary>
        /// Local mutex id for use in Sollenix.exe and Sollenix.Service.exe.
        /// </summary>
        public const string CLIENT_LOCAL_MUTEX_ID = "SollenixAgent_83570542-C5F8-47BA-B854-DB660C1500BB";

        /// <summary>
        /// Mutex id template for SolleNix.exe client.
        /// </summary>
        public const string CLIENT_MUTEX_ID_TEMPLATE = @"Global\SollenixClient_{0}";

        /// <summary>
        /// Mutex id for checking that Sollenix.Service.exe runned in one instance.
        /// </summary>
        public const string SINGLETON_MUTEX_ID = @"Global\SollenixServerSingleton";

        /// <summary>
        /// Mutex id template for SolleNix.exe client communication.
        /// </summary>
        public const string SERVICE_MESSAGE_EXCHANGE_MUTEX_ID_TEMPLATE = @"Global\SollenixSMExchange_{0}";

        /// <summary>
        /// Mutex id to prevent running uninstall on update
        /// </summary>
        public const string BURN_UI_MUTEX_ID = @"Global\SollenixBurn_UI_F23CB6CB-C5F8-47BA-B854-DB660C1500BB";

        /// <summary>
        /// Name of the pipe for sollenix installer console output. Read-only, used by installer.
        /// </summary>
        public const string SOLLENIX_INSTALLER_PIPE_NAME = "SollenixInstaller";

        /// <summary>
        /// Command that is read from the above pipe and tells installer to close itself.
        /// </summary>
        public const string SOLLENIX_INSTALLER_CLOSE_COMMAND = "close";


        /// <summary>
        /// Console mode start flag.
        /// </summary>
        public const string CONSOLE_MODE = "/console";

        /// <summary>
        /// WFP block teredo advanced setting.
        /// </summary>
        public const string ADVANCED_SETTINGS_WFP_TEREDO_BLOCK = "AdvancedSettingsBlockWfpTeredo";

        /// <summary>
        /// TCP Fast Open block advanced setting.
        /// </summary>
        public const string ADVANCED_SETTINGS_TCP_FAST_OPEN_BLOCK = "AdvancedSettingsTcpFastOpenBlock";

        /// <summary>
        /// Filtering exclude path advanced setting.
        /// </summary>
        public const string ADVANCED_SETTINGS_FILTERING_EXCLUDE_PATH = "AdvancedSettingsFilteringExcludePath";

        /// <summary>
        /// Enable popup notifications advanced setting.
        /// </summary>
        public const string ADVANCED_SETTINGS_ENABLE_POPUP_NOTIFICATIONS = "AdvancedSettingsEnablePopupNotifications";

        /// <summary>
        /// Is ABP filters detection enabled advanced setting
        /// </summary>
        public const string ADVANCED_SETTINGS_IS_ABP_FILTERS_DETECTION_ENABLED =
            "AdvancedSettingsIsAbpFiltersDetectionEnabled";

        /// <summary>
        /// Whether to use TLS 1.3 protocol (if available in the OS)
        /// </summary>
        public const string ADVANCED_SETTINGS_USE_TLS_13 = "AdvancedSettingsUseTls13";

        /// <summary>
        /// Show on start advanced setting.
        /// </summary>
        public const string ADVANCED_SETTINGS_SHOW_ON_START = "AdvancedSettingsShowOnStart";

        /// <summary>
        /// Use redirect driver advanced setting.
        /// </summary>
        public const string ADVANCED_SETTINGS_USE_REDIRECT_DRIVER = "AdvancedSettingsUseRedirectDriver";

        /// <summary>
        /// Filter localhost advanced setting.
        /// </summary>
        public const string ADVANCED_SETTINGS_FILTER_LOCALHOST = "AdvancedSettingsFilterLocalhost";

        /// <summary>
        /// Enable HAR-file writing advanced setting.
        /// </summary>
        public const string ADVANCED_SETTINGS_ENABLE_HAR_WRITING = "AdvancedSettingsEnableHarWriting";

        /// <summary>
        /// Show QUIC advanced setting.
        /// </summary>
        public const string ADVANCED_SETTINGS_SHOW_QUIC = "AdvancedSettingsShowQuic";

        /// <summary>
        /// "Block browser Java applets that may be installed on your system" advanced setting.
        /// </summary>
        public const string ADVANCED_SETTINGS_BLOCK_BROWSER_JAVA = "AdvancedSettingsBlockBrowserJava";

        /// <summary>
        /// Proxy timeout advanced setting.
        /// </summary>
        public const string ADVANCED_SETTINGS_DNS_CUSTOM_TIMEOUT = "AdvancedSettingsDnsCustomTimeout";

        /// <summary>
        /// Dns fallback mode setting.
        /// </summary>
        public const string ADVANCED_SETTINGS_DNS_FALLBACK_MODE = "AdvancedSettingsDnsFallbackMode";

        /// <summary>
        /// Custom dns fallbacks setting.
        /// </summary>
        public const string ADVANCED_SETTINGS_DNS_CUSTOM_FALLBACKS = "AdvancedSettingsDnsCustomFallbacks";

        /// <summary>
        /// Dns blocking mode setting.
        /// </summary>
        public const string ADVANCED_SETTINGS_DNS_BLOCKING_MODE = "AdvancedSettingsDnsBlockingMode";

        /// <summary>
        /// Dns custom IPv4 address setting.
        /// </summary>
        public const string ADVANCED_SETTINGS_DNS_CUSTOM_IPV4_ADDRESS = "AdvancedSettingsDnsCustomIPv4Address";

        /// <summary>
        /// Dns custom IPv6 address setting.
        /// </summary>
        public const string ADVANCED_SETTINGS_DNS_CUSTOM_IPV6_ADDRESS = "AdvancedSettingsDnsCustomIPv6Address";

        /// <summary>
        /// Dns custom exclusions
        /// </summary>
        public const string ADVANCED_SETTINGS_DNS_EXCLUSIONS = "AdvancedSettingsDnsExclusions";

        /// <summary>
        /// Delimiter of the string multi values.
        /// </summary>
        public const char ADVANCED_SETTINGS_STRING_MULTI_VALUE_DELIMITER = ';';

        /// <summary>
        /// Default timeout for all DNS queries.
        /// </summary>
        public const uint DNS_PROXY_TIMEOUT_DEFAULT = 5000;

        #endregion

        #region Custom concrete constants

        /// <summary>
        /// Custom protocol sollenix name.
        /// </summary>
        public const string CUSTOM_PROTOCOL_FILTER_SUBSCRIPTION = "sollenix:subscribe";

        /// <summary>
        /// Custom protocol sollenix name for userscript installation.
        /// </summary>
        public const string CUSTOM_PROTOCOL_USERSCRIPT = "sollenix:userscript";

        /// <summary>
        /// Custom protocol sollenix name for licenses installation.
        /// </summary>
        public const string CUSTOM_PROTOCOL_LICENSE = "sollenix:license";

        /// <summary>
        /// Custom protocol link for OAuth authorization.
        /// </summary>
        public const string CUSTOM_PROTOCOL_OAUTH_AUTHORIZE = "sollenix:oauth_authorize";

        /// <summary>
        /// Custom protocol link for OAuth registration.
        /// </summary>
        public const string CUSTOM_PROTOCOL_OAUTH_REGISTER = "sollenix:oauth_register";

        /// <summary>
        /// Custom protocol SDNS
        /// </summary>
        public const string CUSTOM_PROTOCOL_DNS_STAMP = "sdns:";

        /// <summary>
        /// Custom protocol location parameter.
        /// </summary>
        public const string CUSTOM_PROTOCOL_LOCATION_PARAMETER = "location";

        /// <summary>
        /// Custom protocol requires location parameter.
        /// </summary>
        public const string CUSTOM_PROTOCOL_REQUIRES_LOCATION_PARAMETER = "requiresLocation";

        /// <summary>
        /// URI schemes the service registers for the UI, each with its open command: a format whose {0} is the
        /// launcher path, handing the link to the launcher's /customProtocol command.
        /// </summary>
        public static class ProtocolSchemes
        {
            public const string LAUNCHER = "sollenix-launcher";

            public const string LAUNCHER_OPEN_COMMAND = "\"{0}\" /customProtocol \"%1\"";

            public static class Mobile
            {
                public const string OAUTH = "sollenix-oauth";

                public const string OAUTH_OPEN_COMMAND = "\"{0}\" /customProtocol \"%1\"";
            }
        }
        #endregion

        #region Experiments
        public const string TRIAL_NO_EXPERIMENT = "trial_def";
        public const string TRIAL_EXPLICIT_ACTIVATION = "trial_explicit";
        public const string TRIAL_EMAIL_SHORT = "trial_extended";
        public const string TRIAL_EMAIL_INSTANT = "trial_instant";
        #endregion

        #region Network protocols

        public const string NETWORK_PROTOCOL_GQUIC = "GQuic";
        public const string NETWORK_PROTOCOL_IQUIC = "IQuic";
        public const string NETWORK_PROTOCOL_STUN = "Stun";
        public const string NETWORK_PROTOCOL_DNS = "Dns";
        #endregion

        #region UI constants

        /// <summary>
        /// System color index.
        /// </summary>
        public const int RESOURCE_SYSTEM_COLOR_INDEX = 3;

        /// <summary>
        /// Application color index.
        /// </summary>
        public const int RESOURCE_APPLICATION_COLOR_INDEX = 2;

        /// <summary>
        /// Max rule length.
        /// </summary>
        public const int MAX_RULE_LENGTH = 10000;

        /// <summary>
        /// Max name length.
        /// </summary>
        public const int MAX_NAME_LENGTH = 100;

        /// <summary>
        /// Whitelist filter rule prefix
        /// </summary>
        public const string WHITELIST_PREFIX = "@@";

        /// <summary>
        /// Parental password minimal length
        /// </summary>
        public const int PARENTAL_PASSWORD_MIN_LENGTH = 6;
        #endregion

        #region Dns service

        /// <summary>
        /// The system DNS provider identifier
        /// </summary>
        public const int SYSTEM_DNS_PROVIDER_ID = 10000;

        /// <summary>
        /// The default sollenix unfiltered dns provider identifier.
        /// </summary>
        public const int DEFAULT_SOLLENIX_UNFILTERED_DNS_PROVIDER_ID = 10028;

        /// <summary>
        /// The system DNS server identifier.
        /// </summary>
        public const int SYSTEM_DNS_SERVER_ID = 0;

        /// <summary>
        /// The default sollenix unfiltered dns server identifier.
        /// </summary>
        public const int DEFAULT_SOLLENIX_UNFILTERED_DNS_SERVER_ID = 30;

        #endregion

        #region Startup
        public const int MAX_TIME_WAIT_SERVICE_START = 90;
        #endregion

        #region System path
        public const string LOCAL_URL_PATH_PREFIX = @"file:\\\";
        #endregion

        #region Browsing security
        /// <summary>
        /// This setting is used to control releasing of safebrowsing v2 functions even if v3 is unavailable
        /// </summary>
        public const bool IS_SAFEBROWSING_V2_ENABLED = false;
        #endregion
        #endregion
    }
}
