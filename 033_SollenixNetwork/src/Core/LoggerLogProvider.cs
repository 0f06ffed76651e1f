/*
 * Adapts the ILogProvider contract onto the static CommonLogger methods. GetLogger returns a
 * delegate that remembers the logger name and hands each call to WriteMessage. WriteMessage
 * formats the text, picks a CommonLogger method by level and prefixes the name. Nested and mapped
 * contexts are not tracked: both hand back one shared no-op disposable.
 */
namespace Sollenix.Network.Core
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using Sollenix.Core.Logging;

    using CommonLogger = Sollenix.Commons.Utils.Logger;

    /// <summary>
    /// Logger Log Provider
    /// </summary>
    public class LoggerLogProvider : ILogProvider
    {
        /// <summary>
        /// Logger Level to Action mapper
        /// </summary>
        private static readonly Dictionary<LogLevel, Action<string, object[]>> LOGGER_ACTIONS = new Dictionary<LogLevel, Action<string, object[]>>
        {
            { LogLevel.Trace, CommonLogger.Verbose },
            { LogLevel.Debug, CommonLogger.Verbose },
            { LogLevel.Info, CommonLogger.Info },
            { LogLevel.Warn, CommonLogger.Warn },
            { LogLevel.Error, CommonLogger.Error },
            { LogLevel.Fatal, CommonLogger.Fatal }
        };

        /// <summary>
        /// Get Logger by Name
        /// </summary>
        /// <param name="name">Specified name</param>
        /// <returns>Logger</returns>
        public Logger GetLogger(string name)
        {
            // The returned delegate reports true on every path, so callers always see the logger
            // as enabled.
            return (logLevel, messageFunc, exception, formatParameters) =>
                {
                    // A call without a message function writes nothing and still returns true.
                    if (messageFunc == null)
                    {
                        return true;
                    }

                    WriteMessage(logLevel, name, messageFunc, formatParameters, exception);
                    return true;
                };
        }

        /// <summary>
        /// Write Log Message
        /// </summary>
        /// <param name="logLevel">Log Level</param>
        /// <param name="name">Logger name</param>
        /// <param name="messageFunc">Message retrieval function</param>
        /// <param name="formatParameters">Format Parameters</param>
        /// <param name="exception">Exception</param>
        private static void WriteMessage(LogLevel logLevel, string name, Func<string> messageFunc, object[] formatParameters, Exception exception)
        {
            // Starts empty so the catch block has something to print if formatting fails before
            // message is assigned.
            var message = string.Empty;
            try
            {
                // The invariant culture keeps numbers and dates in the same form on any machine;
                // for example "x={0}" with parameters [5] gives "x=5".
                message = string.Format(CultureInfo.InvariantCulture, messageFunc(), formatParameters);
                Action<string, object[]> logAction;

                LOGGER_ACTIONS.TryGetValue(logLevel, out logAction);

                // Levels missing from the map fall back to Info instead of leaving the action
                // null.
                logAction = logAction ?? CommonLogger.Info;

                if (exception != null)
                {
                    // The exception follows on its own line after the name-prefixed message, as in
                    // "Net | x=5" then the exception text.
                    logAction("{0} | {1}{2}{3}", new object[] { name, message, Environment.NewLine, exception });
                }
                else
                {
                    logAction("{0} | {1}", new object[] { name, message });
                }
            }
            catch (Exception ex)
            {
                // Any exception from the message function, string.Format or the logger is caught
                // and written to the console, so logging never throws to the caller.
                Console.WriteLine("An error occured while writing the message {0}{1}: {2}", message, Environment.NewLine, ex);
            }
        }

        /// <summary>
        /// Open Nested Context
        /// </summary>
        /// <param name="message">Message</param>
        /// <returns>Nested Context</returns>
        public IDisposable OpenNestedContext(string message)
        {
            // Both context methods return the same shared instance, whose Dispose does nothing.
            return NullDisposable.INSTANCE;
        }

        /// <summary>
        /// Open Mapped Context
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="value">Value</param>
        /// <returns>Mapped Context</returns>
        public IDisposable OpenMappedContext(string key, string value)
        {
            return NullDisposable.INSTANCE;
        }

        /// <summary>
        /// Null Disposable
        /// </summary>
        private class NullDisposable : IDisposable
        {
            /// <summary>
            /// Instance
            /// </summary>
            internal static readonly IDisposable INSTANCE = new NullDisposable();

            /// <summary>
            /// Dispose
            /// </summary>
            public void Dispose()
            {
            }
        }
    }
}
