using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NUnit.Framework;
using Sollenix.Global.Model.Dns;
using Sollenix.Global.Model.Enums;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Settings;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;
using Sollenix.Ipc.Events;
using Sollenix.Service.Communication;
using Sollenix.Service.Upgrade.Migration;
using SolleNix.Utils.Ipc;
using TinyMessenger;

namespace Sollenix.Tests.Service
{
    /// <summary>
    /// DNS settings on upgrade: where the user had DNS protection off and the new settings bring a provider list,
    /// MigrationEnableDnsModuleAndSelectDefaultDnsServerIfNeeded turns it on with the product's default server
    /// (DnsServerHelper: provider 10000, server 0) and schedules the notice the UI receives when it connects.
    /// </summary>
    [TestFixture]
    public class DnsMigrationTests
    {
        [Test]
        public void DisabledDnsIsEnabledWithTheDefaultServerAndTheUiIsTold()
        {
            var defaultServer = new DnsServer { Id = 0, Name = "Default", ServerType = DnsServerType.Regular };
            var current = new SettingsConfiguration { DnsSettings = new DnsSettings { IsEnabled = false } };
            var updated = new SettingsConfiguration
            {
                DnsSettings = new DnsSettings(),
                DnsProviders = new List<DnsProvider>
                {
                    new DnsProvider { Id = 1, Servers = new List<DnsServer> { new DnsServer { Id = 0, Name = "Other" } } },
                    new DnsProvider { Id = 10000, Servers = new List<DnsServer> { new DnsServer { Id = 1, Name = "Family" }, defaultServer } }
                }
            };
            var communication = new CommunicationService(new TinyMessengerHub());

            new MigrationEnableDnsModuleAndSelectDefaultDnsServerIfNeeded(communication).Apply(current, updated);

            Assert.IsTrue(updated.DnsSettings.IsEnabled);
            Assert.AreSame(defaultServer, updated.DnsSettings.SelectedServer);

            var clientId = Guid.NewGuid().ToString("N");
            using (var mutex = IpcUtils.CreateClientMutex(clientId, IpcServiceConstants.ClientMutexNameTemplate))
            using (IpcUtils.CreateServiceMessageExchangeWaitHandle(clientId, IpcServiceConstants.ClientMessageExchangeWaitHandleNameTemplate))
            {
                mutex.WaitOne();
                // The client holds its mutex while it runs; the service connects it from its own threads.
                Task.Run(() => communication.Connect(clientId, ClientIdentity.Create(typeof(UiApplicationApiClient).FullName))).Wait();
                var notice = communication.GetApplicationMessages(clientId).OfType<ServiceEnableDnsModuleAndSelectDefaultServerMessage>().Single();
                Assert.AreEqual("Default", notice.ServerName);
                communication.Disconnect(clientId, false, true);
                mutex.ReleaseMutex();
            }
        }
    }
}
