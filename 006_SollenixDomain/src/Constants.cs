/*
 * Gathers the fixed values the domain code shares: product and executable names, command-line
 * switches, filter ids, license status strings, service endpoint names, the local pipe address,
 * ports, timing values and prefixes for startup step labels. Every member is a compile-time const,
 * so C# copies its value into each assembly that uses it at build time. A changed value reaches a
 * dependent assembly only after that assembly is rebuilt.
 */
namespace Sollenix.Domain
{
	public static class Constants
	{
		public const string SERVICE_URL = "http://service.example";

		/// <summary>
		/// 536870912 is 512 × 1024 × 1024, that is 2 to the power 29.
		/// </summary>
		public const long MAX_VERBOSE_LOG_SIZE = 536870912L;

		public const int MAX_STORING_LOG_DAYS = 3;

		/// <summary>
		/// Read as milliseconds, 600000 is ten minutes.
		/// </summary>
		public const int MAX_INACTIVE_PERIOD_MILLISECOND = 600000;

		public const string FAVICON_ICO = "favicon.ico";

		public const string SOLLENIX_ASSISTANT_NAME = "Sollenix Assistant";

		public const string SOLLENIX_WOT_NAME = "Web of Trust";

		public const string PARENT_PROCESS_CHAIN_UNKNOWN = "unknown";

		public const string PRODUCT_ID = "00000000-0000-0000-0000-000000000000";

		public const bool IS_BETA_VERSION = false;

		public const string MIN_VERSION = "0.0.0.0";

		public const string NOT_INSTALLED_ID = "NOT_INSTALLED";

		public const string WEBMASTER_ID = "";

		public const string COUPON_ID = "";

		public const string APPNAME = "sollenix_ru";

		public const string STARTUP_KEY = "Sollenix";

		public const string SOLLENIX_NAME = "Sollenix.exe";

		public const string SOLLENIX_EXECUTABLE_SERVICE_NAME = "JalroNor.exe";

		public const string TOOLS_PATH = "Sollenix.Tools.exe";

		/// <summary>
		/// Like ARG_RUN_SERVICE and ARG_STOP_SERVICE further down, this switch text includes its
		/// leading slash.
		/// </summary>
		public const string PARAM_DEBUG = "/debug";

		public const string CONSOLE_MODE = "/console";

		public const int SOLLENIX_FILTERS_GROUP_ID = 1;

		/// <summary>
		/// The filter ids run from 0 to 10 without gaps, and the user filter takes 0.
		/// </summary>
		public const int USER_FILTER_ID = 0;

		public const int RUSSIAN_FILTER_ID = 1;

		public const int ENGLISH_FILTER_ID = 2;

		public const int SPYWARE_FILTER_ID = 3;

		public const int SOCIAL_MEDIA_FILTER_ID = 4;

		public const int EXPERIMENTAL_FILTER_ID = 5;

		public const int GERMAN_FILTER_ID = 6;

		public const int JAPANESE_FILTER_ID = 7;

		public const int NETHERLANDS_FILTER_ID = 8;

		public const int SPAIN_PORTUGAL_FILTER_ID = 9;

		public const int USEFUL_AD_FILTER_ID = 10;

		public const int SB_EXCEPTION_TIMEOUT = 300;

		public const string SB_SOLLENIX_PHISHING = "sollenix-phishing-shavar";

		public const string SB_SOLLENIX_MALWARE = "sollenix-malware-shavar";

		public const int MAXIMUM_REQUEST_URL_IN_BALLOON_LENGTH = 27;

		public const string DEFAULT_FILTER_SET_NAME = "filters";

		public const string DEFAULT_GROUP_SET_NAME = "groups";

		public const string DEFAULT_SSL_EXCLUSIONS_NAME = "ssl_exclusions";

		/// <summary>
		/// Unlike the three set names above it, this name carries a file extension.
		/// </summary>
		public const string DEFAULT_INIT_CONFIG_NAME = "init.bin";

		/// <summary>
		/// There is one string for each LicenseStatus member, in the same order from Active to
		/// BlockedAppId, written in upper case with underscores between words.
		/// </summary>
		public const string LICENSE_ACTIVE = "ACTIVE";

		public const string LICENSE_EXPIRED = "EXPIRED";

		public const string LICENSE_TRIAL = "TRIAL";

		public const string LICENSE_WRONG_KEY = "WRONG_KEY";

		public const string LICENSE_ALREADY_ACTIVATED = "ALREADY_ACTIVATED";

		public const string LICENSE_BLOCKED = "BLOCKED";

		public const string LICENSE_BLOCKED_APP_ID = "BLOCKED_APP_ID";

		/// <summary>
		/// Three of the four LicenseType members have a string here; Standard has none.
		/// </summary>
		public const string LICENSE_TYPE_BETA = "BETA";

		public const string LICENSE_TYPE_BONUS = "BONUS";

