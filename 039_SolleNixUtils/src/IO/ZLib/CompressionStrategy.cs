namespace SolleNix.Utils.IO.ZLib
{
    /// <summary>
    /// Describes how compression should be performed.
    /// </summary>
    public enum CompressionStrategy
    {
        /// <summary>
        /// The default strategy. The rest are for advanced scenarios.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Use when the output should be highy compressible. This strategy has better entropy encoding but diminished string matchign capabilities.
        /// </summary>
        Filtered = 1,

        /// <summary>
        /// Similar to Filtered, but imposes more entropy encoding and less string matching.
        /// </summary>
        HuffmanOnly = 2
    }
}
