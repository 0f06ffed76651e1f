using System;
using System.Net;
using FilterListManager;
using Sollenix.Commons.Network;
using Sollenix.Global.Model.Enums;
using Sollenix.Global.Model.Settings;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Network;
using Domains = Sollenix.Commons.Settings.Domains;

namespace Sollenix.Service.Helper
{
    /// <summary>
    /// The outgoing proxy the service's own requests use, from the user's network settings (the newer
    /// form of ConfigurationHelper.GetWebProxy).
    /// </summary>
    public static class ProxyConfigurationHelper
    {
        private const int BackendCheckTimeoutMs = 10000;

        /// <summary>
        /// Returns the web proxy for the settings (null for none), with the filter-list manager's proxy
        /// mode and its "host:port" address (null unless the proxy is set by hand).
        /// </summary>
        public static IWebProxy GetWebProxy(NetworkSettings networkSettings, out RawRequestProxyMode mode, out string host)
        {
            mode = RawRequestProxyMode.NoProxy;
            host = null;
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
                    try
                    {
                        var webProxy = new WebProxy(proxySettings.ProxyHost, proxySettings.ProxyPort);
                        // Without a user name the process credentials are sent; a null password
                        // becomes an empty string.
                        webProxy.Credentials = string.IsNullOrEmpty(proxySettings.ProxyUser)
                            ? CredentialCache.DefaultCredentials
                            : new NetworkCredential(proxySettings.ProxyUser, proxySettings.ProxyPassword ?? string.Empty);
                        mode = RawRequestProxyMode.UseCustomProxy;
                        host = proxySettings.ProxyHost + ":" + proxySettings.ProxyPort;
                        return webProxy;
                    }
                    catch (Exception ex)
                    {
                        Logger.Warn("Can't create the proxy {0}:{1}: {2}", proxySettings.ProxyHost, proxySettings.ProxyPort, ex.Message);
                        return null;
                    }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Checks that the backend answers through the global proxy: any HTTP answer, error statuses
        /// included, counts as available.
        /// </summary>
        public static bool CheckIsSollenixBackendAvailable()
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(new UriBuilder(Domains.BackendDomain).Uri);
                request.Method = "HEAD";
                request.Timeout = BackendCheckTimeoutMs;
                request.Proxy = GlobalProxy.Instance;
                using (request.GetResponse())
                {
                    return true;
                }
            }
            catch (WebException e)
            {
                if (e.Response != null)
                {
                    e.Response.Dispose();
                    return true;
                }

                Logger.Info("The backend is not available through the proxy: {0}", e.Message);
                return false;
            }
            catch (Exception e)
            {
                Logger.Info("The backend is not available through the proxy: {0}", e.Message);
                return false;
            }
        }
    }
}
