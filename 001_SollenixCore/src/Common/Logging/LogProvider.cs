/*
 * Core logging front end: callers get an ILog from LogProvider, and each message goes either to
 * the ILogProvider set with SetCurrentLogProvider or, when none is set, is formatted here and
 * written to the application Logger. The wrapper looks up the provider on every call, so a
 * provider set after the loggers were created still receives their messages. The extension methods
 * only fix the level and pass message, exception and arguments through to Log.
 */
using System;

namespace Sollenix.Core.Logging
{
    /// <summary>
    /// Declared from least to most severe; the fallback writer below folds Trace and Debug together
    /// and Error and Fatal together.
    /// </summary>
    public enum LogLevel
    {
        Trace,
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }

    /// <summary>Writes one message; returns whether the level is enabled.</summary>
    public delegate bool Logger(LogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters);

    /// <summary>Where the core's log messages go (the application may set its own).</summary>
    public interface ILogProvider
    {
        Logger GetLogger(string name);

        IDisposable OpenNestedContext(string message);

        IDisposable OpenMappedContext(string key, string value);
    }

    public interface ILog
    {
        bool Log(LogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters);
    }

    public static class LogExtensions
    {
        public static void Info(this ILog log, string message)
        {
            log.Log(LogLevel.Info, () => message);
        }

        public static void InfoFormat(this ILog log, string message, params object[] args)
        {
            log.Log(LogLevel.Info, () => message, null, args);
        }

        public static void DebugFormat(this ILog log, string message, params object[] args)
        {
            log.Log(LogLevel.Debug, () => message, null, args);
        }

        public static void WarnFormat(this ILog log, string message, params object[] args)
        {
            log.Log(LogLevel.Warn, () => message, null, args);
        }

        public static void WarnException(this ILog log, string message, Exception exception, params object[] args)
        {
            log.Log(LogLevel.Warn, () => message, exception, args);
        }
    }

    public static class LogProvider
    {
        private static ILogProvider currentLogProvider;

        public static void SetCurrentLogProvider(ILogProvider logProvider)
        {
            currentLogProvider = logProvider;
        }

        public static ILog For<T>()
        {
            // The type's full name becomes the logger name, e.g. LogProvider.For<LogProvider>()
            // gives "Sollenix.Core.Logging.LogProvider".
            return GetLogger(typeof(T).FullName);
        }

        public static ILog GetLogger(string name)
        {
            // A new wrapper on each call; it holds only the name and binds to no provider until a
            // message is written.
            return new LoggerExecutionWrapper(name);
        }

        /// <summary>
        /// Writes through the current provider, or to the application <c>Logger</c> when none is set.
        /// </summary>
        private class LoggerExecutionWrapper : ILog
        {
            private readonly string name;

            public LoggerExecutionWrapper(string name)
            {
                this.name = name;
            }

            public bool Log(LogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters)
            {
                var provider = currentLogProvider;
                if (provider != null)
                {
                    // The provider's logger is fetched by name on every message, and its return
                    // value is passed back unchanged.
                    return provider.GetLogger(name)(logLevel, messageFunc, exception, formatParameters);
                }

                // A null message is a probe for whether the level is enabled; without a provider
                // every level counts as enabled.
                if (messageFunc == null)
                {
                    return true;
                }

                // string.Format runs only when arguments are given, so a message such as "{x}"
                // with no arguments is written as is, while "took {0} ms" with 12 becomes "took 12
                // ms".
                var message = formatParameters == null || formatParameters.Length == 0
                    ? messageFunc()
                    : string.Format(messageFunc(), formatParameters);
                if (exception != null)
                {
                    message += " " + exception;
                }

                // Trace and Debug fall to the default branch and are written as Verbose.
                switch (logLevel)
                {
                    case LogLevel.Error:
                    case LogLevel.Fatal:
                        SolleNix.Utils.Base.Logging.Logger.Error("{0}", message);
                        break;
                    case LogLevel.Warn:
                        SolleNix.Utils.Base.Logging.Logger.Warn("{0}", message);
                        break;
                    case LogLevel.Info:
                        SolleNix.Utils.Base.Logging.Logger.Info("{0}", message);
                        break;
                    default:
                        SolleNix.Utils.Base.Logging.Logger.Verbose("{0}", message);
                        break;
                }

                return true;
            }
        }
    }
}
