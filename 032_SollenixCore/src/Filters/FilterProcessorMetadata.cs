namespace Sollenix.Core.Filters
{
    using SolleNix.Utils.Interop;

    /// <summary>
    /// Generic meta data class.
    /// </summary>
    public class FilterProcessorMetadata
    {
        /// <summary>
        /// Filter title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Filter description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Homepage url.
        /// </summary>
        public string Homepage { get; set; }

        /// <summary>
        /// Filter version.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Expiration period in seconds.
        /// </summary>
        public ulong ExpiresInSeconds { get; set; }

        /// <summary>
        /// Last modified timestamp in seconds.
        /// </summary>
        public ulong LastModifiedSecondsUtc { get; set; }
    }
}
