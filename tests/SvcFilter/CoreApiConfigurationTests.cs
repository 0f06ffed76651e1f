/*
 * Create builds a CoreApiConfigurationService over Fake proxies and answers the getters it reads
 * with settings objects. FillEmpty fills those objects so that nested settings are not null. The
 * network, communication and dev-crash fakes are kept in fields so a test can add answers after
 * Create and inspect the calls afterwards. Each test calls Create, then
 * CreateCurrentCoreApiConfiguration, then checks the proxy and driver parts of the result.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using NUnit.Framework;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.CoreApi.Driver;
using Sollenix.CoreApi.Api;
using Sollenix.DnsApi.Api;
using Sollenix.Global.Model.Enums;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.AdBlocker;
using Sollenix.Service.Models.Model.AdBlocker;
using Sollenix.Service.Applications;
using Sollenix.Core.Api.Driver;
using Sollenix.Commons.Utils.ApplicationMeta;
using Sollenix.Service.Core;
using Sollenix.Service.DomainModels;
using Sollenix.Service.Statistic;
using Sollenix.Service.Settings;
using Sollenix.Service.Userscripts;
using SolleNix.Utils.Client;
using TinyMessenger;

namespace Sollenix.Tests.SvcFilter
{
    /// <summary>
    /// The core configuration NetworkFilteringService hands to the core: CoreApiConfigurationService builds it from
    /// the settings services; the filtering mode picks the manual proxy port and the driver's listener.
    /// </summary>
    [TestFixture]
    public class CoreApiConfigurationTests
    {
        /// <summary>
        /// Replaced on every Create call.
        /// </summary>
        private Fake<INetworkConfigurationService> network;
        private Fake<ICommunicationService> communication;
        private Fake<IDevCrashService> devCrash;

        private CoreApiConfigurationService Create(NetworkSettings networkSettings)
        {
            network = new Fake<INetworkConfigurationService>();
            // Property reads arrive at the proxy as getter methods, so answers are keyed "get_"
            // plus the property name.
            network.Answers["get_NetworkSettings"] = networkSettings;
            communication = new Fake<ICommunicationService>();
            devCrash = new Fake<IDevCrashService>();
            var general = new Fake<IGeneralSettingsService>();
            var generalSettings = new GeneralSettings();
            // Depth 2 fills null settings up to three levels below GeneralSettings.
            FillEmpty(generalSettings, 2);
            general.Answers["get_GeneralSettings"] = generalSettings;
            // DnsFallback and its Exclusions exist before the defaults run. FillEmpty afterwards
            // creates only what is still null, so values set by SetupInitialDefaults are kept.
            var advancedSettings = new WindowsAdvancedSettings { DnsFallback = new DnsFallbackSettings { Exclusions = new RepeatedStringAdvancedSetting() } };
            new WindowsAdvancedSettingsDefaultsService().SetupInitialDefaults(advancedSettings);
            FillEmpty(advancedSettings, 2);
            var advanced = new Fake<IWindowsAdvancedSettingsService>();
            advanced.Answers["GetWindowsAdvancedSettings"] = advancedSettings;
            var subscriptions = new Fake<IFilterSubscriptionStateService>();
            subscriptions.Answers["GetInstalledFilterSubscriptions"] = new List<FilterSubscription>();
            var protection = new Fake<IProtectionSettingsService>();
            var protectionSettings = new ProtectionSettings();
            FillEmpty(protectionSettings, 2);
            protection.Answers["get_ProtectionSettings"] = protectionSettings;
            var userscripts = new Fake<IUserscriptSettingsService>();
            userscripts.Answers["get_UserscriptSettings"] = new UserscriptSettings();
            // The same subscriptions fake answers two methods, so both entries live in one Answers
            // dictionary.
            subscriptions.Answers["GetActiveRulesRaw"] = new List<FilterSubscriptionRulesRaw>();
            var dns = new Fake<IDnsSettingsService>();
            dns.Answers["get_DnsSettings"] = new DnsSettings { SelectedDnsServer = new DnsServerExt() };
            var domains = new Fake<IDomainsListService>();
            domains.Answers["GetDomainsList"] = new DomainsList();
            domains.Answers["GetDefaultHttpsDomainList"] = new List<string>();
            var applications = new Fake<IApplicationsManagementService>();
            // Each application query is answered with an empty list; without an answer it would
            // return null.
            foreach (var method in new[] { "GetNotFilteredApplications", "GetNotRoutedApplications", "GetHttpsFilteredApplications", "GetTrustedRootCertificateAliasesApplications" })
            {
                applications.Answers[method] = new List<Application>();
            }
            var userscriptState = new Fake<IUserScriptStateService>();
            userscriptState.Answers["get_Userscripts"] = new List<Sollenix.Global.Model.Userscripts.UserscriptInfo>();
            // Dependencies with no answers return null for reference types and defaults for value
            // types.
            return new CoreApiConfigurationService(new Fake<ITinyMessengerHub>().Object, network.Object, general.Object,
                advanced.Object, subscriptions.Object, protection.Object, domains.Object,
                applications.Object, communication.Object,
                userscriptState.Object, userscripts.Object, dns.Object,
                new Fake<IDnsApi>().Object, new Fake<IApplicationMetaService>().Object,
                new Fake<IDriverManagementService>().Object, new Fake<IApplicationFactory>().Object,
                new Fake<IToggleGroupMappingService>().Object, new Fake<IProcessPathService>().Object,
                devCrash.Object);
        }

        [Test]
        public void StandardFilteringOpensTheManualProxyPortAndLeavesTheDriverOff()
        {
            // FreePort supplies a port that nothing on loopback was listening on a moment before.
            var service = Create(new NetworkSettings { FilteringMode = FilteringMode.Proxy, SollenixProxyPort = FreePort() });

            var configuration = service.CreateCurrentCoreApiConfiguration(new Sollenix.Core.Api.Certificate.CACertificate(), new DnsProxyPorts());

            // In proxy mode the manual port is the stored one, ListenPort is -1 and the driver
            // stays off.
            Assert.That(configuration.ProxyServerConfiguration.ManualProxyPort, Is.EqualTo(network.Object.NetworkSettings.SollenixProxyPort));
            Assert.That(configuration.ProxyServerConfiguration.ListenPort, Is.EqualTo(-1));
            Assert.That(configuration.DriverConfiguration.IsEnabled, Is.False);
            // The result is also kept as the service's current configuration, as the same object.
            Assert.That(service.CurrentCoreApiConfiguration, Is.SameAs(configuration));
        }

        [Test]
        public void RefusedProxyPortFallsBackToTheDriverListener()
        {
            var service = Create(new NetworkSettings { FilteringMode = FilteringMode.Proxy, SollenixProxyPort = FreePort() });
            // Answers are read when a call arrives, so setting this after Create still makes
            // TryInvokeByProxyPort return true during configuration.
            devCrash.Answers["TryInvokeByProxyPort"] = true;

            var configuration = service.CreateCurrentCoreApiConfiguration(new Sollenix.Core.Api.Certificate.CACertificate(), new DnsProxyPorts());

            // After the fallback both ports are 0 and the driver is on.
            Assert.That(configuration.ProxyServerConfiguration.ManualProxyPort, Is.EqualTo(0));
            Assert.That(configuration.ProxyServerConfiguration.ListenPort, Is.EqualTo(0));
            Assert.That(configuration.DriverConfiguration.IsEnabled, Is.True);
            Assert.That(network.Calls.Exists(c => c.MethodName == "set_NetworkSettings"), Is.True, "the fallback mode is stored");
            Assert.That(communication.Calls.Exists(c => c.MethodName == "Schedule"), Is.True, "the UI hears of the refused port");
        }

        /// <summary>The settings the defaults leave unset are stored empty (a false toggle, an empty list).</summary>
        private static void FillEmpty(object message, int depth)
        {
            // Only null reference-type properties are created; values already present are kept and
            // searched deeper.
            foreach (var property in message.GetType().GetProperties())
            {
                var type = property.PropertyType;
                // Skips read-only properties, indexers, value types, strings and types with no
                // public parameterless constructor, since Activator.CreateInstance needs one.
                if (!property.CanWrite || property.GetIndexParameters().Length > 0 || !type.IsClass || type == typeof(string) || type.GetConstructor(System.Type.EmptyTypes) == null)
                {
                    continue;
                }
                var value = property.GetValue(message);
                if (value == null)
                {
                    value = System.Activator.CreateInstance(type);
                    property.SetValue(message, value);
                }
                // Depth counts down. With 2, the message, its children and its grandchildren are
                // each searched, and nulls in the grandchildren are filled but not searched
                // further.
                if (depth > 0)
                {
                    FillEmpty(value, depth - 1);
                }
            }
        }

        private static int FreePort()
        {
            // Port 0 lets the system pick a free port. It is released again at once, so another
            // process could take it before the test uses it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
