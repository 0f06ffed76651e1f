/*
 * Supplies the host names the program talks to. Each is seeded from WebDefaults when the type
 * initializes and passed through AppSettingsEx.GetValue on every read. Only the backend domain can
 * be replaced afterwards, through SetBackendDomain.
 */
namespace Sollenix.Global.Settings
{
    using System;

    using Extensions;

    public abstract class Domains
    {
        private static string backendDomain = WebDefaults.GetDefaultBackendDomain();
        private static string authDomain = WebDefaults.GetDefaultAuthDomain();
        private static string accountDomain = WebDefaults.GetDefaultAccountDomain();
        private static string backendFilterDomain = WebDefaults.GetDefaultBackendFilterDomain();
        private static string reportsDomain = WebDefaults.GetDefaultReportsDomain();

        /// <summary>
        /// Computed once, at type initialization, as a 32-hex-digit GUID in N format, a dot, and
        /// BackendDomain. It can use BackendDomain because backendDomain is declared, and so
        /// initialized, above it. A later SetBackendDomain call does not change this value.
        /// </summary>
        public static string DnsLookupDomain { get; } = $"{Guid.NewGuid().ToString("N")}.{BackendDomain}";

        public static string BackendDomain => AppSettingsEx.GetValue(backendDomain);

        public static string AuthDomain => AppSettingsEx.GetValue(authDomain);

        public static string AccountDomain => AppSettingsEx.GetValue(accountDomain);

        public static void SetBackendDomain(string backendDomain)
        {
            // Only null is rejected; an empty or malformed value is stored as is.
            Domains.backendDomain = backendDomain ?? throw new ArgumentNullException(nameof(backendDomain), "Backend Domain can't be null!.");
        }

        public static string BackendFilterDomain => AppSettingsEx.GetValue(backendFilterDomain);

        public static string ReportsDomain => AppSettingsEx.GetValue(reportsDomain);
    }
}
