using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using NUnit.Framework;
using SolleNix.Utils.Base.DriverInstaller;
using SolleNix.Utils.Base.Utils;
using Sollenix.Core;
using Sollenix.Core.Api.Driver;
using Sollenix.Core.Api.ProxyServer;
using Sollenix.Core.Api.ProxyServer.Configs;
using Sollenix.Core.Api.ProxyServer.EventArgs;
using Sollenix.Core.Api.ProxyServer.Exceptions;
using Sollenix.CoreApi;
using Sollenix.CoreApi.AdapterClassComparison;
using Sollenix.CoreApi.Api;
using Sollenix.CoreApi.Driver;
using Sollenix.CoreApi.Driver.Configuration;
using TinyIoC;
using TinyMessenger;
using static Sollenix.Core.AGApi.AGCApi;
using static Sollenix.Core.AGApi.AGNFApi;

namespace Sollenix.Tests.Core
{
    /// <summary>
    /// The core API's filtering start / reload / stop as the service calls it, over the native proxy stand-in
    /// (libSollenixCore.so) and the IP helper stand-in. The driver stays disabled; the two driver services that
    /// have no implementation in the tree (DriverManagementService needs the third-party KnownServiceNames,
    /// Sollenix.Core.Driver.IDriverApi has none) are the test's own.
    /// </summary>
    [TestFixture, NonParallelizable]
    public class CoreApiFilteringTests
    {
        private class DriverServices : IDriverManagementService, Sollenix.Core.Driver.IDriverApi
        {
            public int HandlerOptionsSet;
            public InstalledDriver InstalledDriver => InstalledDriver.None;
            public event EventHandler<InstalledDriver> DriverInstalled { add { } remove { } }
            public void Stop() { }
            public NF_STATUS Init(DriverType driverType) => throw new InvalidOperationException("the driver is disabled");
            public void InitNfHandlerOptions(INfHandlerConfiguration configuration) => HandlerOptionsSet++;
            public bool IsTorBrowser(FilteredApplication application) => false;
            public bool IsTorBrowser(string appPath) => false;
            public void StartDriverInstalledMonitor() { }
            public void StopDriverInstalledMonitor() { }
            public uint SetTcpTimeout(uint timeout) => 0;
            public NF_STATUS DeleteRules() => default(NF_STATUS);
            public NF_RULE_EX CreateNfRule(NF_FILTERING_FLAG flag, ProtocolType protocol, NF_DIRECTION direction, ushort remotePort = 0,
                int localProxyProcessId = 0, string processName = null, int pid = 0, AddressFamily addressFamily = AddressFamily.Unspecified,
                IpAddressWithNetworkMask remoteIpAddressWithNetworkMask = null, IpAddressWithNetworkMask localIpAddressWithNetworkMask = null,
                byte[] redirectTo = null, ushort localPort = 0) => default(NF_RULE_EX);
            public NF_STATUS AddNfRules(List<NF_RULE_EX> rules) => default(NF_STATUS);
            public void Dispose() { }
        }

        private class Callbacks : IProxyServerCallbackConfiguration
        {
            public AGFilterAction OnNewConnection(object sender, NewConnectionEventArgs args) => AGFilterAction.Pass;
            public void OnBeforeRequest(object sender, BeforeRequestEventArgs args) { }
            public void OnRequestProcessed(object sender, RequestProcessedEventArgs args) { }
            public void OnHtmlElementRemoved(object sender, HtmlElementRemovedEventArgs args) { }
            public void OnCookieModified(object sender, CookieModifiedEventArgs args) { }
            public AGCertificateEventAction OnCertificate(object sender, CertificateEventArgs args) => AGCertificateEventAction.Allow;
            public void OnTlsInfo(object sender, TlsInfoEventArgs args) { }
            public void OnBrowserApiRequest(object sender, BrowserApiRequestEventArgs args) { }
            public void OnHostAddressUpdated(object sender, HostAddressUpdatedEventArgs args) { }
            public void OnSessionClosed(object sender, SessionClosedEventArgs args) { }
            public void OnDnsMessage(object sender, DnsMessageEventArgs args) { }
        }

