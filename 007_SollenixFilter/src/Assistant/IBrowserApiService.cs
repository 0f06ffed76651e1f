using System;

namespace Sollenix.Filter.Assistant
{
    /// <summary>
    /// Defines some methods available via local http server.
    /// </summary>
    public interface IBrowserApiService : IDisposable
    {
        /// <summary>
        /// Adds new rule to current user rules.
        /// </summary>
        /// <param name="newRule">New rule text</param>
        /// <returns>true if new rule has been added</returns>
        bool AddNewRule(string newRule);

        /// <summary>
        /// Adds new exclusion rule to filtering options.
        /// </summary>
        /// <param name="rule">New exclusion rule text</param>
        /// <returns>true if new exception rule has been added</returns>
        /// <remarks>
        /// Currently it supports only agfltr.txt file rules (for compatibility with apps that don't support rules on "hide" and "js-inject" events)
        /// </remarks>
        bool RemoveRule(string rule);

        /// <summary>
        /// Check if passed password is the same as the password used for the local proxy
        /// </summary>
        /// <param name="password">Password string value</param>
        /// <returns>True if passord is correct and False otherwise</returns>
        bool CheckPassword(string password);

        /// <summary>
        /// Temporary do not block current website.
        /// </summary>
        /// <param name="rule">Website hostname to which exception rule will be applied</param>
        /// <param name="timeout">Exception rule lifetime</param>
        void TemporaryDoNotBlock(string rule, int timeout);

        /// <summary>
        /// Event that fires when "Do not block this site" confirmation required
        /// </summary>
        event EventHandler<BrowserApiEventArgs> TemporaryDoNotBlocked;
    }
}
