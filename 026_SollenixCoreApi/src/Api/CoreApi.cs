/*
 * Wraps the native filtering core: it starts, reloads and stops a local proxy server together with
 * a network driver, and forwards rule, certificate, userscript and logging calls to the core
 * libraries. StartNetworkFiltering builds the proxy first, because the driver needs the proxy's
 * listen port. ReloadNetworkFiltering compares the stored configuration with a new one, packs the
 * differences into four StatusFlags bits, and picks one of three paths: do nothing, update in
 * place, or rebuild the proxy and reinstall or reload the driver. The proxy server reference, the
 * applied configuration, the cached local API host addresses and the driver path are shared state,
 * and public entry points that touch them take lockObject. Network address change events
 * re-resolve the local API host and publish a hub message when its addresses change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using TinyMessenger;
using Sollenix.Commons.Application;
using Sollenix.Core;
using Sollenix.Core.AGApi;
using static Sollenix.Core.AGApi.AGCApi;
using Sollenix.Core.Api.Driver;
using Sollenix.Core.Api.ProxyServer;
using Sollenix.Core.Api.ProxyServer.EventArgs;
using Sollenix.Core.Api.Certificate;
using Sollenix.Core.Api.ProxyServer.Configs;
using Sollenix.Core.Common.Logging;
using Sollenix.Core.Common.Exceptions;
using Sollenix.Core.ProxyServer;
using Sollenix.Core.Userscripts;
using Sollenix.Core.Utils;
using Sollenix.CoreApi.Driver;
using Sollenix.CoreApi.Driver.Configuration;
using Sollenix.CoreApi.AdapterClassComparison;
using Sollenix.CoreApi.ProcessNetwork;
using SolleNix.Utils;
using SolleNix.Utils.Base.Collections;
using SolleNix.Utils.Base.DriverInstaller;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Network;

namespace Sollenix.CoreApi.Api
{
    /// <summary>
    /// Wrapper driver to control Sollenix.Core.dll
    /// </summary>
    public class CoreApi : ICoreApi, IDisposable
    {
        #region private fields

        /// <summary>
        /// Previous driver path
        /// </summary>
        private string previousDriverPath;

        /// <summary>
        /// IProxyServer
        /// </summary>
        private IProxyServer proxyServer;

        /// <summary>
        /// IProxyServer as INativeBrowserApi
        /// </summary>
        private INativeBrowserApi ProxyServer_INativeBrowserApi_
        {
            get
            {
                // Explicit cast, so it throws InvalidCastException if the proxy server does not
                // implement INativeBrowserApi. Every caller first returns early while proxyServer
                // is null, and does so under lockObject.
                return (INativeBrowserApi)proxyServer;
            }
        }

        /// <summary>
        /// IDriverApi
        /// </summary>
        private readonly IDriverApi driverApi;

        /// <summary>
        /// IDriverInstaller
        /// </summary>
        private readonly IExtendedDriverInstaller extendedDriverInstaller;

        /// <summary>
        /// ICoreApiUtils
        /// </summary>
        private readonly ICoreApiUtils coreApiUtils;

        /// <summary>
        /// Local API host last ip addresses
        /// </summary>
        private List<IPAddress> localApiHostLastIpAddresses;

        /// <summary>
        /// Developer mode flags
        /// </summary>
        private AGDeveloperModeFlags developerModeFlags;

        /// <summary>
        /// ITinyMessengerHub
        /// </summary>
        private readonly ITinyMessengerHub hub;

        /// <summary>
        /// Object for lock
        /// </summary>
        private readonly object lockObject = new object();

        /// <summary>
        /// CoreApiConfiguration
        /// </summary>
        private readonly CoreApiConfiguration coreApiConfiguration = new CoreApiConfiguration();

        /// <summary>
        /// IEqualityComparer
        /// </summary>
        private readonly IEqualityComparer<FilteredApplication> filteredApplicationsEqualityComparer;

        /// <summary>
        /// ProxyServerConfigurationEqualityComparer
        /// </summary>
        private readonly ProxyServerConfigurationEqualityComparer proxyServerConfigurationEqualityComparer;

        #endregion
        #region ctor

        /// <summary>
        /// Constructor
        /// </summary>
        public CoreApi(IDriverApi driverApi, IExtendedDriverInstaller extendedDriverInstaller, 
            CoreLibsDllProvider coreLibsDllProvider, ITinyMessengerHub hub,
            IEqualityComparer<FilteredApplication> filteredApplicationsEqualityComparer,
            ProxyServerConfigurationEqualityComparer proxyServerConfigurationEqualityComparer)
        {
            this.driverApi = driverApi;
            this.extendedDriverInstaller = extendedDriverInstaller;
            // The utilities come from the CoreApiUtils singleton rather than from a constructor
            // argument. GetLocalApiHostIpAddresses reads the default filtering settings through
            // it.
            coreApiUtils = CoreApiUtils.Instance;
            this.hub = hub;
            this.filteredApplicationsEqualityComparer = filteredApplicationsEqualityComparer;
            this.proxyServerConfigurationEqualityComparer = proxyServerConfigurationEqualityComparer;
        }

        #endregion
        #region Public Methods
        #region "Core Start"

        /// <summary>
        /// Starts network filtering
        /// </summary>
        public void StartNetworkFiltering(CoreApiConfiguration newCoreApiConfiguration)
        {
            // The whole start sequence runs under lockObject, so reloads, stops, rule calls and
            // network-change updates cannot see a half-built proxy server or driver.
            lock (lockObject)
            {
                try
                {
                    Logger.InfoBeforeCall();

                    // The proxy must be running before the driver starts, because InitDriver is
                    // given the listen port that the started proxy reports through
                    // GetProxyServerProperties.
                    var proxyServerProperties = InitProxyServer(newCoreApiConfiguration);

                    InitDriver(newCoreApiConfiguration.DriverConfiguration, proxyServerProperties.proxyListenPort);

                    // Runs after the driver is up, so processes that already had connections open
                    // before filtering began get those connections closed and reopened through the
                    // new path.
                    CloseFilteredApplicationConnections(newCoreApiConfiguration.DriverConfiguration);

                    // The stored configuration is updated only after InitDriver.
                    // SubscribeOnNetworkPropertiesChange, called inside InitDriver, therefore
                    // still compares against the previously applied DnsProxyPorts.
                    coreApiConfiguration.CopyFrom(newCoreApiConfiguration);

                    NetworkAddressChangedNotifier.AddDnsChangedHandler(OnNetworkAddressChanged);
                    // The notifier handler registered here is removed again in
                    // StopNetworkFiltering through RemoveDnsChangedHandler.
                    NetworkAddressChangedNotifier.AntiDpiComparer();

                    Logger.InfoAfterCall();
                }
                catch (Exception e)
                {
                    Logger.Error("Sollenix.CoreApi.Api.CoreApi.StartNetworkFiltering(). Exception:", e);

                    // lock uses Monitor, which is reentrant, so calling StopNetworkFiltering while
                    // this thread already holds lockObject does not deadlock. The proxy and driver
                    // that were partly started get torn down before the original exception is
                    // rethrown.
                    StopNetworkFiltering();
                    throw;
                }
            }
        }

        /// <summary>
        /// Close already filtered connecions and open a new connections (to filter its) if it needs
        /// (If you need to filter connections that were opened early - you need to call the method)
        /// </summary>
        /// <param name="filteredApps">Filtered applications</param>
        /// <param name="open">Is need to filter/not filter the collection?</param>
        private void CloseFilteredApplicationConnections(List<FilteredApplication> filteredApps, bool open)
        {
            // filteredApps?.Count logs an empty value rather than throwing when the list is null.
            Logger.Info("[CoreApi.CloseFilteredApplicationConnections] Filtered application count: {0}, is open: {1}", filteredApps?.Count, open);

            List<uint> toClosePids;

            // Starts from the process ids that currently own connections. The open flag decides
            // which selector narrows them: tracked ids when true, matching ids when false. The
            // chosen ids go through RunFilterChecks and then have their established UDP
            // connections closed by the driver.
            var filteredPids = NetworkAddressChangedNotifier.GetAllConnectionPids();
            if (open)
            {
                toClosePids = NetworkAddressChangedNotifier.SelectTrackedProcessIds(filteredPids, filteredApps);
            }
            else
            {
                toClosePids = NetworkAddressChangedNotifier.SelectMatchingProcessIds(filteredPids, filteredApps);
            }

            NetworkAddressChangedNotifier.RunFilterChecks(toClosePids);

            driverApi.CloseEstablishedUdpConnections(toClosePids);
        }

        private void CloseFilteredApplicationConnections(DriverConfiguration driverConfiguration)
        {
            // GetEnabledFilteredApplications returns a new list through ToList, so the AddRange
            // below does not change the list held by the configuration. Only enabled filtered
            // applications are kept, while every not-filtered application is added whatever its
            // Enabled value.
            var filteredApps = GetEnabledFilteredApplications(driverConfiguration.FilteredApplications);

            //concat both collections for closing all required connections
            filteredApps.AddRange(driverConfiguration.NotFilteredApplications);

            CloseFilteredApplicationConnections(filteredApps, true);
        }

        private void CloseFilteredApplicationConnections(DriverConfiguration newDriverConfiguration, DriverConfiguration oldDriverConfiguration)
        {
            // Uses the union of old and new lists, so an application that was only in the old
            // configuration still has its connections closed. For example, removing app A and
            // adding app B closes connections for both A and B.
            var filteredApps =
                GetEnabledFilteredApplications(
                    CollectionUtils.UnionCollections(
                        newDriverConfiguration.FilteredApplications,
                        oldDriverConfiguration.FilteredApplications));

            var notFilteredApps =
                CollectionUtils.UnionCollections(
                    newDriverConfiguration.NotFilteredApplications,
                    oldDriverConfiguration.NotFilteredApplications);

            filteredApps.AddRange(notFilteredApps);

            CloseFilteredApplicationConnections(filteredApps, true);
        }

        #endregion
        #region "Core Reload"

        /// <summary>
        /// Reloads network filtering with the specified configuration
        /// </summary>
        public void ReloadNetworkFiltering(CoreApiConfiguration newCoreApiConfiguration, bool force)
        {
            // The check, the comparison and the chosen reload path are all done while holding
            // lockObject, so a concurrent Start or Stop cannot swap the proxy server halfway
            // through.
            lock (lockObject)
            {
                try
                {
                    // This is the same object as the readonly field, not a snapshot. It reads the
                    // previous settings only until CopyFrom on the field near the end of this
                    // method.
                    var oldCoreApiConfiguration = coreApiConfiguration;
                    if (!IsStarted(oldCoreApiConfiguration))
                    {
                        Logger.Warn("[CoreApi.ReloadNetworkFiltering] Reload network filtering not allowed because network filtering is not running");
                        return;
                    }

                    Logger.InfoBeforeCall();

                    CheckConfiguration(newCoreApiConfiguration);

                    // Fills LocalApiHostIpAddresses on the new driver configuration when it is
                    // empty. Without this, the comparison below would report a driver change
                    // caused only by the missing addresses.
                    SetStaticLocalApiHostIpAddress(newCoreApiConfiguration.DriverConfiguration);

                    var reloadParamsData = GetReloadParamsData(oldCoreApiConfiguration, newCoreApiConfiguration);
                    // With all four flags clear and force false, nothing differs, so the method
                    // returns without touching the proxy or driver. In that case the stored
                    // configuration is not replaced either.
                    if (!IsReloadAllowed(reloadParamsData, force))
                    {
                        Logger.Info("[CoreApi.ReloadNetworkFiltering] Reload is not allowed, because old network settings equal to new settings");
                        return;
                    }

                    //if only filtering configuration or applications changed - update them without restarting
                    if (!IsReloadDriverBinAllowed(reloadParamsData, force))
                    {
                        ReloadDriver(newCoreApiConfiguration, reloadParamsData);
                        Logger.Info("[CoreApi.ReloadNetworkFiltering] End of restarting driver and proxy servers");

                        return;
                    }

                    // Full path: a new proxy server is built and started, and the driver is either
                    // reinstalled or reloaded through IOCTL, depending on the driver type and
                    // enabled state.
                    ReloadProxyServerAndReinstallDriver(oldCoreApiConfiguration, newCoreApiConfiguration);

                    //close connections of applications whose filtering state could be changed
                    CloseFilteredApplicationConnections(
                        oldCoreApiConfiguration.DriverConfiguration,
                        newCoreApiConfiguration.DriverConfiguration);

                    coreApiConfiguration.CopyFrom(newCoreApiConfiguration);

                    Logger.InfoAfterCall();
                }
                catch (Exception e)
                {
                    Logger.Error("[CoreApi.ReloadNetworkFiltering] Error reload network filtering: {0}", e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Reloads proxy server and restarts driver
        /// </summary>
        private void ReloadProxyServerAndReinstallDriver(
            CoreApiConfiguration oldCoreApiConfiguration,
            CoreApiConfiguration newCoreApiConfiguration)
        {
            Logger.InfoBeforeCall();

            // Published synchronously before the proxy is touched, so subscribers learn of the
            // restart while the old proxy is still running.
            ProxyServerRestartingMessage proxyMessageArgs = new ProxyServerRestartingMessage(); //message broadcasting to all clients
            hub.Publish(proxyMessageArgs);

            IProxyServer innerProxyServer = null;
            try
            {
                // The old proxy is prepared and the new one is constructed before the old one is
                // closed. A failure in the constructor therefore leaves the old proxy still open.
                proxyServer.PrepareForReconfig();
                innerProxyServer = new ProxyServer(newCoreApiConfiguration.ProxyServerConfiguration, newCoreApiConfiguration.ProxyServerCallbackConfiguration);                

                proxyServer.Close();

                //close connections on the old proxy port, if it is changed
                NotifyProxyServerRestarting(oldCoreApiConfiguration, newCoreApiConfiguration);

                driverApi.InitNfHandlerOptions(newCoreApiConfiguration.DriverConfiguration);

                // proxyServer is switched to the new instance only after Start succeeds.
                // GetProxyServerProperties below reads from the new proxy, so the driver receives
                // the new listen port.
                innerProxyServer.Start();
                proxyServer = innerProxyServer;

                var proxyServerProperties = GetProxyServerProperties();

                //if any property of driver changed, reinstall driver
                if (IsReloadDriverBinAllowed(oldCoreApiConfiguration.DriverConfiguration, newCoreApiConfiguration.DriverConfiguration))
                {
                    Logger.Info("[CoreApi.ReloadProxyServerAndReinstallDriver] Driver config is changed. Reinstall driver and use new config");
                    StopDriver();

                    InitDriver(newCoreApiConfiguration.DriverConfiguration, proxyServerProperties.proxyListenPort);
                }
                //update driver config
                else
                {
                    Logger.Info("[CoreApi.ReloadProxyServerAndReinstallDriver] Driver config is not changed. Just update config via IOCTL");
                    ReloadDriver(newCoreApiConfiguration.DriverConfiguration, proxyServerProperties.proxyListenPort);
                }

                Logger.Info("[CoreApi.ReloadProxyServerAndReinstallDriver] Proxy server and driver were restarted successfully");
            }
            catch (Exception e)
            {
                Logger.Error("[CoreApi.ReloadProxyServerAndReinstallDriver] Error restarting proxy server and reinstalling driver: {0}", e);
                //if something went wrong, stop proxy server and driver
                if (innerProxyServer != null && innerProxyServer.IsStarted)
                {
                    StopNetworkFiltering();
                }
                throw;
            }
            finally
            {
                Logger.InfoAfterCall();
            }
        }

        /// <summary>
        /// Disconnects TCP connections on the port of the old proxy server if the port is changed
        /// </summary>
        /// <param name="oldCoreApiConfiguration">Old CoreApiConfiguration</param>
        /// <param name="newCoreApiConfiguration">New CoreApiConfiguration</param>
        private void NotifyProxyServerRestarting(
            CoreApiConfiguration oldCoreApiConfiguration,
            CoreApiConfiguration newCoreApiConfiguration)
        {
            //if port of proxy server changed
            if (oldCoreApiConfiguration.ProxyServerConfiguration.ManualProxyPort !=
                newCoreApiConfiguration.ProxyServerConfiguration.ManualProxyPort)
            {
                Logger.Info("[CoreApi.ReloadProxyServerAndReinstallDriver] Restart proxy server. Reload config with new port # {0}");

                var oldPort = oldCoreApiConfiguration.ProxyServerConfiguration.ManualProxyPort;
                // The cast to short keeps the low 16 bits of the port number, so the callee
                // receives the same bit pattern for any port from 0 to 65535.
                new TcpTable().CloseTcpConnectionsByPort((short)oldPort);
            }
            else
            {
                Logger.Info("[CoreApi.ReloadProxyServerAndReinstallDriver] Restart the proxy server with the same port");
            }
        }

        /// <summary>
        /// Reloads driver applications by IOCTL and filtering configuration without restarting
        /// </summary>
        private void ReloadDriver(
            CoreApiConfiguration newCoreApiConfiguration,
            StatusFlags reloadParamsData)
        {
            // Both decisions are read from the same flags. For example, if only the filtered
            // application lists changed (fourth flag only), the applications are updated and the
            // method returns before any filtering reconfiguration.
            var isApplicationsChanged = IsReloadIoctlAllowed(reloadParamsData);
            var isFilteringChanged = IsReloadFilteringAllowed(reloadParamsData);

            if (isApplicationsChanged)
            {
                InitDriverOptions(newCoreApiConfiguration.DriverConfiguration);
            }

            // Filtering is reconfigured only when the second flag is set. For example, changed
            // rules alone with unchanged applications skip InitDriverOptions and go straight to
            // ReconfigFiltering.
            if (!isFilteringChanged)
            {
                return;
            }

            Logger.Info("[CoreApi.ReloadDriver] Reload filtering");
            proxyServer.PrepareForReconfig();

            var filteringConfiguration = newCoreApiConfiguration.ProxyServerConfiguration.FilteringConfiguration;
            proxyServer.ReconfigFiltering(filteringConfiguration);

            // The stored configuration receives the new filtering configuration only after
            // ReconfigFiltering returns. If the call throws, the previous value stays in place.
            coreApiConfiguration.ProxyServerConfiguration.FilteringConfiguration = filteringConfiguration;
        }

        private static bool IsReloadFilteringAllowed(StatusFlags reloadParamsData)
        {
            // True when the filtering configuration differs (second flag) while both the driver
            // configuration (first) and the proxy server configuration (third) are equal. For
            // example, the flags second=1, first=0, third=0 allow it, but first=1 does not.
            return !reloadParamsData.FirstFlag() &&
                   reloadParamsData.SecondFlag() &&
                   !reloadParamsData.ThirdFlag();
        }

        private static bool IsReloadIoctlAllowed(StatusFlags reloadParamsData)
        {
            // Same guard as the filtering check, but keyed on the fourth flag, which is set when
            // either the filtered or the not-filtered application list differs.
            return !reloadParamsData.FirstFlag() &&
                   reloadParamsData.FourthFlag() &&
                   !reloadParamsData.ThirdFlag();
        }

        private static bool IsReloadDriverBinAllowed(StatusFlags reloadParamsData, bool force)
        {
            // Any driver configuration change or proxy server configuration change, or force,
            // selects the full rebuild. For example, force=true with all flags clear still
            // rebuilds.
            return reloadParamsData.FirstFlag() ||
                   reloadParamsData.ThirdFlag() || force;
        }

        private static bool IsReloadAllowed(StatusFlags reloadParamsData, bool force)
        {
            // True if any of the four flags is set or force is true. This is the only gate that
            // ends a reload with no action at all.
            return reloadParamsData.FirstFlag() ||
                   reloadParamsData.SecondFlag() ||
                   reloadParamsData.ThirdFlag() ||
                   reloadParamsData.FourthFlag() || force;
        }

        /// <summary>
        /// Compares old and new configs to understand what needed to be changed
        /// </summary>        
        private StatusFlags GetReloadParamsData(
            CoreApiConfiguration oldCoreApiConfiguration, 
            CoreApiConfiguration newCoreApiConfiguration)
        {
            // Each flag records one inequality. First: driver configuration. Second: filtering
            // configuration. Third: proxy server configuration, compared by the injected comparer
            // with false as its extra argument. Fourth: either application list, compared by the
            // FilteredApplication comparer.
            StatusFlags reloadParamsData = default(StatusFlags);
            reloadParamsData.FirstFlag(!CoreEqualsHelper.Equals(oldCoreApiConfiguration?.DriverConfiguration, newCoreApiConfiguration?.DriverConfiguration));
            reloadParamsData.SecondFlag(!CoreEqualsHelper.Equals(oldCoreApiConfiguration?.ProxyServerConfiguration.FilteringConfiguration, newCoreApiConfiguration?.ProxyServerConfiguration.FilteringConfiguration));
            reloadParamsData.ThirdFlag(!proxyServerConfigurationEqualityComparer.Equals(oldCoreApiConfiguration?.ProxyServerConfiguration, newCoreApiConfiguration?.ProxyServerConfiguration, false));
            reloadParamsData.FourthFlag(!CollectionUtils.CollectionsEquals(oldCoreApiConfiguration?.DriverConfiguration.FilteredApplications, newCoreApiConfiguration?.DriverConfiguration.FilteredApplications,
                filteredApplicationsEqualityComparer) ||
            !CollectionUtils.CollectionsEquals(oldCoreApiConfiguration?.DriverConfiguration.NotFilteredApplications, newCoreApiConfiguration?.DriverConfiguration.NotFilteredApplications,
                filteredApplicationsEqualityComparer));

            Logger.Verbose("[CoreApi.GetReloadParamsData] Get reload params data = {0}", reloadParamsData);

            return reloadParamsData;
        }

        #endregion
        /// <summary>
        /// Check arguments for null
        /// </summary>
        private static void CheckConfiguration(CoreApiConfiguration coreApiConfiguration)
        {
            if (coreApiConfiguration == null)
            {
                // The check covers only the configuration itself and its ProxyServerConfiguration;
                // nested members are not checked here.
                throw new ArgumentNullException("coreApiConfiguration", "CoreApiConfiguration is null");
            }

            if (coreApiConfiguration.ProxyServerConfiguration == null)
            {
                throw new ArgumentException("ProxyServerConfiguration is null", "coreApiConfiguration");
            }
        }

        /// <summary>
        /// Checks if network filtering is running
        /// </summary>
        private bool IsStarted(CoreApiConfiguration oldCoreApiConfiguration)
        {           
            Logger.Info("[CoreApi.IsStarted] We need to restart proxy server");
            // Running means a proxy exists and reports started, and the stored configuration is
            // present and complete. Failing any one of these makes a reload a no-op that only logs
            // a warning.
            if (proxyServer == null ||
                !proxyServer.IsStarted ||
                oldCoreApiConfiguration == null ||
                !oldCoreApiConfiguration.HasAllConfigurations())
            {
                Logger.Info("[CoreApi.IsStarted] Driver is not started");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Filters enabled filtered applications for driver
        /// </summary>
        /// <param name="filteredApplications">FilteredApplications</param>
        /// <returns>FilteredApplications</returns>
        private static List<FilteredApplication> GetEnabledFilteredApplications(List<FilteredApplication> filteredApplications)
        {
            // Where throws ArgumentNullException for a null list. The result is a new list, so
            // callers may extend it freely.
            return filteredApplications.Where(x => x.Enabled).ToList();
        }

        /// <summary>
        /// Gets proxy server properties
        /// </summary>
        private AGProxyServerProperties GetProxyServerProperties()
        {
            // The native call returns a nullable struct. A null result becomes
            // InvalidOperationException, so callers never get a default port of zero.
            var proxyServerProperties = proxyServer.GetProxyServerProperties();
            if (proxyServerProperties == null)
            {
                throw new InvalidOperationException("Can't get proxy properties");
            }

            return proxyServerProperties.Value;
        }

        /// <summary>
        /// Is driver type or state (change enabled/disabled).
        /// Compare two driver ojects but not create new
        /// </summary>
        private bool IsReloadDriverBinAllowed(DriverConfiguration oldDriverConfiguration, DriverConfiguration newDriverConfiguration)
        {
            // previousDriverPath is set only by InitDriver after it passes the IsEnabled check. An
            // empty value means no driver has been started by this instance, so the full reinstall
            // path is chosen.
            if (string.IsNullOrEmpty(previousDriverPath))
            {
                Logger.Verbose("[CoreApi.IsDriverChangeTypeOrState]. We restart driver, because driver is not installed");
                return true;
            }

            var isReinstallDriver = newDriverConfiguration.DriverType != oldDriverConfiguration.DriverType;
            var isStateChanged = newDriverConfiguration.IsEnabled != oldDriverConfiguration.IsEnabled;
            Logger.Verbose("[CoreApi.IsDriverChangeTypeOrState]. Restart driver result: {0}, new type: {1}, old type: {2}, change state: {3}. new state: {4}, old state: {5}",
                isReinstallDriver,
                oldDriverConfiguration.DriverType, newDriverConfiguration.DriverType,
                isStateChanged,
                oldDriverConfiguration.IsEnabled, newDriverConfiguration.IsEnabled);

            return isReinstallDriver || isStateChanged;
        }

        private void ReloadDriver(DriverConfiguration driverConfiguration, uint proxyListenPort)
        {
            // The uint port is narrowed to ushort, keeping the low 16 bits. Any valid TCP port
            // from 0 to 65535 passes through unchanged.
            driverApi.Reload(driverConfiguration, (ushort)proxyListenPort);
        }

        /// <summary>
        /// Stops driver
        /// </summary>
        private void StopDriver()
        {
            driverApi.Stop();
        }

        #endregion
        #region "Core Stop''
        /// <summary>
        /// Stops network filtering
        /// </summary>
        public void StopNetworkFiltering()
        {
            // Safe to call when nothing is running: proxyServer is only closed if it is set, and
            // it is nulled afterwards so a second call skips it. StopDriver is always called.
            lock (lockObject)
            {
                try
                {
                    Logger.Info("[CoreApi.StopNetworkFiltering] Stop network filtering");

                    if (proxyServer != null)
                    {
                        proxyServer.Close();
                        proxyServer = null;
                    }

                    StopDriver();

                    NetworkAddressChangedNotifier.ClickedLinksInterceptionComparer();
                    NetworkAddressChangedNotifier.RemoveDnsChangedHandler(OnNetworkAddressChanged);

                    Logger.Info("[CoreApi.StopNetworkFiltering] End of stop network filtering");
                }
                catch (Exception e)
                {
                    Logger.Error("[CoreApi.StopNetworkFiltering] Exception: {0}", e);
                    throw;
                }
            }
        }
        #endregion
        #region UpdateCurrentFilteringConfiguration
        /// <summary>
        /// Updates current filtering configuration from core with specified one
        /// </summary>
        public void UpdateCurrentFilteringConfiguration(FilteringConfiguration filteringConfiguration)
        {
            lock (lockObject)
            {
                try
                {
                    Logger.Info("[CoreApi.UpdateCurrentFilteringConfiguration] Update filtering configuration");

                    //filtering configure is allowed only when proccess has been started:
                    if (proxyServer == null ||
                        !proxyServer.IsStarted ||
                        !coreApiConfiguration.HasAllConfigurations())
                    {
                        Logger.Info("[CoreApi.UpdateCurrentFilteringConfiguration] Driver is not started");
                        return;
                    }

                    if (filteringConfiguration == null)
                    {
                        throw new ArgumentNullException("filteringConfiguration",
                            "Core configuration cannot be null");
                    }

                    // Only the stored configuration changes; the running proxy server is not
                    // reconfigured by this method.
                    coreApiConfiguration.ProxyServerConfiguration.FilteringConfiguration = filteringConfiguration;

                    Logger.Info("[CoreApi.UpdateCurrentFilteringConfiguration] End of update filtering configuration");
                }
                catch (Exception e)
                {
                    Logger.Error("[CoreApi.UpdateCurrentFilteringConfiguration] Exception: {0}", e);
                    throw;
                }
            }
        }
        #endregion
        #region "Don't modify"

        /// <summary>
        /// Starts and configures proxy server
        /// </summary>
        /// <param name="coreApiConfiguration">Core API configuration</param>
        private AGProxyServerProperties InitProxyServer(CoreApiConfiguration coreApiConfiguration)
        {
            // The field is assigned before Start. If Start or InitNfHandlerOptions throws,
            // StopNetworkFiltering in the caller can still find and close this instance.
            proxyServer = new ProxyServer(coreApiConfiguration.ProxyServerConfiguration, coreApiConfiguration.ProxyServerCallbackConfiguration);

            driverApi.InitNfHandlerOptions(coreApiConfiguration.DriverConfiguration);
            proxyServer.Start();

            return GetProxyServerProperties();
        }

        /// <summary>
        /// Starts driver and configure it
        /// </summary>
        /// <param name="driverConfiguration">DriverConfiguration</param>
        /// <param name="proxyListenPort">Proxy port</param>
        private void InitDriver(DriverConfiguration driverConfiguration, uint proxyListenPort)
        {
            // Returning here leaves previousDriverPath unchanged. A later reload that enables the
            // driver then takes the reinstall path through IsReloadDriverBinAllowed.
            if (!driverConfiguration.IsEnabled)
            {
                Logger.Info("[CoreApi.InitDriver] Driver is not enabled. Driver will not be used");
                return;            
            }

            //try ws secure driver type
            var driverType = driverConfiguration.DriverType;
            // When ApplicationUtils.IsTdiAllowed is false, the Standard type is replaced by
            // WsSecure, and every following step uses the substituted type.
            if (!ApplicationUtils.IsTdiAllowed && driverType == DriverType.Standard)
            {
                Logger.Warn("TDI driver type is not allowed for Windows Vista");
                driverType = DriverType.WsSecure;
            }

            var driverPath = extendedDriverInstaller.GetDriverName(driverType);

            // The path comes from GetDriverName unless ShouldReinstall requests a reinstall; in
            // that case Install supplies the path that is stored and then passed to Start.
            if (extendedDriverInstaller.ShouldReinstall(driverType))
            {
                Logger.Info("[CoreApi.InitDriver] Reinstall driver type: {0}", driverType);
                driverPath = extendedDriverInstaller.Install(driverType);
            }

            previousDriverPath = driverPath;

            //set local api host ip addresses if they are not set
            SetStaticLocalApiHostIpAddress(driverConfiguration);

            driverApi.Start(previousDriverPath, driverConfiguration, (ushort)proxyListenPort);

            //subscribe on network properties changing
            SubscribeOnNetworkPropertiesChange(driverConfiguration);

            extendedDriverInstaller.DeleteUnusedDriverFileIfNeeded();
        }

        private void SetStaticLocalApiHostIpAddress(DriverConfiguration driverConfiguration)
        {
            // A configuration that already carries addresses is left as it is. Otherwise it
            // receives the cached list, which is resolved only when the cache is null or empty.
            if (driverConfiguration.LocalApiHostIpAddresses != null && driverConfiguration.LocalApiHostIpAddresses.Count > 0)
            {
                //we already set upper addresses. all will be good
                return;
            }

            if (localApiHostLastIpAddresses == null || !localApiHostLastIpAddresses.Any())
            {
                localApiHostLastIpAddresses = GetLocalApiHostIpAddresses();
            }

            // This assigns the cached List reference itself. UpdateNetworkProps later replaces the
            // cache with a new list rather than modifying this one.
            driverConfiguration.LocalApiHostIpAddresses = localApiHostLastIpAddresses;
        }

        /// <summary>
        /// Subscribe on network properties changing
        /// </summary>
        /// <param name="driverConfiguration">DriverConfiguration</param>
        private void SubscribeOnNetworkPropertiesChange(DriverConfiguration driverConfiguration)
        {
            //check already subscribed
            if (Equals(coreApiConfiguration.DriverConfiguration?.DnsProxyPorts, driverConfiguration.DnsProxyPorts))
            {
                Logger.Verbose("[CoreApi.SubscribeOnNetworkPropertiesChange] Already subscribed");
                return;
            }

            Logger.Verbose("[CoreApi.SubscribeOnNetworkPropertiesChange] Subscribe on them. dns ports: {0}", driverConfiguration.DnsProxyPorts);

            // Non-empty DnsProxyPorts detach OnNetworkAddressChanged from NetworkChange, and empty
            // ports attach it. In both cases the core is then told that DNS settings changed.
            var isIcsEnabled = !driverConfiguration.DnsProxyPorts.IsEmpty();

            if (isIcsEnabled)
            {
                NetworkChange.NetworkAddressChanged -= OnNetworkAddressChanged;
            }
            else
            {
                //DNS servers are changed when modem connection is changed.
                //To handle this situation we will use NetworkChange.NetworkAddressChanged event 
                //because it is raised after settings are changed.
                NetworkChange.NetworkAddressChanged += OnNetworkAddressChanged;
            }

            ProxyUtils.DnsChangedNotify();
        }

        /// <summary>
        /// Registers core rule
        /// </summary>
        public void AddRule(string ruleText)
        {
            lock(lockObject)
            {
                try
                {
                    //if proxyserver is not started yet we just return
                    if (proxyServer == null)
                    {
                        Logger.Info("[CoreApi.AddRule] CoreApi is not started. Core api is null");
                        return;
                    }

                    Logger.InfoBeforeCall();

                    // The lock held above keeps proxyServer from being closed or replaced while
                    // the rule is being added.
                    ProxyServer_INativeBrowserApi_.AddRule(ruleText);

                    Logger.InfoAfterCall();
                }
                catch (Exception e)
                {
                    Logger.Error("[CoreApi.AddRule] Exception: {0}", e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Removes rule from core
        /// </summary>
        public void RemoveRule(string ruleText)
        {
            lock(lockObject)
            {
                try
                {
                    //if proxyserver is not started yet we just return
                    if (proxyServer == null)
                    {
                        Logger.Info("[CoreApi.RemoveRule] CoreApi is not started. Core api is null");
                        return;
                    }

                    Logger.InfoBeforeCall();

                    ProxyServer_INativeBrowserApi_.RemoveRule(ruleText);

                    Logger.InfoAfterCall();
                }
                catch (Exception e)
                {
                    Logger.Error("[CoreApi.RemoveRule] Exception: {0}", e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Checks url is filtered or not
        /// </summary>
        public AGPFIsFilteredResult IsFiltered(string url, string appName, out string whiteListRule)
        {
            lock(lockObject)
            {
                try
                {
                    // The out parameter is assigned before any return, because C# requires it on
                    // every path. Callers get null together with ResultError when the proxy is not
                    // running.
                    whiteListRule = null;

                    if (proxyServer == null)
                    {
                        Logger.Info("[CoreApi.IsFiltered] CoreApi is not started. Core api is null");
                        return AGPFIsFilteredResult.ResultError;
                    }

                    Logger.Verbose("[CoreApi.IsFiltered] call method IProxyServer.IsFiltered from core");

                    // The whitelist rule set by the proxy flows straight back to the caller
                    // through the out parameter.
                    var result = ProxyServer_INativeBrowserApi_.IsFiltered(url, appName, out whiteListRule);

                    Logger.Verbose("[CoreApi.IsFiltered] End of calling method IProxyServer.IsFiltered from core. " + 
                        "Params: url = {0}, getResult = {1}", url, result);

                    return result;
                }
                catch (Exception e)
                {
                    Logger.Error("[CoreApi.IsFiltered] Exception: {0}", e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Inverts state of domain filtering
        /// </summary>
        public string ChangeFilteringState(string domain, bool state)
        {
            lock(lockObject)
            {
                try
                {
                    //if proxyserver is not started yet we just return null string
                    if (proxyServer == null)
                    {
                        Logger.Info("[CoreApi.ChangeFiteringState] CoreApi is not started. Core api is null");
                        // Returns null when stopped, so callers cannot tell a stopped core apart
                        // from a call that produced no rule.
                        return null;
                    }

                    Logger.InfoBeforeCall();

                    var resultRule = ProxyServer_INativeBrowserApi_.ChangeFilteringState(domain, state);

                    Logger.InfoAfterCall();

                    return resultRule;
                }
                catch (Exception e)
                {
                    Logger.Error("[CoreApi.ChangeFilteringState] Exception: {0}", e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets CA certificate that was uses to sign target site certificates
        /// </summary>
        public CACertificate GetOriginalCaCertificate(string domain, int port, string appName)
        {
            lock(lockObject)
            {
                try
                {
                    //if proxyserver is not started yet we just return null
                    if (proxyServer == null)
                    {
                        Logger.Info("[CoreApi.GetOriginalCaCertificate] CoreApi is not started. Core api is null");
                        // A stopped core yields null here instead of throwing.
                        return null;
                    }

                    Logger.InfoBeforeCall();

                    var result = ProxyServer_INativeBrowserApi_.GetOriginalCaCertificate(domain, port, appName);

                    Logger.InfoAfterCall();

                    return result;
                }
                catch (Exception e)
                {
                    Logger.Error("[CoreApi.GetOriginalCaCertificate] Exception: {0}", e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Checks rule applying
        /// </summary>
        public bool IsRuleApplied(string url, string ruleText)
        {
            lock(lockObject)
            {
                try
                {
                    if (proxyServer == null)
                    {
                        Logger.Info("[CoreApi.IsRuleApplied] CoreApi is not started. Core api is null");
                        // False is returned both when the rule does not apply and when the proxy
                        // is not running.
                        return false;
                    }

                    Logger.InfoBeforeCall();

                    var isApplied = ProxyServer_INativeBrowserApi_.IsRuleApplied(url, ruleText);

                    Logger.InfoAfterCall();

                    return isApplied;
                }
                catch (Exception e)
                {
                    Logger.Error("[CoreApi.IsRuleApplied] Exception: {0}", e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Initializes core
        /// </summary>
        public void InitCore(CoreConfiguration coreConfiguration)
        {
            lock(lockObject)
            {
                Logger.InfoBeforeCall();
                // Init and DeInit are serialized with filtering start and stop through the same
                // lockObject.
                CoreLibs.Init(coreConfiguration);
                Logger.InfoAfterCall();
            }
        }

        /// <summary>
        /// Deinitializes core
        /// </summary>
        public void DeInitCore()
        {
            lock (lockObject)
            {
                Logger.InfoBeforeCall();
                CoreLibs.DeInit();
                Logger.InfoAfterCall();
            }
        }

        /// <summary>
        /// Returns value of userscript's gm property
        /// </summary>
        public string GetUserscriptGmProperty(string userscriptName, string gmPropertyName)
        {
            // The userscript storage calls below go straight to GMStorage without taking
            // lockObject and do not depend on the proxy running.
            return GMStorage.GetUserscriptGmProperty(userscriptName, gmPropertyName);
        }

        /// <summary>
        /// Sets userscript's gm property
        /// </summary>
        public void SetUserscriptGmProperty(string userscriptName, string gmPropertyName, string gmPropertyValue)
        {
            GMStorage.SetUserscriptGmProperty(userscriptName, gmPropertyName, gmPropertyValue);
        }

        /// <summary>
        /// Deletes userscript's gm property
        /// </summary>
        public void DeleteUserscriptGmProperty(string userscriptName, string gmPropertyName)
        {
            GMStorage.DeleteUserscriptGmProperty(userscriptName, gmPropertyName);
        }

        /// <summary>
        /// Deletes all userscript's gm properties
        /// </summary>
        public void DeleteAllUserscriptGmProperties(string userscriptName)
        {
            GMStorage.DeleteAllUserscriptGmProperties(userscriptName);
        }

        /// <summary>
        /// Gets list of userscripts
        /// </summary>
        public List<string> GetUserscripts()
        {
            return GMStorage.GetUserscripts();
        }

        /// <summary>
        /// Gets all userscript's gm properties
        /// </summary>
        public Dictionary<string, string> GetGmProperties(string userscriptName)
        {
            return GMStorage.GetGmProperties(userscriptName);
        }

        /// <summary>
        /// Delete all userscripts's gm properties
        /// </summary>
        public void DeleteAllUserscriptsGmProperties()
        {
            GMStorage.DeleteAllUserscriptsGmProperties();
        }

        /// <summary>
        /// Inits logger
        /// </summary>
        /// <param name="logLevel">Logging level</param>
        public void InitLogger(AGLoggerApi.LogLevel logLevel)
        {
            // The log level is set first, then the logger is attached using the core libraries'
            // DLL path from the singleton provider.
            CoreLoggerAdapter.Init(logLevel);
            CoreLoggerAdapter.SetLogger(CoreLibsDllProvider.Instance.LibsDllPath);
        }

        /// <summary>
        /// Sets developer mode flags
        /// </summary>
        public void SetDeveloperModeFlags(AGDeveloperModeFlags developerModeFlags, bool isEnabled)
        {
            if (isEnabled)
            {
                // The flags accumulate across calls, and the full combined value is sent to the
                // core each time. For example, with stored bits 0101, enabling 0010 gives 0111,
                // and then disabling 0100 gives 0011.
                this.developerModeFlags |= developerModeFlags;
            }
            else
            {
                this.developerModeFlags &= ~developerModeFlags;
            }

            CoreLibs.SetDeveloperModeFlags(this.developerModeFlags);
        }

        /// <summary>
        /// Gets basic white list rule with domain
        /// </summary>
        /// <param name="domain">Domain</param>
        /// <returns>Basic white list rule for this domain</returns>
        public string BasicWhitelistRuleWithDomain(string domain)
        {
            return ProxyUtils.BasicWhitelistRuleWithDomain(domain);
        }

        /// <summary>
        /// Gets domain from white list rule
        /// </summary>
        /// <param name="ruleText">White list rule</param>
        /// <returns>Domain from rule</returns>
        public string GetWhitelistRuleDomain(string ruleText)
        {
            return ProxyUtils.GetWhitelistRuleDomain(ruleText);
        }

        /// <summary>
        /// Sets unhandled exception configuration
        /// </summary>
        /// <param name="unhandledExceptionConfiguration">IUnhandledExceptionConfiguration</param>
        public void SetUnhandledExceptionConfiguration(IUnhandledExceptionConfiguration unhandledExceptionConfiguration)
        {
            // Same two-step order as InitLogger: configure the handler first, then register it
            // against the core libraries' DLL path.
            CoreExceptionHandler.Init(unhandledExceptionConfiguration);
            CoreExceptionHandler.SetUnhandledExceptionConfiguration(CoreLibsDllProvider.Instance.LibsDllPath);
        }

        /// <summary>
        /// Resolves host
        /// </summary>
        public List<IPAddress> ResolveHost(string host)
        {
            // Returns null rather than an empty list when there is no internet.
            // GetLocalApiHostIpAddresses treats both null and empty as failure.
            if (!InternetUtils.CheckInternetAvailabilityExt())
            {
                Logger.Verbose("[CoreApi.ResolveHost] No internet");
                return null;
            }
            
            return ProxyUtils.ResolveHost(host);
        }

        private void OnNetworkAddressChanged(object sender, EventArgs args)
        {
            // Raised from network change events, possibly on another thread. The lock inside
            // UpdateNetworkProps serializes it with start, stop and reload.
            UpdateNetworkProps();
        }

        /// <summary>
        /// Updates DNS proxy info and hosts info
        /// </summary>
        private void UpdateNetworkProps()
        {
            lock (lockObject)
            {
                Logger.InfoBeforeCall();

                // The core is told about the DNS change even when the resolved addresses turn out
                // to be unchanged.
                ProxyUtils.DnsChangedNotify();

                var hostIpAddresses = GetLocalApiHostIpAddresses();

                //we must not consider ip addresses order in the list
                if (CollectionUtils.CollectionsEquals(localApiHostLastIpAddresses, hostIpAddresses))
                {
                    Logger.Verbose("[CoreApi.UpdateNetworkProps] resolved ip addresses not changed");
                    //nothing changed. we don't need send messages.
                    return;
                }
                // The cache is updated before the configuration check, so a change seen while
                // filtering is stopped is still picked up by the next
                // SetStaticLocalApiHostIpAddress.
                localApiHostLastIpAddresses = hostIpAddresses;

                if (!coreApiConfiguration.HasAllConfigurations())
                {
                    Logger.Verbose("[CoreApi.UpdateNetworkProps] Network filtering is not enabled. Not set addresses");
                    return;
                }
                
                coreApiConfiguration.DriverConfiguration.LocalApiHostIpAddresses = hostIpAddresses;

                //set an addresse in driver
                var message = new LocalApiHostAddressesChangedMessage();
                // Published asynchronously while lockObject is held. A handler therefore does not
                // run inside this call, and any lock it takes later does not block the publish.
                hub.PublishAsync(message);

                Logger.InfoAfterCall();
            }
        }

        /// <summary>
        /// Gets local api host ip addresses
        /// </summary>
        /// <returns>List of addresses</returns>
        private List<IPAddress> GetLocalApiHostIpAddresses()
        {
            var defaultFilteringSettings = coreApiUtils.GetDefaultFilteringSettings();

            // Resolution returns null with no internet or an empty list on failure. Either way the
            // hard-coded addresses from the default settings are used instead, so a non-null list
            // is expected.
            var ip = ResolveHost(defaultFilteringSettings.DefaultInjectionsHost);
            
            if (ip == null || ip.Count == 0)
            {
                ip = defaultFilteringSettings.HardcodedLocalApiIps;
            }

            return ip;
        }
        #endregion
        
        /// <summary>
        /// IProxyServerHelpers
        /// </summary>
        private IProxyServerHelpers ProxyServerHelpers
        {
            get
            {
                // The lock covers only reading the field. GetSpeculativeRequestStatus then calls
                // the helper outside the lock.
                lock (lockObject)
                {
                    return proxyServer as IProxyServerHelpers;
                }
            }
        }

        public AGRequestStatus? GetSpeculativeRequestStatus(RequestProcessedEventArgs eventArgs, string ruleText)
        {
            // Yields null when the proxy is not running or does not implement IProxyServerHelpers.
            return ProxyServerHelpers?.GetSpeculativeRequestStatus(eventArgs, ruleText);
        }
        /// <summary>
        /// Updates filtered applications of the driver by IOCTL and closes connections of changed applications
        /// </summary>
        /// <param name="driverConfiguration">DriverConfiguration</param>
        private void InitDriverOptions(DriverConfiguration driverConfiguration)
        {
            lock (lockObject)
            {
                Logger.Verbose("[CoreApi.InitDriverOptions] After restarting driver and proxy servers, " + Environment.NewLine +
                               "we need to send closing all connections from old proxy server paths.");

                // Despite the variable names, these are the incoming lists from the new
                // configuration. The ones read below from the stored configuration are the
                // currently applied lists.
                var oldFilteredApps = driverConfiguration.FilteredApplications;
                var oldNotFilteredApps = driverConfiguration.NotFilteredApplications;                
                // Union without a comparer uses default equality, while the difference computed
                // below uses the injected FilteredApplication comparer.
                var oldFilteredNotFilteredAppsConcat = oldFilteredApps.Union(oldNotFilteredApps).ToList();

                var currentDriverConfiguration = coreApiConfiguration.DriverConfiguration;
                var oldfApps = currentDriverConfiguration.FilteredApplications;
                var oldnfApps = currentDriverConfiguration.NotFilteredApplications;                
                var fApps = oldfApps.Union(oldnfApps).ToList();   

                // Read from the running proxy, so the driver is reloaded on the port that is
                // already in use.
                var oldProxyServerProperties = GetProxyServerProperties();

                //store new collections in the current driver configuration
                currentDriverConfiguration.FilteredApplications = oldFilteredApps;
                currentDriverConfiguration.NotFilteredApplications = oldNotFilteredApps;                
                ReloadDriver(currentDriverConfiguration, oldProxyServerProperties.proxyListenPort);

                driverApi.InitNfHandlerOptions(currentDriverConfiguration);
                
                // get changes - compare new list with old.
                var filteredAppsOnlyInNewList = CloseFilteredApplicationConnections(oldFilteredNotFilteredAppsConcat, fApps);                

                // Passes false, so the matching selector is used instead of the tracked one used
                // at start and full reload.
                CloseFilteredApplicationConnections(filteredAppsOnlyInNewList, false);

                Logger.Verbose("[CoreApi.InitDriverOptions] change applications count = {0}", filteredAppsOnlyInNewList?.Count);
            }
        }

        // gets applications that are present in only one of the lists
        private List<FilteredApplication> CloseFilteredApplicationConnections(List<FilteredApplication> newApps, List<FilteredApplication> oldApps)
        {
            // Except uses the injected comparer, so two entries count as equal exactly when the
            // comparer says so. The result keeps entries that appear in only one of the two lists.
            var filteredAppsOnlyInNewList = newApps.Except(oldApps, filteredApplicationsEqualityComparer);
            var filteredAppsOnlyInOldList = oldApps.Except(newApps, filteredApplicationsEqualityComparer);

            return filteredAppsOnlyInNewList.Union(filteredAppsOnlyInOldList).ToList();
        }

        /// <summary>
        /// The ?. skips a null installer. CoreLibs.DeInit is called here without lockObject, unlike
        /// DeInitCore.
        /// </summary>
        public void Dispose()
        {
            ((IDisposable)extendedDriverInstaller)?.Dispose();

            //free resources
            CoreLibs.DeInit();
        }
    }
}
