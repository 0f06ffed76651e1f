namespace Sollenix.Commons.BrowserExtensionHost
{
    /// <summary>
    /// Certificate status
    /// </summary>
    public enum CertificateStatus
    {
        /// <summary>
        /// Certificate is valid.
        /// </summary>
        valid,

        /// <summary>
        /// Certificate is invalid.
        /// </summary>
        invalid,

        /// <summary>
        /// Browser was bypassed.
        /// </summary>
        bypassed,

        /// <summary>
        /// Certificate not found.
        /// </summary>
        notFound,

        /// <summary>
        /// Not looked up yet (031 ExtensionHostService).
        /// </summary>
        Unknown
    }
}
