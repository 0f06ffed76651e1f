namespace SolleNix.Utils.IO.ZLib
{
    /// <summary>
    /// The compression level to be used when using a DeflateStream or GZipStream with CompressionMode.Compress. 
    /// </summary>
    public enum CompressionLevel
    {
        /// <summary>
        /// None means that the data will be stored uncompressed.
        /// </summary>
        None = Level0 /* 0 */,

        /// <summary>
        /// Same as None.
        /// </summary>
        Level0 = 0,

        /// <summary>
        /// The fastest compression speed. This is also the least compression.
        /// </summary>
        BestSpeed = Level1 /* 1 */,

        /// <summary>
        /// Same as BestSpeed.
        /// </summary>
        Level1 = 1,

        /// <summary>
        /// A little slower, but better, than level 1.
        /// </summary>
        Level2 = 2,

        /// <summary>
        /// A little slower, but better, than level 2.
        /// </summary>
        Level3 = 3,

        /// <summary>
        /// A little slower, but better, than level 3.
        /// </summary>
        Level4 = 4,

        /// <summary>
        /// A little slower than level 4, but with better compression.
        /// </summary>
        Level5 = 5,

        /// <summary>
        /// The default compression level, with a good balance of speed and compression efficiency.
        /// </summary>
        Default = Level6 /* 6 */,

        /// <summary>
        /// Same as Default.
        /// </summary>
        Level6 = 6,

        /// <summary>
        /// Pretty good compression!
        /// </summary>
        Level7 = 7,

        /// <summary>
        /// Better compression than Level7!
        /// </summary>
        Level8 = 8,

        /// <summary>
        /// The "best" compression, where best means greatest compression and potentially slowest speed.
        /// </summary>
        BestCompression = Level9 /* 9 */,

        /// <summary>
        /// same as BestCompression.
        /// </summary>
        Level9 = 9
    }
}
