namespace Sollenix.Commons
{
    using System;
    using System.Collections.Generic;

    using SolleNix.CrashReporter;
    using SolleNix.Utils.Base.Localization;
    using SolleNix.Utils.Dev;
    using SolleNix.Utils.Json;
    using SolleNix.Utils.Threading;

    /// <summary>
    /// Typed accessors over the developer config. Integer getters return NOT_CONFIGURED_INT_VALUE
    /// when a key is absent, and string getters return null or empty.
    /// </summary>
    public class InstanceDeveloperConfigUtils : BaseDeveloperConfigUtils
    {
        /// <summary>
        /// Marks an integer setting with no configured value. Callers must treat it as "use the
        /// built-in default", and the crash delays treat any value of zero or less as disabled.
        /// </summary>
        public const int NOT_CONFIGURED_INT_VALUE = -1;

        /// <summary>
        /// Stays null when the parameterless constructor is used, so the crash actions need the
        /// other constructor.
        /// </summary>
        private readonly ICrashReportService crashReportService;

        private static BaseDeveloperConfigUtils instanceDeveloperConfigUtils;

        private const string SERVICE_TEST_CRASH_DELAY_SEC = "service_test_crash_delay_sec";
        private const string CLIENT_TEST_CRASH_DELAY_SEC = "client_test_crash_delay_sec";
        private const string NATIVE_TEST_CRASH_DELAY_SEC = "native_test_crash_delay_sec";

        private const string JOB_SETTINGS = "job_settings";

        private const string SCITER_FOLDER_PATH = "sciter_folder_path";

        private const string FILTERS_METADATA_URL = "filters_metadata_url";

        private const string DNS_FILTERS_METADATA_URL = "dns_filters_metadata_url";

        private const string FILTERS_LOCALIZATION_URL = "filters_localization_url";

        private const string DNS_FILTERS_LOCALIZATION_URL = "dns_filters_localization_url";

        private const string FILTER_UPDATE_CONCURRENCY = "filter_update_concurrency";

        private const string FILTER_UPDATE_DISPATCH_DELAY_MS = "filter_update_dispatch_delay_ms";

        private const string BACKEND_URL = "backend_url";

        private const string AUTH_URL = "auth_url";

        private const string DNS_LOOKUP_URL = "dns_lookup_url";

        private const string TELEMETRY_URL = "telemetry_url";

        private const string EXCLUDED_PATHS = "excluded_paths";

        private const string SERVICE_WORK_TIME_DAY = "service_work_time_day";

        private const string RATE_US_DIALOG_TIME_MIN = "rate_us_dialog_time_min";

        public InstanceDeveloperConfigUtils(ICrashReportService crashReportService)
        {
            this.crashReportService = crashReportService;
        }

        public InstanceDeveloperConfigUtils()
        {
        }

        /// <summary>
        /// Gets job settings (for development)
        /// </summary>
        /// <returns>Job settings</returns>
        public DevJobSettings GetDevJobSettings()
        {
            // The section comes back as a loose dictionary and is round-tripped through JSON to
            // bind it to DevJobSettings by its JsonProperty names. Keys that don't match any
            // property are ignored, and their fields stay null.
            var devJobSettingsJObject = GetConfigPropertyValue<Dictionary<string, object>>(JOB_SETTINGS);
            if (devJobSettingsJObject == null)
            {
                return null;
            }

            return devJobSettingsJObject
                .Serialize()
                .Deserialize<DevJobSettings>();
        }

        /// <summary>
        /// Gets path to Sciter (for development)
        /// </summary>
        /// <returns>Path to Sciter</returns>
        public string GetSciterFolder()
        {
            // An empty string, not null, means no Sciter folder was configured.
            return GetConfigPropertyValue<string>(SCITER_FOLDER_PATH, string.Empty);
        }

        /// <summary>
        /// Get license settings (Only these settings can be configured without build configuration)
        /// </summary>
        /// <returns>License settings</returns>
        public DevLicenseSettings GetDevLicenseSettings()
        {
            return null;
        }

        /// <summary>
        /// Gets backend url (for development)
        /// </summary>
        /// <returns>Backend url</returns>
        public string GetBackendUrl()
        {
            // Convert.ToString turns a missing value into an empty string. Callers of these URL
            // getters therefore test for empty rather than null.
            return Convert.ToString(GetConfigPropertyValue<string>(BACKEND_URL));
        }

