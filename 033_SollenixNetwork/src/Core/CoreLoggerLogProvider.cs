// ReSharper disable once CheckNamespace
namespace Sollenix.Network.Core
{
    using System;
    using System.Collections.Generic;

    using Sollenix.Core.Logging;

    /// <summary>
    /// Implementation for logger for Sollenix Core Library
    /// </summary>
    public class CoreLoggerLogProvider : CommonLoggerLogProvider<LogLevel>, ILogProvider
    {
        /// <summary>
        /// Built lazily and kept for the provider's lifetime, the same way as in the DNS provider.
        /// </summary>
        private Dictionary<LogLevel, Action<string, object[]>> m_LoggerActions;

        /// <summary>
        /// Gets current logger actions which could be produced with ILogger
        /// </summary>
        protected override Dictionary<LogLevel, Action<string, object[]>> LoggerActions
        {
            get
            {
                // The core levels are mapped exactly as the DNS levels are. Trace and Debug both
                // become Verbose, and each of the other levels goes to the shared method of the
                // same name.
                return this.m_LoggerActions ?? (this.m_LoggerActions = new Dictionary<LogLevel, Action<string, object[]>>
                {
                    { LogLevel.Trace, SolleNix.Utils.Logging.Logger.Verbose },
                    { LogLevel.Debug, SolleNix.Utils.Logging.Logger.Verbose },
                    { LogLevel.Info, SolleNix.Utils.Logging.Logger.Info },
                    { LogLevel.Warn, SolleNix.Utils.Logging.Logger.Warn },
                    { LogLevel.Error, SolleNix.Utils.Logging.Logger.Error },
                    { LogLevel.Fatal, SolleNix.Utils.Logging.Logger.Fatal }
                });
            }
        }

        /// <summary>
        /// Gets common logger by name
        /// </summary>
        /// <param name="name">
        /// Name of logger
        /// </param>
        /// <returns>
        /// Common logger
        /// </returns>
        public Logger GetLogger(string name)
        {
            var logger = this.GetCommonLogger(name);

            // Wraps Invoke as a delegate so the core library's Logger writes through the shared
            // logger.
            return new Logger(logger.Invoke);
        }
    }
}
