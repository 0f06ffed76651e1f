namespace Sollenix.Core.ProxyServer
{
    using static Sollenix.Core.AGApi.AGCApi;
    using Sollenix.Core.Api.Certificate;

    /// <summary>
    /// NativeBrowserApi
    /// </summary>
    public interface INativeBrowserApi
    {
        /// <summary>
        /// AddRule
        /// </summary>
        /// <param name="ruleText">rule text</param>
        void AddRule(string ruleText);

        /// <summary>
        /// RemoveRule
        /// </summary>
        /// <param name="ruleText">rule text</param>
        void RemoveRule(string ruleText);

        /// <summary>
        /// IsFiltered
        /// </summary>
        /// <param name="url">url - Url to check filtering</param>
        /// <param name="appName">appName - it's used for internal checks, should be null if you don't have application name</param>
        /// <param name="whiteListRule">whiteListRuleOut if Blacklisted, should be null if you don't want to see it.</param>
        /// <returns>true if filtered, false otherwise</returns>
        AGPFIsFilteredResult IsFiltered(string url, string appName, out string whiteListRule);

        /// <summary>
        /// Changes domain filtering configuration
        /// </summary>
        /// <param name="domain">domain for filtering</param>
        /// <param name="state">true/false</param>
        /// <returns>String value for rule inserted in configuration if state is true, empty otherwise</returns>
        string ChangeFilteringState(string domain, bool state);

        /// <summary>
        /// GetOriginalCaCertificate
        /// </summary>
        /// <param name="domain"></param>
        /// <param name="port"></param>
        /// <param name="appName"></param>
        /// <returns></returns>
        CACertificate GetOriginalCaCertificate(string domain, int port, string appName);

        /// <summary>
        /// If given rule is applied for this url, will return true if it is
        /// </summary>
        /// <param name="url"></param>
        /// <param name="ruleText"></param>
        /// <returns></returns>
        bool IsRuleApplied(string url, string ruleText);
    }
}