        /// <summary>
        /// Gets auth url (for development)
        /// </summary>
        /// <returns>Auth url</returns>
        public string GetAuthUrl()
        {
            return Convert.ToString(GetConfigPropertyValue<string>(AUTH_URL));
        }

        /// <summary>
        /// Gets dns lookup url (for development)
        /// </summary>
        /// <returns>Dns lookup url</returns>
        public string GetDnsLookupUrl()
        {
            return Convert.ToString(GetConfigPropertyValue<string>(DNS_LOOKUP_URL));
        }

        /// <summary>
        /// Gets telemetry url (for development)
        /// </summary>
        /// <returns>Telemetry url</returns>
        public string GetTelemetryUrl()
        {
            return Convert.ToString(GetConfigPropertyValue<string>(TELEMETRY_URL));
        }

        /// <summary>
        /// Gets test service crash delay interval (for development)
        /// </summary>
        /// <returns>Test service crash delay interval</returns>
        private int GetDevServiceTestCrashDelaySec()
        {
            // The value is read as an object so that a JSON number or a numeric string can both
            // pass through Convert.ToInt32. A value that isn't numeric throws here.
            return Convert.ToInt32(GetConfigPropertyValue<object>(SERVICE_TEST_CRASH_DELAY_SEC, NOT_CONFIGURED_INT_VALUE));
        }

        /// <summary>
        /// Gets test client crash delay interval (for development)
        /// </summary>
        /// <returns>Test client crash delay interval</returns>
        private int GetDevClientTestCrashDelaySec()
        {
            return Convert.ToInt32(GetConfigPropertyValue<object>(CLIENT_TEST_CRASH_DELAY_SEC, NOT_CONFIGURED_INT_VALUE));
        }

        /// <summary>
        /// Gets test native crash delay interval (for development)
        /// </summary>
        /// <returns>Test native crash delay interval</returns>
        private int GetDevNativeTestCrashDelaySec()
        {
            return Convert.ToInt32(GetConfigPropertyValue<object>(NATIVE_TEST_CRASH_DELAY_SEC, NOT_CONFIGURED_INT_VALUE));
        }

        /// <summary>
        /// Performs an action with a delay (if it exists).
        /// </summary>
        /// <param name="getInterval">Func, that returns delay in seconds</param>
        /// <param name="action">Action to perform</param>
        private void DelayAction(Func<int> getInterval, Action action)
        {
            // The delay is read at call time, so the config is consulted once per scheduling call.
            var delay = getInterval();
            // Zero, negative and the -1 "not configured" value all skip the action entirely.
            // Nothing gets scheduled.
            if (delay <= 0)
            {
                return;
            }
            
            // The action runs later on the threading helper rather than on the caller's thread. An
            // exception it throws does not surface to the caller.
            ThreadingUtils.Delay(action, TimeSpan.FromSeconds(delay));
        }

        public void AbortWithExceptionAction()
        {
            // This goes through crashReportService, so it needs the constructor that takes the
            // service.
            this.crashReportService.AbortWithException(new Exception(Strings.DevelopmentExceptionMessage));
        }

        /// <summary>
        /// Crash the service after the configured delay to test the crash service.
        /// This function can be used in the service only.
        /// </summary>
        public void CallDevServiceCrashIfNeeded()
        {
            DelayAction(GetDevServiceTestCrashDelaySec, AbortWithExceptionAction);
        }

        /// <summary>
        /// Crash the client after the configured delay to test the crash service.
        /// This function can be used in the client only.
        /// </summary>
        public void CallDevClientCrashIfNeeded()
        {
            DelayAction(GetDevClientTestCrashDelaySec, AbortWithExceptionAction);
        }

        /// <summary>
        /// Crash a native application after some time
        /// </summary>
        /// <param name="crashAction">Crash action</param>
        /// <param name="delay">Crash delay</param>
        public void CallDevNativeCrashIfNeeded(Action crashAction, TimeSpan delay = default(TimeSpan))
        {
            // With no explicit delay, the config value is used. An explicit delay is truncated to
            // whole seconds, so 1.9 s becomes 1 s, and anything under 1 s becomes 0 and disables
            // the crash.
            var getDelayFunc = delay == default(TimeSpan) ? (Func<int>)GetDevNativeTestCrashDelaySec : () => (int)delay.TotalSeconds;
            DelayAction(getDelayFunc, crashAction);
        }

