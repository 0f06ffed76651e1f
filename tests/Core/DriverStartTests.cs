using System.Collections.Generic;
using NUnit.Framework;
using Sollenix.CoreApi.Driver;
using Sollenix.CoreApi.Driver.Configuration;

namespace Sollenix.Tests.Core
{
    /// <summary>
    /// The driver job as 031 registers it: CoreApi's DriverApi starts the filtering driver through
    /// DriverManagementService and NfRulesApi over the native driver API (032 DriverApi, the stand-in library here),
    /// sends its rules, reloads them and stops.
    /// </summary>
    [TestFixture, NonParallelizable]
    public class DriverStartTests
    {
        [Test]
        public void DriverStartsReloadsAndStopsThroughTheNativeDriverApi()
        {
            var nativeDriverApi = new Sollenix.Core.Driver.DriverApi();
            using (var installer = new SolleNixDriverInstaller())
            using (var service = new DriverManagementService(nativeDriverApi, installer))
            {
                var driverApi = new DriverApi(service, new NfRulesApi(nativeDriverApi, service));
                var configuration = new DriverConfiguration { IsEnabled = true, DriverMode = Sollenix.Core.Api.Driver.DriverMode.ProxyMode, DnsProxyPorts = Sollenix.Core.Api.Driver.DnsProxyPorts.Empty, FilteredApplications = new List<Sollenix.Core.Api.Driver.FilteredApplication>() };

                Assert.DoesNotThrow(() => driverApi.Start("driver", configuration, 3128));
                Assert.DoesNotThrow(() => driverApi.Reload(configuration, 3129));
                driverApi.Stop();
            }
        }
    }
}