		public const string LICENSE_TYPE_PREMIUM = "PREMIUM";

		public const int DELAY_TEMP_RULES_CLEAN = 20000;

		public const int DELAY_FILTERING_RESTART = 300;

		public const int DELAY_PROXY_CACHE_MANAGE = 3600000;

		/// <summary>
		/// The endpoint names are bare words with no slash, while SERVICE_BASE_URI below starts
		/// with one.
		/// </summary>
		public const string ANTIBANNER_SERVICE_ENDPOINT = "Antibanner";

		public const string CONFIGURATION_SERVICE_ENDPOINT = "Configuration";

		public const string UPDATE_SERVICE_ENDPOINT = "Update";

		public const string STATISTIC_SERVICE_ENDPOINT = "Statistic";

		public const string USERSCRIPTS_SERVICE_ENDPOINT = "Userscripts";

		public const string SUPPORT_SERVICE_ENDPOINT = "Support";

		public const string LICENSE_SERVICE_ENDPOINT = "License";

		public const string COMMUNICATION_SERVICE_ENDPOINT = "Communication";

		public const string PROTECTION_SERVICE_ENDPOINT = "Protection";

		public const string SERVICE_BASE_URI = "/Sollenix";

		public const string SERVICE_BASE_ADDRESS = "net.pipe://127.0.0.1/Sollenix";

		public const string DEFAULT_LOCAL_PROXY_SERVER_ADDRESS = "127.0.0.1";

		/// <summary>
		/// 10800 seconds is three hours.
		/// </summary>
		public const int DEFAULT_FILTERS_EXPIRES_SECONDS = 10800;

		public const double AUTO_ENABLE_PERCENT_MIN = 0.3;

		public const double AUTO_ENABLE_PERCENT_MAX = 0.2;

		public const int TRIAL_PERIOD_DAYS = 14;

		public const int LICENSE_EXPIRING_MESSAGE_DAYS = 5;

		public const int CONFIGURATION_SAVE_DELAY = 500;

		public const int POLLING_PERIOD_MILLISECOND = 1000;

		public const int CRUSH_TIMEOUT_MILLISECOND = 10000;

		public const int COMMUNICATION_FAST_POLLING_MILLISECOND = 100;

		public const int PASSWORD_KEY_LENGTH = 128;

		public const int PASSWORD_SALT_LENGTH = 32;

		public const int UPDATE_WHEN_ENABLE_HOURS = 48;

		/// <summary>
		/// The local port default and the upstream proxy port default are different numbers, so the
		/// two defaults never collide.
		/// </summary>
		public const int DEFAULT_PORT = 44891;

		public const int DEFAULT_UPSTREAM_PROXY_PORT = 3218;

		public const int AGENT_TIMEOUT_SECCONDS = 120;

		/// <summary>
		/// This has the same "close" text as SOLLENIX_INSTALLER_CLOSE_COMMAND, but the two are
		/// separate constants, so changing one leaves the other as it is.
		/// </summary>
		public const string EXIT_COMMAND = "close";

		public const string SOLLENIX_WINDOWS_SERVICE_NAME = "Sollenix service";

		public const string ARG_RUN_SERVICE = "/runService";

		public const string ARG_STOP_SERVICE = "/stopService";

		public const int REQUEST_REPEAT_TIMEOUT = 5000;

		public const int SERVICE_RUN_TIMEOUT_SECCONDS = 60;

		public const string SUPPORTED_STYLE_VERSION = "1.0.0.3";

		public const string SUPPORTED_STYLE_GUID = "d17f7947-ab70-4668-81e2-9bce2607a116";

		public const int MAX_DAYS_WITHOUT_RESTART = 3;

		public const string SOLLENIX_AGENT_PIPE_NAME = "SollenixAgent";

		public const string SOLLENIX_INSTALLER_PIPE_NAME = "SollenixInstaller";

		public const string SOLLENIX_INSTALLER_CLOSE_COMMAND = "close";

		/// <summary>
		/// Each label ends with a colon and a space, so text appended to BASE_INIT reads as "Base
		/// init: " followed by that text.
		/// </summary>
		public const string FILTERING_SERVICE = "Prepare to start filtering: ";

		public const string FILTERING_PROXY = "Create filtering proxy: ";

		public const string CREATE_FILTERS = "Create filters: ";

		public const string START_FILTERING = "Start filtering: ";

		public const string PUBLISH_SERVICES = "Services publish: ";

		public const string SET_FILTERING = "Set filtering: ";

		public const string START_MAINTENANCE = "Start maintenance: ";

		public const string BASE_INIT = "Base init: ";

		public const string SELECT_WORKING_TYPE = "Select working type: ";

		/// <summary>
		/// 7300 days is 20 × 365, about twenty years.
		/// </summary>
		public const int DAYS_BEFORE_END_OF_TIME = 7300;
	}
}
