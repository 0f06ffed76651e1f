namespace SolleNix.Utils.IO.ZLib
{
    /// <summary>
    /// Numeric values are fixed and ordered, so comparisons and casts against these states stay
    /// valid only if the values are kept.
    /// </summary>
    internal enum BlockState
    {
        // block not completed, need more input or more output
        NeedMore = 0,

        // block flush performed
        BlockDone = 1,

        // Finish started, need only more output at next deflate
        FinishStarted = 2,

        // Finish done, accept no more input or output
        FinishDone = 3
    }
}
