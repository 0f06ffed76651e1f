using System;
using System.Runtime.InteropServices;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Interop;

// ReSharper disable InconsistentNaming

namespace Sollenix.Core.Common.Logging
{
    /// <summary>
    /// The logger API every native core library exports: its level and the callback that receives
    /// its messages.
    /// </summary>
    public static class AGLoggerApi
    {
        public enum logger_log_level_t
        {
            OFF = 0,
            LOGGER_LL_ERROR = 1,
            LOGGER_LL_WARN = 2,
            LOGGER_LL_INFO = 3,
            LOGGER_LL_DEBUG = 4,
            LOGGER_LL_TRACE = 5,
            ALL = 6
        }

        /// <summary>The same levels under the names the service uses.</summary>
        public enum LogLevel
        {
            Off = logger_log_level_t.OFF,
            Error = logger_log_level_t.LOGGER_LL_ERROR,
            Warn = logger_log_level_t.LOGGER_LL_WARN,
            Info = logger_log_level_t.LOGGER_LL_INFO,
            Debug = logger_log_level_t.LOGGER_LL_DEBUG,
            Verbose = logger_log_level_t.LOGGER_LL_TRACE
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void logger_callback_t(IntPtr attachment, logger_log_level_t level, IntPtr message, UIntPtr length);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void logger_set_log_level_t(logger_log_level_t level);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void logger_set_callback_t(logger_callback_t callback, IntPtr attachment);

        public const string SetLogLevelFunctionName = "logger_set_log_level";
        public const string SetCallbackFunctionName = "logger_set_callback";
    }

    /// <summary>
    /// Passes the messages of a native core library to the managed <see cref="Logger"/>.
    /// </summary>
    public static class CoreLoggerAdapter
    {
        private static readonly object SyncRoot = new object();
        private static AGLoggerApi.logger_log_level_t level = AGLoggerApi.logger_log_level_t.LOGGER_LL_INFO;

        // Kept alive as long as the native side may call it.
        private static readonly AGLoggerApi.logger_callback_t Callback = OnLogMessage;

        public static void Init(AGLoggerApi.logger_log_level_t logLevel)
        {
            lock (SyncRoot)
            {
                level = logLevel;
            }
        }

        public static void Init(AGLoggerApi.LogLevel logLevel)
        {
            Init((AGLoggerApi.logger_log_level_t)logLevel);
        }

        /// <summary>Sets the level and the callback in the library <paramref name="dllName"/>.</summary>
        public static void SetLogger(string dllName)
        {
            lock (SyncRoot)
            {
                // The library stays loaded: the process keeps using it after this call.
                var functions = new DynamicDllFunctions(dllName);
                functions.GetDelegate<AGLoggerApi.logger_set_log_level_t>(AGLoggerApi.SetLogLevelFunctionName)(level);
                functions.GetDelegate<AGLoggerApi.logger_set_callback_t>(AGLoggerApi.SetCallbackFunctionName)(Callback, IntPtr.Zero);
            }
        }

        private static void OnLogMessage(IntPtr attachment, AGLoggerApi.logger_log_level_t messageLevel, IntPtr message, UIntPtr length)
        {
            var text = MarshalUtils.FfstrToString(new MarshalUtils.ffstr { pStr = message, len = length });
            switch (messageLevel)
            {
                case AGLoggerApi.logger_log_level_t.LOGGER_LL_ERROR:
                    Logger.Error("{0}", text);
                    break;
                case AGLoggerApi.logger_log_level_t.LOGGER_LL_WARN:
                    Logger.Warn("{0}", text);
                    break;
                case AGLoggerApi.logger_log_level_t.LOGGER_LL_INFO:
                    Logger.Info("{0}", text);
                    break;
                default:
                    Logger.Verbose("{0}", text);
                    break;
            }
        }
    }
}
