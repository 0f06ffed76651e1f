/*
 * Maps the older TraceLevel-based API onto the base logger. Levels convert by casting their
 * numbers, with the base Trace level folded into Verbose. The older listener interface is wrapped
 * in an adapter that converts levels the same way.
 */
namespace SolleNix.Utils.Logging
{
    using System;
    using System.Diagnostics;
    using BaseLogger = SolleNix.Utils.Base.Logging.Logger;
    using BaseLogLevel = SolleNix.Utils.Base.Logging.LogLevel;

    /// <summary>
    /// The logger as the older callers name it (with TraceLevel and this namespace's
    /// ITraceListener); it writes through SolleNix.Utils.Base.Logging.Logger, so both share one
    /// listener and level.
    /// </summary>
    public static class Logger
    {
        public static TraceLevel Level
        {
            // The base Trace level has no TraceLevel counterpart and reads as Verbose. Every other
            // level is cast by its number, so the two enums must agree numerically for this to
            // hold.
            get => BaseLogger.Level == BaseLogLevel.Trace ? TraceLevel.Verbose : (TraceLevel)(int)BaseLogger.Level;
            set => BaseLogger.Level = (BaseLogLevel)(int)value;
        }

        public static void SetCustomListener(ITraceListener listener)
        {
            // The adapter lets the base logger write to and flush an older listener and read or
            // set its level.
            BaseLogger.SetCustomListener(new ListenerAdapter(listener));
        }

        public static void SetCustomListener(SolleNix.Utils.Base.Logging.TraceListeners.ITraceListener listener)
        {
            BaseLogger.SetCustomListener(listener);
        }

        public static void Trace(string message, params object[] args) => BaseLogger.Trace(message, args);

        /// <summary>
        /// Debug has no level of its own and logs at the base Verbose level, the same as Verbose
        /// below.
        /// </summary>
        public static void Debug(string message, params object[] args) => BaseLogger.Verbose(message, args);

        public static void Verbose(string message, params object[] args) => BaseLogger.Verbose(message, args);

        public static void Info(string message, params object[] args) => BaseLogger.Info(message, args);

        public static void Warn(string message, params object[] args) => BaseLogger.Warn(message, args);

        public static void QuietWarn(Exception ex, string message, params object[] args) => BaseLogger.QuietWarn(ex, message, args);

        public static void Error(string message, params object[] args) => BaseLogger.Error(message, args);

        public static void Fatal(string message, params object[] args) => BaseLogger.Fatal(message, args);

        public static void Flush() => BaseLogger.Flush();

        private sealed class ListenerAdapter : SolleNix.Utils.Base.Logging.TraceListeners.ITraceListener
        {
            private readonly ITraceListener listener;

            public ListenerAdapter(ITraceListener listener)
            {
                this.listener = listener;
            }

            public void WriteLine(string message) => listener.WriteLine(message);

            public void Flush() => listener.Flush();

            public BaseLogLevel Level
            {
                get => (BaseLogLevel)(int)listener.Level;
                // The same folding as the Level getter: a Trace level set by the base logger is
                // stored on the older listener as Verbose.
                set => listener.Level = value == BaseLogLevel.Trace ? TraceLevel.Verbose : (TraceLevel)(int)value;
            }
        }
    }
}
