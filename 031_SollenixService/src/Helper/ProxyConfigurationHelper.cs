using System;
using System.Net;
using FilterListManager;
using Sollenix.Commons.Network;
using Sollenix.Global.Model.Enums;
using Sollenix.Global.Model.Settings;
using SolleNix.Utils.Base.Logging;
using Domains = Sollenix.Global.Settings.Domains;

namespace Sollenix.Service.Helper
{
    /// <summary>
    /// The outbound proxy the network settings ask for, for the service's own requests (GlobalProxy) and for the
    /// filter-list manager (its proxy mode and address). Not in the first commit: written from its callers
    /// (NetworkConfigurationService, ServerServiceLocator) after the older ConfigurationHelper.GetWebProxy, which
    /// does the same over the older network configuration: no proxy, the system proxy with the process
    /// credentials, or the user's host and port with the user's credentials.
    /// </summary>
    public static class ProxyConfigurationHelper
    {
        public static IWebProxy GetWebProxy(NetworkSettings networkSettings, out RawRequestProxyMode mode, out string proxyAddress)
        {
            mode = RawRequestProxyMode.NoProxy;
            proxyAddress = null;
            var proxySettings = networkSettings?.ProxySettings;
            if (proxySettings == null)
            {
                return null;
            }

            switch (proxySettings.ProxySettingsType)
            {
                case ProxySettingsType.SystemDefault:
                    mode = RawRequestProxyMode.UseSystemProxy;
                    var systemProxy = HttpUtils.DefaultWebProxy;
                    systemProxy.Credentials = CredentialCache.DefaultCredentials;
                    return systemProxy;
                case ProxySettingsType.Manual:
                case ProxySettingsType.UserDefined:
                    mode = RawRequestProxyMode.UseCustomProxy;
                    proxyAddress = proxySettings.ProxyHost + ":" + proxySettings.ProxyPort;
                    return new WebProxy(proxySettings.ProxyHost, proxySettings.ProxyPort)
                    {
                        Credentials = string.IsNullOrEmpty(proxySettings.ProxyUser)
                            ? CredentialCache.DefaultCredentials
                            : new NetworkCredential(proxySettings.ProxyUser, proxySettings.ProxyPassword ?? string.Empty)
                    };
                default:
                    return null;
            }
        }

        private const int BACKEND_CHECK_TIMEOUT_MS = 10000;

        /// <summary>
        /// Whether the backend answers through the global proxy (any HTTP answer counts); the locator drops the
        /// proxy when it does not (ServerServiceLocator.SetProxy). The backend domain is the app setting's, else
        /// this machine (Sollenix.Global.Settings.Domains).
        /// </summary>
        public static bool CheckIsSollenixBackendAvailable()
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(new UriBuilder(Domains.BackendDomain).Uri);
                request.Method = "HEAD";
                request.Timeout = BACKEND_CHECK_TIMEOUT_MS;
                request.Proxy = GlobalProxy.Instance;
                using (request.GetResponse())
                {
                    return true;
                }
            }
            catch (WebException e) when (e.Response != null)
            {
                e.Response.Dispose();
                return true;
            }
            catch (Exception e)
            {
                Logger.Info("The backend is not available through the proxy: {0}", e.Message);
                return false;
            }
        }
    }
}
