namespace SolleNix.Utils.Base.Threading
{
    /// <summary>
    /// Fast thread pool worker state.
    /// </summary>
    internal enum FastThreadPoolWorkerState
    {
        /// <summary>
        /// Worker is idle.
        /// </summary>
        Idle,

        /// <summary>
        /// Worker is working.
        /// </summary>
        Working,

        /// <summary>
        /// Worker is stopping.
        /// </summary>
        Stopping
    }
}
