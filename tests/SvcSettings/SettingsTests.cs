using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using NUnit.Framework;
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Dns;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Settings;
using Sollenix.Service.DataServices;
using Sollenix.Service.Settings;
using Sollenix.Service.Upgrade.Migration.V8Migrations;
using SolleNix.Utils.Orm;
using SolleNix.Utils.Serializers;

namespace Sollenix.Tests.SvcSettings
{
    /// <summary>
    /// The service's settings jobs over its preferences database (one __preferences table, JSON values, as
    /// ServerServiceLocator wires PreferencesService): a change made through a settings service is stored and
    /// read back by a new service over the same database; a settings migration step turns the legacy DNS
    /// providers into the new custom-server list.
    /// </summary>
    [TestFixture]
    public class SettingsTests
    {
        private string path;

        [SetUp]
        public void SetUp()
        {
            path = Path.Combine(Path.GetTempPath(), "svcsettings-" + Path.GetRandomFileName() + ".db");
            using (var conn = new SQLiteConnection("Data Source=" + path))
            {
                conn.Open();
                new SQLiteCommand("CREATE TABLE \"__preferences\" (\"key\" TEXT NOT NULL, \"type\" TEXT NOT NULL, \"value\", " +
                    "PRIMARY KEY (\"key\", \"type\"));", conn).ExecuteNonQuery();
            }
        }

        [TearDown]
        public void TearDown()
        {
            SQLiteConnection.ClearAllPools();
            File.Delete(path);
        }

        private PreferencesService OpenPreferences()
        {
            return new PreferencesService(new MappingController("Data Source=" + path, SQLiteFactory.Instance)
                .GetPreferencesMapper(new JsonSerializerExt()));
        }

        [Test]
        public void AChangedSettingIsStoredAndReadBackByANewService()
        {
            var service = new AppManagementSettingsService(OpenPreferences());
            service.AppManagementSettings = new AppManagementSettings { FilterUnknownAppsByDefault = false };

            service.SetFilterUnknownAppsByDefault(true);

            Assert.IsTrue(service.IsFilterUnknownAppsByDefault());
            Assert.IsTrue(new AppManagementSettingsService(OpenPreferences()).IsFilterUnknownAppsByDefault(),
                "the change reaches the database");
        }

        [Test]
        public void MigrationMovesCustomDnsServersAndConvertsTheSelectedOne()
        {
            var current = new SettingsConfiguration
            {
                DnsProviders = new List<DnsProvider>
                {
                    new DnsProvider { Id = 1, Name = "Public", Servers = new List<DnsServer> { new DnsServer { Id = 3, ProviderId = 1, Name = "Plain" } } },
                    new DnsProvider
                    {
                        Id = 2, Name = "Mine", IsCustom = true,
                        Servers = new List<DnsServer> { new DnsServer { Id = 7, ProviderId = 2, Addresses = new List<string> { "tls://dns.example" } } }
                    }
                },
                DnsSettings = new DnsSettings { SelectedServer = new DnsServer { Id = 0, ProviderId = 1, Addresses = new List<string> { "1.1.1.1" } } }
            };
            var updated = new SettingsConfiguration { DnsSettings = new DnsSettings { CustomDnsServers = new List<Sollenix.Global.Model.Protobuf.DnsServerExt>() } };

            new MigrationCustomDnsServers(null).Apply(current, updated);

            var custom = updated.DnsSettings.CustomDnsServers.Single();
            Assert.AreEqual("7", custom.Uid, "a custom server keeps its id");
            Assert.AreEqual("Mine", custom.Name, "a nameless custom server takes its provider's name");
            CollectionAssert.AreEqual(new[] { "tls://dns.example" }, custom.Upstreams);

            var selected = updated.DnsSettings.SelectedDnsServer;
            Assert.AreEqual("Public", selected.Name);
            Assert.AreNotEqual("0", selected.Uid, "the reserved user-defined id 0 is replaced by a generated one");
            Assert.AreEqual(32, selected.Uid.Length);
        }
    }
}
