namespace SolleNix.Utils.Adapters.Logging
{
    /// <summary>
    /// Log levels.
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// No log messages are written.
        /// </summary>
        Off,

        /// <summary>
        /// Writes the information about errors.
        /// </summary>
        Error,

        /// <summary>
        /// Writes the information about warnings.
        /// </summary>
        Warning,

        /// <summary>
        /// Writes the common information messages.
        /// </summary>
        Info,

        /// <summary>
        /// Writes the verbose messages.
        /// </summary>
        Verbose,

        /// <summary>
        /// Writes the trace messages.
        /// </summary>
        Trace
    }
}
