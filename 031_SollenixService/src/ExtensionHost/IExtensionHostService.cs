using Sollenix.Commons.BrowserExtensionHost;
using Sollenix.Global.BrowserExtensionHost;

namespace Sollenix.Service.ExtensionHost
{
    /// <summary>
    /// Functions of this service are called from chrome native messaging js code
    /// </summary>
    public interface IExtensionHostService
    {
        /// <summary>
        /// Returns current filtering state for passed url
        /// </summary>
        /// <param name="url">Url to get filtering state for</param>
        /// <param name="port">port</param>
        /// <param name="browserExecutable">browser executable file</param>
        /// <returns>filtering state dto</returns>
        FilteringStateDto GetCurrentFilteringState(string url, int port, string browserExecutable);

        /// <summary>
        /// Gets protection status from extension
        /// </summary>
        /// <param name="browserPid">Browser process id.</param>
        /// <returns>True if protection is enabled in extension, else false</returns>
        bool GetProtectionStatus(uint? browserPid);

        /// <summary>
        /// Sets protection status in extension
        /// </summary>
        /// <param name="isEnabled">New protection state</param>
        /// <param name="clientId">ClientId (tabId)</param>
        /// <param name="browserPid">Browser process id.</param>
        /// <returns>True if operation has finished successfully, else false</returns>
        bool SetProtectionStatus(bool isEnabled, string clientId, uint? browserPid);

        /// <summary>
        /// Sets filtering status in extension
        /// </summary>
        /// <param name="url">Site url</param>
        /// <param name="browserExecutable">browser executable file</param>
        /// <param name="isEnabled">New filtering state</param>
        /// <param name="isHttpsEnabled">New filtering state</param>
        /// <param name="clientId">ClientId (tabId)</param>
        /// <returns>True if operation has finished successfully, else false</returns>
        bool SetFilteringStatus(string url, string browserExecutable, bool isEnabled, bool isHttpsEnabled, string clientId);

        /// <summary>
        /// Pauses filtering on the site
        /// </summary>
        /// <param name="url">Site url</param>
        /// <param name="timeout">Timeout in milliseconds after which the filtering will be enabled</param>
        /// <param name="clientId">ClientId (tabId)</param>
        /// <returns>True if operation has finished successfully, else false</returns>
        bool PauseFiltering(string url, int timeout, string clientId);

        /// <summary>
        /// Adds user filter rule
        /// </summary>
        /// <param name="ruleText">Rule text</param>
        /// <param name="clientId">ClientId (tabId)</param>
        /// <returns>True if operation has finished successfully, else false</returns>
        bool AddRule(string ruleText, string clientId);

        /// <summary>
        /// Removes user filter rule
        /// </summary>
        /// <param name="ruleText">Rule text</param>
        /// <param name="clientId">ClientId (tabId)</param>
        /// <returns>True if operation has finished successfully, else false</returns>
        bool RemoveRule(string ruleText, string clientId);

        /// <summary>
        /// Removes custom rules for the url
        /// </summary>
        /// <param name="url">Site url</param>
        /// <param name="clientId">ClientId (tabId)</param>
        /// <returns>True if operation has finished successfully, else false</returns>
        bool RemoveCustomRules(string url, string clientId);

        /// <summary>
        /// Returns the original X509 certificate for the url
        /// </summary>
        /// <param name="domain">Request url</param>
        /// <param name="port">port</param>
        /// <param name="browserExecutable">browser executable file</param>
        CACertificate GetOriginalCaCertificate(string domain, int port, string browserExecutable);

        /// <summary>
        /// Reports currently opened site
        /// </summary>
        /// <param name="url">Site url</param>
        /// <param name="referrer">Referrer</param>
        /// <param name="userAgent">User-Agent</param>
        /// <param name="browserProcessId">Browser process id.</param>
        /// <returns>Empty string, if everything is ok, else error message</returns>
        string ReportSite(string url, string referrer, string userAgent, int browserProcessId);

        /// <summary>
        /// Opens Filtering Log
        /// </summary>
        /// <returns>True if operation has finished successfully, else false</returns>
        bool OpenFilteringLog();

        /// <summary>
        /// Opens App settings
        /// </summary>
        /// <returns>True if operation has finished successfully, else false</returns>
        bool OpenSettings();

        /// <summary>
        /// Updates app softly
        /// app will be closed and start update process
        /// </summary>
        /// <returns>True if update started, else false</returns>
        bool UpdateApp();
    }
}