        private static CoreApiConfiguration Configuration(int listenPort)
        {
            return new CoreApiConfiguration
            {
                ProxyServerConfiguration = new ProxyServerConfiguration { ListenAddress = "127.0.0.1", ListenPort = listenPort, ManualProxyPort = listenPort },
                ProxyServerCallbackConfiguration = new Callbacks(),
                DriverConfiguration = new DriverConfiguration
                {
                    IsEnabled = false,
                    DriverType = DriverType.WsSecure,
                    FilteredApplications = new List<FilteredApplication>(),
                    NotFilteredApplications = new List<FilteredApplication>(),
                    LocalApiHostIpAddresses = new List<IPAddress> { IPAddress.Loopback },
                },
            };
        }

        private static CoreApi.Api.CoreApi CreateCoreApi(DriverServices driverServices, ITinyMessengerHub hub)
        {
            CoreEqualsHelper.RegisterEqualityComparers();
            var driverApi = new Sollenix.CoreApi.Driver.DriverApi(driverServices, new NfRulesApi(driverServices, driverServices));
            return new CoreApi.Api.CoreApi(driverApi, new SolleNixDriverInstaller(), (CoreLibsDllProvider)CoreLibsDllProvider.Instance, hub,
                TinyIoCContainer.Current.Resolve<IEqualityComparer<FilteredApplication>>(),
                (ProxyServerConfigurationEqualityComparer)TinyIoCContainer.Current.Resolve<IEqualityComparer<ProxyServerConfiguration>>());
        }

        private static bool IsListening(int port)
        {
            using (var client = new TcpClient())
            {
                try
                {
                    client.Connect(IPAddress.Loopback, port);
                    return true;
                }
                catch (SocketException)
                {
                    return false;
                }
            }
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Test]
        public void StartReloadAndStopMoveTheProxyListener()
        {
            var driverServices = new DriverServices();
            var hub = new TinyMessengerHub();
            var restarts = 0;
            hub.Subscribe<ProxyServerRestartingMessage>(m => restarts++);
            var coreApi = CreateCoreApi(driverServices, hub);
            int firstPort = FreePort(), secondPort = FreePort();

            coreApi.StartNetworkFiltering(Configuration(firstPort));
            Assert.IsTrue(IsListening(firstPort), "the proxy listens after the start");

            coreApi.ReloadNetworkFiltering(Configuration(firstPort), false);
            Assert.AreEqual(0, restarts, "an equal configuration does not restart the proxy");

            coreApi.ReloadNetworkFiltering(Configuration(secondPort), false);
            Assert.AreEqual(1, restarts);
            Assert.IsTrue(IsListening(secondPort), "the new proxy listens on the new port");
            Assert.IsFalse(IsListening(firstPort), "the old proxy is closed");

            coreApi.StopNetworkFiltering();
            Assert.IsFalse(IsListening(secondPort), "nothing listens after the stop");
            Assert.AreEqual(2, driverServices.HandlerOptionsSet, "handler options are set before each proxy start");
        }

        [Test]
        public void StartFailingAtTheDriverClosesTheStartedProxy()
        {
            var coreApi = CreateCoreApi(new DriverServices(), new TinyMessengerHub());
            var port = FreePort();
            var configuration = Configuration(port);
            configuration.DriverConfiguration.IsEnabled = true;

            // The driver install goes to the tools program, which has no driver to install here.
            Assert.Throws<StartDriverFailedException>(() => coreApi.StartNetworkFiltering(configuration));
            Assert.IsFalse(IsListening(port), "a failed start tears the proxy down again");
        }

        [Test]
        public void StartOnABusyPortFailsAndLeavesNothingRunning()
        {
            var busy = new TcpListener(IPAddress.Loopback, 0);
            busy.Start();
            try
            {
                var port = ((IPEndPoint)busy.LocalEndpoint).Port;
                var coreApi = CreateCoreApi(new DriverServices(), new TinyMessengerHub());

                Assert.Throws<PortAlreadyInUseException>(() => coreApi.StartNetworkFiltering(Configuration(port)));

                // Not started: a reload is refused without touching anything.
                Assert.DoesNotThrow(() => coreApi.ReloadNetworkFiltering(Configuration(FreePort()), true));
            }
            finally
            {
                busy.Stop();
            }
        }
    }
}
