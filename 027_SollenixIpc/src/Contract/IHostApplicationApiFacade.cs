/*
 * Declares the WCF operations the browser-extension host calls, mostly for per-URL or per-browser
 * filtering state, rules, and opening parts of the UI. Each operation is a request-reply call that
 * uses the NetDataContract serializer chosen by the attribute, and IApplicationApi joins this
 * interface with the UI facade into one contract.
 */
using System.ServiceModel;
using Sollenix.Commons.BrowserExtensionHost;
using Sollenix.Global.BrowserExtensionHost;
using Sollenix.Global.Model.License;

namespace Sollenix.Ipc.Contract
{
    /// <summary>
    /// Operations the service offers to the browser-extension host (HostApplicationApiClient calls them).
    /// </summary>
    [NetDataContractFormat]
    [ServiceContract]
    public interface IHostApplicationApiFacade : IApplicationApiFacade
    {
        [OperationContract]
        FilteringStateDto GetCurrentFilteringState(string url, int port, string browserExecutable);

        /// <summary>
        /// The process id is a nullable uint, so the contract lets the host make this call without
        /// naming a browser process; SetProtectionStatus takes the same optional id.
        /// </summary>
        [OperationContract]
        bool GetProtectionStatus(uint? browserPid);

        [OperationContract]
        bool SetProtectionStatus(bool isEnabled, uint? browserPid);

        [OperationContract]
        bool SetFilteringStatus(string url, string browserExecutable, bool isEnabled, bool isHttpsEnabled);

        [OperationContract]
        bool PauseFiltering(string url, int timeout);

        [OperationContract]
        bool AddRule(string ruleText);

        [OperationContract]
        bool RemoveRule(string ruleText);

        [OperationContract]
        bool RemoveCustomRules(string url);

        [OperationContract]
        CACertificate GetOriginalCaCertificate(string domain, int port, string browserExecutable);

        /// <summary>Report site</summary>
        [OperationContract]
        string ReportSite(string url, string referrer, string userAgent, int browserProcessId);

        [OperationContract]
        bool OpenFilteringLog();

        [OperationContract]
        bool OpenSettings();

        [OperationContract]
        bool UpdateApp();

        [OperationContract]
        string GetApplicationLocale();

        /// <summary>
        /// The UI facade also declares CheckAccess, GetApplicationId and GetLicenseInfo.
        /// IApplicationApi inherits both facades, and WCF needs operation names to be unique within
        /// a contract, so these three carry their own wire names.
        /// </summary>
        [OperationContract(Name = "CheckHostAccess")]
        bool CheckAccess();

        [OperationContract(Name = "GetHostApplicationId")]
        string GetApplicationId();

        [OperationContract(Name = "GetHostLicenseInfo")]
        LicenseInfo GetLicenseInfo();
    }
}