        /// <summary>
        /// Gets filter meta-data url for update (for development)
        /// </summary>
        /// <returns>Filter meta-data url</returns>
        public string GetFiltersMetadataUrl()
        {
            // Unlike the DNS variant, this getter may return null when the key is missing.
            return GetConfigPropertyValue<string>(FILTERS_METADATA_URL);
        }

        /// <summary>
        /// Gets dns filter meta-data url for update (for development)
        /// </summary>
        /// <returns>Filter meta-data url</returns>
        public string GetDnsFiltersMetadataUrl()
        {
            return Convert.ToString(GetConfigPropertyValue<string>(DNS_FILTERS_METADATA_URL));
        }

        /// <summary>
        /// Gets filter localization url for update (for development)
        /// </summary>
        /// <returns>Filters localization data url</returns>
        public string GetFiltersLocalizationUrl()
        {
            return GetConfigPropertyValue<string>(FILTERS_LOCALIZATION_URL);
        }

        /// <summary>
        /// Gets dns filter localization url for update (for development)
        /// </summary>
        /// <returns>Filters localization data url</returns>
        public string GetDnsFiltersLocalizationUrl()
        {
            return Convert.ToString(GetConfigPropertyValue<string>(DNS_FILTERS_LOCALIZATION_URL));
        }

        /// <summary>
        /// Gets filter update concurrency value (for development)
        /// </summary>
        /// <returns>Filter update concurrency value</returns>
        public int GetFilterUpdateConcurrency()
        {
            // Returns -1 when the key is unset, and callers must not use that as a concurrency
            // level.
            return Convert.ToInt32(GetConfigPropertyValue<object>(FILTER_UPDATE_CONCURRENCY, NOT_CONFIGURED_INT_VALUE));
        }

        /// <summary>
        /// Gets filter update dispatch delay in ms (for development)
        /// </summary>
        /// <returns>Filter update dispatch delay in ms</returns>
        public int GetFilterUpdateDispatchDelayMs()
        {
            return Convert.ToInt32(GetConfigPropertyValue<object>(FILTER_UPDATE_DISPATCH_DELAY_MS, NOT_CONFIGURED_INT_VALUE));
        }

        /// <summary>
        /// Gets list of paths to exclude (comma separated)
        /// </summary>
        /// <returns>List of paths to exclude (comma separated)</returns>
        public string GetExcludedPaths()
        {
            // The result is a single comma-separated string. Splitting it is left to the caller,
            // and an empty string means there are no exclusions.
            return GetConfigPropertyValue<string>(EXCLUDED_PATHS, string.Empty);
        }

        /// <summary>
        /// Gets UseSettingsFlow configuration value
        /// </summary>
        /// <returns>False by default, setting from dev config overrides this</returns>
        public bool GetUseProtoSettingsFlow()
        {
            // The key is written inline rather than as a constant. If it is absent, the value
            // falls back to false.
            return GetConfigPropertyValue("use_proto_settings_flow", false);
        }

        /// <summary>
        /// The UseSettingsFlow value as a property (the service locator reads it so).
        /// </summary>
        public bool UseProtoSettingsFlow => GetUseProtoSettingsFlow();

        /// <summary>
        /// Minutes, taken from rate_us_dialog_time_min. Returns -1 when the key is not configured.
        /// </summary>
        public int GetRateUsDialogTime()
        {
            return Convert.ToInt32(GetConfigPropertyValue<object>(RATE_US_DIALOG_TIME_MIN, NOT_CONFIGURED_INT_VALUE));
        }

        /// <summary>
        /// Days, taken from service_work_time_day. Returns -1 when the key is not configured.
        /// </summary>
        public int GetServiceWorkTimeDay()
        {
            return Convert.ToInt32(GetConfigPropertyValue<object>(SERVICE_WORK_TIME_DAY, NOT_CONFIGURED_INT_VALUE));
        }
    }
}
