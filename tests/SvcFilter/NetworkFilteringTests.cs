/*
 * One NetworkFilteringService is built over Fake dependencies, and only the settings getters and
 * configuration creation are answered. The test calls Start and then Stop(true) inside a using
 * block, so the service is disposed afterwards. Status is checked after each step, along with the
 * calls recorded on the core and DNS fakes.
 */
using System.Linq;
using NUnit.Framework;
using Sollenix.Commons.Model.Enums;
using Sollenix.Core.Api.ProxyServer.Configs;
using Sollenix.CoreApi.Api;
using Sollenix.CoreApi.Driver;
using Sollenix.DnsApi.Api;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.BrowserApi;
using Sollenix.Service.Certificate;
using Sollenix.Service.Core;
using Sollenix.Service.Crlite;
using Sollenix.Service.Dns;
using Sollenix.Service.Filtering;
using Sollenix.Service.Safebrowsing;
using Sollenix.Service.Session;
using Sollenix.Service.Settings;
using SolleNix.CrashReporter;
using SolleNix.Utils.Client;
using TinyMessenger;

namespace Sollenix.Tests.SvcFilter
{
    /// <summary>
    /// Protection on and off (ApplicationService's start and stop of network filtering): NetworkFilteringService hands
    /// the current core configuration to the core API and reports its state; DNS filtering stays off while its
    /// settings are off.
    /// </summary>
    [TestFixture]
    public class NetworkFilteringTests
    {
        [Test]
        public void ProtectionStartsAndStopsTheCoreFiltering()
        {
            var core = new Fake<ICoreApi>();
            var dns = new Fake<IDnsApi>();
            // The proxy section is set because this configuration is what the core receives.
            var configuration = new CoreApiConfiguration { ProxyServerConfiguration = new ProxyServerConfiguration() };
            var coreConfiguration = new Fake<ICoreApiConfigurationService>();
            // Creation returns this one object, so the SameAs check at start proves it reaches the
            // core unchanged.
            coreConfiguration.Answers["CreateCurrentCoreApiConfiguration"] = configuration;
            var network = new Fake<INetworkConfigurationService>();
            network.Answers["get_NetworkSettings"] = new NetworkSettings();
            var general = new Fake<IGeneralSettingsService>();
            general.Answers["get_GeneralSettings"] = new GeneralSettings();
            var dnsSettings = new Fake<IDnsSettingsService>();
            // The default DNS settings leave DNS filtering off.
            dnsSettings.Answers["get_DnsSettings"] = new DnsSettings();
            var advanced = new Fake<IWindowsAdvancedSettingsService>();
            advanced.Answers["GetWindowsAdvancedSettings"] = new WindowsAdvancedSettings();

            // Dependencies with no answer return null or default values.
            using (var service = new NetworkFilteringService(new TinyMessengerHub(), new Fake<ICommunicationService>().Object, core.Object,
                       coreConfiguration.Object, dns.Object, new Fake<IDnsApiConfigurationService>().Object, dnsSettings.Object,
                       new Fake<IProtectionSettingsService>().Object, network.Object, general.Object, new Fake<ICrashReportService>().Object,
                       new Fake<IBrowserApi>().Object, new Fake<ICertificateService>().Object, new Fake<ISafebrowsingService>().Object,
                       new Fake<ICrliteService>().Object, advanced.Object, new Fake<IWorkSessionService>().Object,
                       new Fake<IDriverManagementService>().Object))
            {
                // The checks run right after Start without WaitFor, so the status and the core
                // call are in place when Start returns.
                service.Start();
                Assert.That(service.Status, Is.EqualTo(FilteringStatus.Started));
                Assert.That(core.Calls.Single(c => c.MethodName == "StartNetworkFiltering").Args[0], Is.SameAs(configuration));
                // The DNS API never received a start call.
                Assert.That(dns.Calls.Select(c => c.MethodName), Has.No.Member("StartDnsFiltering"));

                service.Stop(true);
                Assert.That(service.Status, Is.EqualTo(FilteringStatus.Stopped));
                // Has.Member checks only that the core was told to stop, not how many times.
                Assert.That(core.Calls.Select(c => c.MethodName), Has.Member("StopNetworkFiltering"));
            }
        }
    }
}
