namespace SolleNix.Utils.Threading
{
    /// <summary>
    /// Describes worker state
    /// </summary>
    internal enum FastThreadPoolWorkerState
    {
        /// <summary>
        /// Unspecified state
        /// </summary>
        Idle = 0,
        
        /// <summary>
        /// Execution of context callback operation
        /// </summary>
        Working,
        
        /// <summary>
        /// Stopping the worker thread
        /// </summary>
        Stopping,
    }
}
