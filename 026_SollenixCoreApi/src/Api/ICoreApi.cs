using SolleNix.Utils.Base;
using static Sollenix.Core.AGApi.AGCApi;
using Sollenix.Core.Api.Certificate;
using Sollenix.Core.Api.ProxyServer.Configs;
using Sollenix.Core.Api.ProxyServer.EventArgs;
using Sollenix.Core.Common;
using Sollenix.Core.Common.Exceptions;
using static Sollenix.Core.Common.Logging.AGLoggerApi;
using System;
using System.Collections.Generic;
using System.Net;

namespace Sollenix.CoreApi.Api
{
    /// <summary>
    /// The interface contains all the API of the filtration process
    /// </summary>
    public interface ICoreApi : IDisposable
    {
        /// <summary>
        /// Sets a filtering library with configuration, starts a proxy server and turns on filtration
        /// </summary>
        /// <param name="newCoreApiConfiguration">Core configurations</param>
        void StartNetworkFiltering(CoreApiConfiguration newCoreApiConfiguration);

        /// <summary>
        /// Reloads filtration with the new configuration
        /// </summary>
        /// <param name="newCoreApiConfiguration">Core configurations</param>
        /// <param name="force">True to force the reload</param>
        void ReloadNetworkFiltering(CoreApiConfiguration newCoreApiConfiguration, bool force);

        /// <summary>
        /// Turns off filtration and releases the proxy server port
        /// </summary>
        void StopNetworkFiltering();

        /// <summary>
        /// Updates network engine with needed configuration
        /// </summary>
        /// <param name="filteringConfiguration"></param>
        void UpdateCurrentFilteringConfiguration(FilteringConfiguration filteringConfiguration);

        /// <summary>
        /// Adds a rule inside
        /// </summary>
        /// <param name="ruleText">Rule to be added</param>
        void AddRule(string ruleText);

        /// <summary>
        /// Removes a rule inside
        /// </summary>
        /// <param name="ruleText">Rule to be removed</param>
        void RemoveRule(string ruleText);

        /// <summary>
        /// Checks whether the filtering should be performed on the url and the application
        /// </summary>
        /// <param name="url">Url</param>
        /// <param name="appName">Path to the Application</param>
        /// <param name="whiteListRule">Rule which is excluded the filtered</param>
        /// <returns>The result of the filtering the url and the application</returns>
        AGPFIsFilteredResult IsFiltered(string url, string appName, out string whiteListRule);

        /// <summary>
        /// Enable or disable filtering for the site
        /// </summary>
        /// <param name="domain">The domain</param>
        /// <param name="state">State to switch filtering. True to enable filtering else False</param>
        string ChangeFilteringState(string domain, bool state);

        /// <summary>
        /// Gets original certificate from CA store
        /// </summary>
        /// <param name="domain">Site domain for the request</param>
        /// <param name="port">Site port</param>
        /// <param name="appName">Path to the Application</param>
        /// <returns>Original certificate</returns>
        CACertificate GetOriginalCaCertificate(string domain, int port, string appName);

        /// <summary>
        /// Check if rule applied
        /// </summary>
        /// <param name="url">Url to check</param>
        /// <param name="ruleText">Rule text to find</param>
        bool IsRuleApplied(string url, string ruleText);

        /// <summary>
        /// Initializes the core
        /// </summary>
        /// <param name="coreConfiguration">Initialization parameters</param>
        void InitCore(CoreConfiguration coreConfiguration);

        /// <summary>
        /// Uninitialize the core
        /// </summary>
        void DeInitCore();

        /// <summary>
        /// Gets userscript gm property value by specified key
        /// </summary>
        /// <param name="userscriptName">Userscript name for gm property</param>
        /// <param name="gmPropertyName">Gm property name</param>
        /// <returns>Value of gm property</returns>
        string GetUserscriptGmProperty(string userscriptName, string gmPropertyName);

        /// <summary>
        /// Sets gm property value by specified key for userscript
        /// </summary>
        /// <param name="userscriptName">Userscript name for gm property</param>
        /// <param name="gmPropertyName">Gm property name</param>
        /// <param name="gmPropertyValue">Current value of gm property</param>
        void SetUserscriptGmProperty(string userscriptName, string gmPropertyName, string gmPropertyValue);

        /// <summary>
        /// Delete gm property by specified key for userscript
        /// </summary>
        /// <param name="userscriptName">Userscript name for gm property</param>
        /// <param name="gmPropertyName">Gm property name</param>
        void DeleteUserscriptGmProperty(string userscriptName, string gmPropertyName);

        /// <summary>
        /// Delete all gm properties for userscript
        /// </summary>
        /// <param name="userscriptName">Userscript name for gm property</param>
        void DeleteAllUserscriptGmProperties(string userscriptName);

        /// <summary>
        /// Get userscripts
        /// </summary>
        /// <returns>List of userscript names</returns>
        List<string> GetUserscripts();

        /// <summary>
        /// Gets list of gm properties for specified userscript
        /// </summary>
        /// <param name="userscriptName">Userscript name for gm property</param>
        /// <returns>List of gm properties for specified userscript</returns>
        Dictionary<string, string> GetGmProperties(string userscriptName);

        /// <summary>
        /// Delete all gm properties for all userscripts
        /// </summary>
        void DeleteAllUserscriptsGmProperties();

        /// <summary>
        /// Init logger with specified log level
        /// </summary>
        /// <param name="logLevel">Configured log level</param>
        void InitLogger(LogLevel logLevel);

        /// <summary>
        /// Set developer mode flags
        /// </summary>
        /// <param name="developerModeFlags">Developer mode flags for enable</param>
        /// <param name="isEnabled">Enable or disable developer mode</param>
        void SetDeveloperModeFlags(AGDeveloperModeFlags developerModeFlags, bool isEnabled);

        /// <summary>
        /// BasicWhitelistRule with domain
        /// </summary>
        /// <param name="domain">Domain to be processed</param>
        string BasicWhitelistRuleWithDomain(string domain);

        /// <summary>
        /// Gets the whitelist rule domain
        /// </summary>
        /// <param name="ruleText">Rule to be processed</param>
        string GetWhitelistRuleDomain(string ruleText);

        /// <summary>
        /// Configure behavior of unhandled exceptions
        /// </summary>
        /// <param name="unhandledExceptionConfiguration">Unhandled exceptions configuration</param>
        void SetUnhandledExceptionConfiguration(IUnhandledExceptionConfiguration unhandledExceptionConfiguration);

        /// <summary>
        /// Resolves IP addresses for specified host via DNS servers that specified in the configuration
        /// </summary>
        /// <param name="host">Host to resolve</param>
        /// <returns>List of ip addresses for specified host</returns>
        List<IPAddress> ResolveHost(string host);

        /// <summary>
        /// Returns the request status that the given rule would produce for the already processed
        /// request described by the event arguments, without changing how that request was actually
        /// handled. A null result means no status is reported for this rule and request, so callers
        /// have to treat it as a distinct case rather than as a default status. The rule text is
        /// passed as plain text, so it is evaluated against the event data as given and does not
        /// have to be one of the rules already added through AddRule. Because the event arguments
        /// come from a request the proxy has already processed, this check is only meaningful while
        /// filtering is running and after the event has been raised. Callers should not expect the
        /// answer to match IsRuleApplied for the same URL, since that method checks a rule against
        /// a URL alone, while this one uses the full event data of a processed request.
        /// </summary>
        AGRequestStatus? GetSpeculativeRequestStatus(RequestProcessedEventArgs eventArgs, string ruleText);
    }
}
