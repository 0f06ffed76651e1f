namespace Sollenix.Global.Extensions
{
    using Sollenix.Commons;

    /// <summary>
    /// Default backend domains and URLs that <see cref="Settings.Domains"/> and <see cref="Settings.Urls"/> start from.
    /// Written from those callers: the first commit does not hold the backend defaults, and the backend is a server
    /// that is not rebuilt, so each default is the app setting of its own name ("BackendDomain", "ReportsUrl" ...)
    /// and otherwise this machine; a URL without its setting is https:// and its domain, as 038's Urls builds them.
    /// </summary>
    public static class WebDefaults
    {
        private const string LocalDomain = "localhost";
        private const string Prefix = "https://";

        public static string GetDefaultBackendDomain() => GetDomain("BackendDomain");

        public static string GetDefaultAuthDomain() => GetDomain("AuthDomain");

        public static string GetDefaultAccountDomain() => GetDomain("AccountDomain");

        public static string GetDefaultBackendFilterDomain() => GetDomain("BackendFilterDomain");

        public static string GetDefaultReportsDomain() => GetDomain("ReportsDomain");

        public static string GetDefaultBackendUrl() => GetUrl("BackendUrl", GetDefaultBackendDomain());

        public static string GetDefaultAuthUrl() => GetUrl("AuthUrl", GetDefaultAuthDomain());

        public static string GetDefaultAccountUrl() => GetUrl("AccountUrl", GetDefaultAccountDomain());

        public static string GetDefaultBackendFilterUrl() => GetUrl("BackendFilterUrl", GetDefaultBackendFilterDomain());

        public static string GetDefaultReportsUrl() => GetUrl("ReportsUrl", GetDefaultReportsDomain());

        private static string GetDomain(string key) => ConfigurationUtils.ReadValue(key) ?? LocalDomain;

        private static string GetUrl(string key, string domain) => ConfigurationUtils.ReadValue(key) ?? Prefix + domain;
    }
}
