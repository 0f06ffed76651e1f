/*
 * Holds the network settings, loaded lazily from the preferences store, and applies each
 * assignment. An assignment persists the settings, derives a web proxy and proxy mode, pushes the
 * mode to the filter manager state, sets the process-wide GlobalProxy and notifies clients.
 * Selected SOCKS proxy connection failures are forwarded to clients through a static event
 * subscribed in the constructor and removed in Dispose. A separate check probes the configured
 * proxy by requesting a fixed list of endpoints through it.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Sollenix.Global.Model.Settings;
using Sollenix.Ipc.Events;
using Sollenix.Service.Database;
using Sollenix.Service.FilterListManager;
using Sollenix.Service.Helper;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.DriverInstaller;
using SolleNix.Utils.Client;
using SolleNix.Utils.Network;
using Sollenix.Commons.Network;
using FilterListManager;
using SolleNix.Utils.Ipc.Events;
using SolleNix.Utils.Network.SocksProxy;

namespace Sollenix.Service.Settings
{
    public class NetworkConfigurationService : INetworkConfigurationService, IDisposable
    {
        private readonly IPreferencesService preferencesService;
        private readonly ICommunicationService communicationService;
        private readonly IFilterManagerStateService filterManagerStateService;
        private NetworkSettings networkSettings;

        /// <summary>
        /// Endpoints probed in order by CheckWebProxy. The first one that answers 200 OK through
        /// the proxy ends the check.
        /// </summary>
        private List<string> hostNames = new List<string>
        {
            "https://sollenixteam.github.io/SollenixWindowsUpdate/VersionInfo.xml",
            "http://cdn.sollenix.com/website/versions.xml",
            "https://pagead2.googlesyndication.com/pagead/show_ads.js"
        };

        public NetworkConfigurationService(
            IPreferencesService preferencesService, 
            ICommunicationService communicationService,
            IFilterManagerStateService filterManagerStateService)
        {
            Logger.InfoStartCreating(this);
            
            this.preferencesService = preferencesService;
            this.communicationService = communicationService;

            // The event is static, so this subscription keeps the instance reachable until Dispose
            // removes it.
            SocksProxyHttpRequest.SocksProxyExceptionOccurred += SocksProxyHttpRequestOnSocksProxyExceptionOccurred;
            this.filterManagerStateService = filterManagerStateService;
            
            Logger.InfoCompleteCreating(this);
        }

        public NetworkSettings NetworkSettings
        {
            get => networkSettings ?? (networkSettings = preferencesService.GetNetworkSettings());
            set
            {
                Logger.Verbose(Resources.Sollenix_Service_Messages_SettingsMessages.Setting_NetworkSettings_LogVer, value.ToStringOnlyPlain());
                Logger.Trace(Resources.Sollenix_Service_Messages_SettingsMessages.Setting_NetworkSettingsDetailed_LogTrace, value.ToStringOnlyExclusions());
                
                // Saved and cached before the proxy is derived, so the store and cache hold the
                // new settings even if proxy setup throws.
                preferencesService.SaveNetworkSettings(value);
                networkSettings = value;
                
                // The helper returns the proxy object and, through out parameters, the raw-request
                // mode and proxy string that the filter manager needs.
                var webProxy = ProxyConfigurationHelper.GetWebProxy(value, out RawRequestProxyMode mode, out var proxyString);
                filterManagerStateService.SetProxyMode(mode, proxyString);
                GlobalProxy.Proxy = webProxy;
                
                communicationService.Publish(new ServiceNetworkSettingsChangedMessage());

                Logger.Info("Settings set.");
            }
        }

        private void SocksProxyHttpRequestOnSocksProxyExceptionOccurred(object sender, SocksProxyExceptionEventArgs e)
        {
            // Only unreachable-host, connect-timeout and ping-timeout errors reach clients; every
            // other SOCKS error is ignored here.
            switch (e.Exception.Error)
            {
                case SocksProxyError.ProxyHostunreachable:
                case SocksProxyError.AddressHostUnreachable:
                case SocksProxyError.ConnectTimeout:
                case SocksProxyError.PingTimeout:
                    communicationService.Publish(new ServiceSocksProxyExceptionOccurredMessage());
                    break;
            }
        }

        public void SetDefaultNetworkDriver()
        {
            Logger.Info(Resources.Sollenix_Service_Messages_SettingsMessages.Setting_NetworkConfigurationServiceSetDefaultNetworkDriver_LogInfo);
            
            // Goes through the setter, so the change is persisted, the proxy settings are applied
            // again and clients are notified.
            var networkSettings = NetworkSettings;
            networkSettings.DriverType = DriverType.Wfp; // WinDivert, a WFP callout driver
            NetworkSettings = networkSettings;
            
            Logger.Info(Resources.Sollenix_Service_Messages_SettingsMessages.Setting_NetworkConfigurationServiceSetDefaultNetworkDriverDone_LogInfo);
        }

        public bool CheckProxyConfiguration()
        {
            // A port of 0 or a blank host fails the check without any network request.
            if (NetworkSettings.ProxySettings.ProxyPort == 0 || 
                string.IsNullOrEmpty(NetworkSettings.ProxySettings.ProxyHost) || 
                string.IsNullOrWhiteSpace(NetworkSettings.ProxySettings.ProxyHost) 
                )
                return false;
            
            return CheckWebProxy();
        }

        private bool CheckWebProxy()
        {
            // Credentials are taken from the stored proxy user and password.
            var proxy = new WebProxy(NetworkSettings.ProxySettings.ProxyHost, NetworkSettings.ProxySettings.ProxyPort)
            {
                Credentials = new NetworkCredential(NetworkSettings.ProxySettings.ProxyUser,
                    NetworkSettings.ProxySettings.ProxyPassword)
            };

            foreach (var host in hostNames)
            {
                try
                {
                    var request = (HttpWebRequest)WebRequest.Create(host);
                    request.Proxy = proxy;
                    request.PreAuthenticate = true;
                    // A non-200 response moves on to the next endpoint, and so does an exception
                    // after it is logged. The result is false only after every endpoint fails.
                    var response = (HttpWebResponse)request.GetResponse();

                    if (response.StatusCode == HttpStatusCode.OK)
                        return true;
                }
                catch (Exception ex)
                {
                    Logger.Warn(Resources.Sollenix_Service_Settings_NetworkConfigurationService.WebConfigurationCheckWarning, ex);
                }
            }

            return false;
        }

        /// <summary>
        /// Must be called to detach from the static SOCKS event.
        /// </summary>
        public void Dispose()
        {
            SocksProxyHttpRequest.SocksProxyExceptionOccurred -= SocksProxyHttpRequestOnSocksProxyExceptionOccurred;
        }
    }
}
