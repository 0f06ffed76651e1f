namespace Sollenix.Network.Dns
{
    using System;
    using System.Collections.Generic;

    using Sollenix.Dns.Logging;

    /// <summary>
    /// Implementation logger log provider for DNSLibrary
    /// </summary>
    public class DnsLoggerLogProvider : CommonLoggerLogProvider<LogLevel>, ILogProvider
    {
        /// <summary>
        /// Filled on first read of LoggerActions; stays null until then. The check is not locked,
        /// so two threads may each build a table and the last one kept wins, which is harmless
        /// because both hold the same entries.
        /// </summary>
        private Dictionary<LogLevel, Action<string, object[]>> m_LoggerActions;

        /// <summary>
        /// Gets current logger actions which could be produced with ILogger
        /// </summary>
        protected override Dictionary<LogLevel, Action<string, object[]>> LoggerActions
        {
            get
            {
                // Trace and Debug both map to Verbose, so the shared log cannot tell them apart. A
                // level missing from this table has no action to forward to.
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
            // GetCommonLogger comes from the base class and resolves the name against
            // LoggerActions.
            var logger = this.GetCommonLogger(name);

            // Only the Invoke method is passed into the DNS component's Logger type, which ties
            // the DNS library to the shared logger without a type dependency between them.
            return new Logger(logger.Invoke);
        }
    }
}
