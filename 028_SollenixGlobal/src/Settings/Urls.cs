/*
 * Supplies the service URLs. Each starts from a WebDefaults value stored at type initialization
 * and is passed through AppSettingsEx.GetValue on each read. Unlike Domains, nothing here can
 * replace the stored defaults.
 */
namespace Sollenix.Global.Settings
{
    using Extensions;

    public abstract class Urls
    {
        private static string backendUrl = WebDefaults.GetDefaultBackendUrl();
        private static string authUrl = WebDefaults.GetDefaultAuthUrl();
        private static string accountUrl = WebDefaults.GetDefaultAccountUrl();
        private static string backendFilterUrl = WebDefaults.GetDefaultBackendFilterUrl();
        private static string reportsUrl = WebDefaults.GetDefaultReportsUrl();

        /// <summary>
        /// Nothing is cached, so a change in what AppSettingsEx.GetValue returns is seen on the
        /// next read.
        /// </summary>
        public static string BackendUrl => AppSettingsEx.GetValue(backendUrl);

        public static string AuthUrl => AppSettingsEx.GetValue(authUrl);

        public static string AccountUrl => AppSettingsEx.GetValue(accountUrl);

        public static string BackendFilterUrl => AppSettingsEx.GetValue(backendFilterUrl);

        public static string ReportsUrl => AppSettingsEx.GetValue(reportsUrl);
    }
}
