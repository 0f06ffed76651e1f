namespace SolleNix.Utils.IO.ZLib
{
    /// <summary>
    /// Tells whether a stream compresses or decompresses.
    /// </summary>
    public enum CompressionMode
    {
        /// <summary>
        /// A flag to indicate what to do. 
        /// </summary> 
        Compress,

        /// <summary>
        /// A flag to indicate what to do. 
        /// </summary> 
        Decompress
    }
}
