namespace Sollenix.BrowserExtensionHost.Host
{
    /// <summary>
    /// Local class containing browser policy manifest identity
    /// </summary>
    internal class BrowserManifestIdentity
    {
        /// <summary>
        /// Path where hostname used in manifests is registered
        /// </summary>
        public string RegHostNameLocation { get; set; }

        /// <summary>
        /// Path to manifest
        /// </summary>
        public string ManifestPath { get; set; }

        /// <summary>
        /// Array containing property names from manifest in storage which should be ignored when compared with local one.
        /// </summary>
        public string[] IgnoredPropertyNames { get; set; }
    }
}
