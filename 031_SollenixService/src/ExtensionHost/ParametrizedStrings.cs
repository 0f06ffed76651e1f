namespace Sollenix.Service.ExtensionHost
{
    /// <summary>
    /// The strings ExtensionHostService formats or matches with; no file of the first commit defines them,
    /// so each is written from its use there.
    /// </summary>
    internal static class ParametrizedStrings
    {
        /// <summary>
        /// Picks the organisation out of a certificate issuer name into group 1, as
        /// LogRecordConstructor's CERTIFICATE_ISSUER_REGEX_PATTERN does.
        /// </summary>
        public const string CaIssuer = "O=(.*),";

        /// <summary>
        /// Cache key of an original CA certificate: domain, port and browser executable.
        /// </summary>
        public const string OriginalCaCertificateCacheKey = "{0}:{1}:{2}";

        /// <summary>
        /// Joins a listed domain to a host that is one of its subdomains.
        /// </summary>
        public const string OriginalDomain = ".";

        /// <summary>
        /// Process name used when the process of a pid can't be read; no value is known, so none is given.
        /// </summary>
        public const string DefaultProcessName = null;
    }
}
