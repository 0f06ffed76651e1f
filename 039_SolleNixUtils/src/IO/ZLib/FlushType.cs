namespace SolleNix.Utils.IO.ZLib
{
    /// <summary>
    /// Describes how pending data is flushed.
    /// </summary>
    public enum FlushType
    {
        /// <summary>
        /// Values run from None to Finish in increasing strength; keep the order if values are
        /// compared or cast.
        /// </summary>
        None,
        Partial,
        Sync,
        Full,
        Finish
    }
}
