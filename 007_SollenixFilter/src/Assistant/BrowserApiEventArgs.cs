using System;

namespace Sollenix.Filter.Assistant
{
    /// <summary>
    /// Represents event arguments object for API access events of the ApiService
    /// </summary>
    public class BrowserApiEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the BrowserApiEventArgs class
        /// </summary>
        /// <param name="host">Hostname</param>
        /// <param name="rule">Rule to be applied to the hostname</param>
        /// <param name="timeout">Request timeout</param>
        public BrowserApiEventArgs(string host, string rule, int timeout)
        {
            Rule = rule;
            Host = host;
            Timeout = timeout;
        }

        /// <summary>
        /// Timeout for TemporaryDoNotBlock
        /// </summary>
        public int Timeout { get; set; }

        /// <summary>
        /// Rule for hosts rule subscription
        /// </summary>
        public string Rule { get; private set; }

        /// <summary>
        /// Website hostname to which rule will be applied
        /// </summary>
        public string Host { get; private set; }

    }
}
