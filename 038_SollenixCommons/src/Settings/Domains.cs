using System.Collections.Generic;

namespace Sollenix.Commons.Settings
{
    /// <summary>
    /// Helper class that provides public SolleNix domain names for application.
    /// </summary>
    public static class Domains
    {
        /// <summary>
        /// If the developer config is not this instance type, the cast gives null and the domain
        /// getters below throw.
        /// </summary>
        private static readonly InstanceDeveloperConfigUtils DevConfig = DeveloperConfigUtils.Config as InstanceDeveloperConfigUtils;

        private static string backendDomain = "backend.dralatia.dev";
        private static string authDomain = "auth.ralrovex.org";
        private static string dnsLookupDomain = "dnslookup.dralatia.dev";
        /// <summary>
        /// Domain name for backend requests.
        /// </summary>
        private static string backendFilterDomain = "bf2.ralrovex.org";
        private static string telemetryDomain = "telemetry.dralatia.dev";

        /// <summary>
        /// Keys are the field values above, so changing a field without its key makes GetTrueValue
        /// throw a KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<string, string> FreeUrls = new Dictionary<string, string>
        {
            {backendDomain, "backend.dralatia.dev"},
            {authDomain, "auth2.ralrovex.org"},
            {dnsLookupDomain, "dnslookup2.dralatia.dev"},
            {telemetryDomain, "telemetry2.dralatia.dev"}
        };

        /// <summary>
        /// Gets a domain name for the lookup DNS.
        /// </summary>
        public static string DnsLookupDomain => DevConfig.GetDnsLookupUrl() ?? GetTrueValue(dnsLookupDomain);

        /// <summary>
        /// Gets a domain name for the backend HTTP.
        /// </summary>
        public static string BackendDomain => DevConfig.GetBackendUrl() ?? GetTrueValue(backendDomain);

        /// <summary>
        /// Gets a domain name for the authorization.
        /// </summary>
        public static string AuthDomain => DevConfig.GetAuthUrl() ?? GetTrueValue(authDomain);

        /// <summary>
        /// Gets a domain name for the backend to filter requests.
        /// </summary>
        public static string BackendFilterDomain => backendFilterDomain;

        /// <summary>
        /// Gets a domain name for the telemetry.
        /// </summary>
        public static string TelemetryDomain => DevConfig.GetTelemetryUrl() ?? GetTrueValue(telemetryDomain);

        private static string GetTrueValue(string origin)
        {
            // Simplified-link mode returns the domain as is; otherwise it is mapped through
            // FreeUrls.
            return DeveloperConfigUtils.GetConfigPropertyValue(Constants.DeveloperConfig.UseSimplifiedLink, false)
                ? origin : FreeUrls[origin];
        }
    }
}
