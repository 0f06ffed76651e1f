namespace Sollenix.Network
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using CommonLogger = SolleNix.Utils.Logging.Logger;

    /// <summary>
    /// Common part of the log providers that hand a library's log messages (core, DNS) to the shared logger
    /// </summary>
    /// <typeparam name="T">Log level type of the library</typeparam>
    public abstract class CommonLoggerLogProvider<T>
    {
        /// <summary>
        /// Gets current logger actions which could be produced with ILogger
        /// </summary>
        protected abstract Dictionary<T, Action<string, object[]>> LoggerActions { get; }

        /// <summary>
        /// Gets common logger by name
        /// </summary>
        /// <param name="name">Name of logger</param>
        /// <returns>Common logger</returns>
        protected CommonLoggerWrapper GetCommonLogger(string name)
        {
            return new CommonLoggerWrapper(this, name);
        }

        /// <summary>
        /// Open Nested Context
        /// </summary>
        /// <param name="message">Message</param>
        /// <returns>Nested Context</returns>
        public IDisposable OpenNestedContext(string message)
        {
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
        /// Logger of one name writing through the provider's logger actions
        /// </summary>
        protected class CommonLoggerWrapper
        {
            private readonly CommonLoggerLogProvider<T> m_Provider;

            private readonly string m_Name;

            internal CommonLoggerWrapper(CommonLoggerLogProvider<T> provider, string name)
            {
                this.m_Provider = provider;
                this.m_Name = name;
            }

            /// <summary>
            /// Writes the message; a null messageFunc only asks whether the level is enabled
            /// </summary>
            public bool Invoke(T logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters)
            {
                if (messageFunc == null)
                {
                    return true;
                }

                var message = string.Empty;
                try
                {
                    message = string.Format(CultureInfo.InvariantCulture, messageFunc(), formatParameters ?? new object[0]);
                    Action<string, object[]> logAction;
                    this.m_Provider.LoggerActions.TryGetValue(logLevel, out logAction);
                    logAction = logAction ?? CommonLogger.Info;
                    if (exception != null)
                    {
                        logAction("{0} | {1}{2}{3}", new object[] { this.m_Name, message, Environment.NewLine, exception });
                    }
                    else
                    {
                        logAction("{0} | {1}", new object[] { this.m_Name, message });
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("An error occured while writing the message {0}{1}: {2}", message, Environment.NewLine, ex);
                }

                return true;
            }
        }

        /// <summary>
        /// Null Disposable
        /// </summary>
        private class NullDisposable : IDisposable
        {
            internal static readonly IDisposable INSTANCE = new NullDisposable();

            public void Dispose()
            {
            }
        }
    }
}
