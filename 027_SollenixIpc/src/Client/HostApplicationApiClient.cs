/*
 * Wraps the host application's IPC service: each method forwards its arguments to the matching
 * IHostApplicationApi call inside a delegate given to the base class's CallServiceMethod. The
 * delegate writes the service's answer into a local that is declared with a default before the
 * call and returned after it. If the delegate never runs or never assigns, the caller gets that
 * initial value. Callers therefore cannot tell a fallback default apart from a real answer of the
 * same value.
 */
using Sollenix.Commons.BrowserExtensionHost;
using Sollenix.Global.Model.License;
using Sollenix.Ipc.Contract;
using SolleNix.Utils.Base.Logging;
using TinyMessenger;
using Sollenix.Global.BrowserExtensionHost;

namespace Sollenix.Ipc.Client
{
    /// <summary>
    /// Host application client
    /// </summary>
    public sealed class HostApplicationApiClient : BasicApplicationApiClient<IHostApplicationApi>, IHostApplicationApiClient
    {
        /// <summary>
        /// Inits the instance
        /// </summary>
        /// <param name="serviceEndPoint"></param>
        /// <param name="hub"></param>
        public HostApplicationApiClient(string serviceEndPoint, ITinyMessengerHub hub, string key)
            : base(serviceEndPoint, hub, key)
        {
            // Runs after the base constructor, so ClientId here is the value the base class has
            // already set. Logging it with the endpoint ties later log lines for this connection
            // to one client.
            Logger.Info("(HostApplicationApiClient.ctor) {0}; ClientID={1}", serviceEndPoint, ClientId);
        }

        #region BrowserExtensionHost
        /// <inheritdoc />
        public FilteringStateDto GetCurrentFilteringState(string url, int port, string browserExecutable)
        {
            // Stays null if CallServiceMethod never runs the delegate or the service itself
            // returns null, so callers must handle a null state.
            FilteringStateDto state = null;

            CallServiceMethod((service) =>
            {
                // The lambda captures the outer local, so the service result reaches the method
                // only through this assignment; the delegate itself returns nothing.
                state = service.GetCurrentFilteringState(url, port, browserExecutable);
            });

            return state;
        }

        /// <inheritdoc />
        public bool GetProtectionStatus(uint? browserPid)
        {
            // false is the fallback when the delegate does not assign, which looks the same to the
            // caller as a real false from the service.
            bool status = false;

            CallServiceMethod((service) =>
            {
                status = service.GetProtectionStatus(browserPid);
            });

            return status;
        }

        /// <inheritdoc />
        public bool SetProtectionStatus(bool isEnabled, uint? browserPid)
        {
            bool result = false;
            // Same capture-and-return pattern in one line: result keeps false unless the service
            // call inside the delegate completes and assigns it.
            CallServiceMethod(service => { result = service.SetProtectionStatus(isEnabled, browserPid); });
            return result;
        }

        /// <inheritdoc />
        public bool SetFilteringStatus(string url, string browserExecutable, bool isEnabled, bool isHttpsEnabled)
        {
            bool result = false;
            CallServiceMethod(service => { result = service.SetFilteringStatus(url, browserExecutable, isEnabled, isHttpsEnabled); });
            return result;
        }

        /// <inheritdoc />
        public bool PauseFiltering(string url, int timeout)
        {
            bool result = false;
            // timeout is forwarded exactly as given; this client does no range check or unit
            // conversion on it.
            CallServiceMethod(service => { result = service.PauseFiltering(url, timeout); });
            return result;
        }

        /// <inheritdoc />
        public bool AddRule(string ruleText)
        {
            bool result = false;
            CallServiceMethod(service => { result = service.AddRule(ruleText); });
            return result;
        }

        /// <inheritdoc />
        public bool RemoveRule(string ruleText)
        {
            bool result = false;
            CallServiceMethod(service => { result = service.RemoveRule(ruleText); });
            return result;
        }

        /// <inheritdoc />
        public bool RemoveCustomRules(string url)
        {
            bool result = false;
            CallServiceMethod(service => { result = service.RemoveCustomRules(url); });
            return result;
        }

        /// <inheritdoc />
        public CACertificate GetOriginalCaCertificate(string domain, int port, string browserExecutable)
        {
            // Null unless the service call inside the delegate completes and returns a
            // certificate.
            CACertificate result = null;
            CallServiceMethod(service => { result = service.GetOriginalCaCertificate(domain, port, browserExecutable); });
            return result;
        }
        #endregion

        /// <summary>Report site</summary>
        public string ReportSite(string url, string referrer, string userAgent, int browserProcessId)
        {
            // Null is returned when the delegate does not assign, so callers need a null check
            // before using the report result.
            string result = null;

            CallServiceMethod((service) => { result = service.ReportSite(url, referrer, userAgent, browserProcessId); });

            return result;
        }

        /// <inheritdoc />
        public bool OpenFilteringLog()
        {
            bool result = false;
            CallServiceMethod(service => { result = service.OpenFilteringLog(); });
            return result;
        }

        /// <inheritdoc />
        public bool OpenSettings()
        {
            bool result = false;
            CallServiceMethod(service => { result = service.OpenSettings(); });
            return result;
        }

        /// <inheritdoc />
        public bool UpdateApp()
        {
            bool result = false;
            CallServiceMethod(service => { result = service.UpdateApp(); });
            return result;
        }

        /// <inheritdoc />
        public string GetApplicationId()
        {
            // Starts as string.Empty rather than null, so a caller still gets a non-null string
            // when the delegate does not assign.
            string result = string.Empty;
            CallServiceMethod(service => { result = service.GetApplicationId(); });
            return result;
        }

        /// <inheritdoc />
        public string GetApplicationLocale()
        {
            string result = string.Empty;
            CallServiceMethod(service => { result = service.GetApplicationLocale(); });
            return result;
        }

        /// <inheritdoc />
        public bool CheckAccess()
        {
            bool result = true;
            CallServiceMethod(service => { result = service.CheckAccess(); });
            return result;
        }

        /// <inheritdoc />
        public LicenseInfo GetLicenseInfo()
        {
            // Null unless the service delivers license info, so callers must handle a missing
            // license object.
            LicenseInfo result = null;
            CallServiceMethod(service => { result = service.GetLicenseInfo(); });
            return result;
        }

    }
}
