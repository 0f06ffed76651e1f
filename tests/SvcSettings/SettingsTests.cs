/*
 * Each test that uses the database gets a new SQLite file with the single __preferences table and
 * deletes it afterwards, and the services are built over a PreferencesService opened on that file.
 * The storage test writes through one AppManagementSettingsService and reads the value back
 * through a second one. The two DNS migration tests need no database: they call Apply on
 * configurations built by hand. The push test stores two notifications and then pops and lists
 * them through the same PushNotificationService. A private licence class supplies the status the
 * push service compares with each notification's target statuses.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using NUnit.Framework;
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Dns;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Settings;
using Sollenix.Global.Model.Application;
using Sollenix.Global.Model.License;
using Sollenix.Service.Communication;
using Sollenix.Service.DataServices;
using Sollenix.Service.License;
using Sollenix.Service.Push;
using Sollenix.Service.Settings;
using Sollenix.Service.Upgrade.Migration.V8Migrations;
using SolleNix.Utils.Orm;
using SolleNix.Utils.Serializers;
using TinyMessenger;
using CommonsLicenseStatus = Sollenix.Commons.Model.License.LicenseStatus;

namespace Sollenix.Tests.SvcSettings
{
    /// <summary>
    /// The service's settings jobs over its preferences database (one __preferences table, JSON values, as
    /// ServerServiceLocator wires PreferencesService): a change made through a settings service is stored and
    /// read back by a new service over the same database; a settings migration step turns the legacy DNS
    /// providers into the new custom-server list; a stored push notification is shown only to the licence status
    /// it targets.
    /// </summary>
    [TestFixture]
    public class SettingsTests
    {
        private string path;

        [SetUp]
        public void SetUp()
        {
            // A random file name for each test keeps runs from sharing a database.
            path = Path.Combine(Path.GetTempPath(), "svcsettings-" + Path.GetRandomFileName() + ".db");
            using (var conn = new SQLiteConnection("Data Source=" + path))
            {
                conn.Open();
                // Same schema as the services create for their preferences: one row per key and
                // type, and an untyped value column holding the serialized JSON.
                new SQLiteCommand("CREATE TABLE \"__preferences\" (\"key\" TEXT NOT NULL, \"type\" TEXT NOT NULL, \"value\", " +
                    "PRIMARY KEY (\"key\", \"type\"));", conn).ExecuteNonQuery();
            }
        }

        [TearDown]
        public void TearDown()
        {
            // Pooled connections hold the file open; without clearing them, File.Delete can fail
            // on the still-open database.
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
            // The starting value false is assigned through the property before the change under
            // test.
            service.AppManagementSettings = new AppManagementSettings { FilterUnknownAppsByDefault = false };

            // Only this call is expected to make the value true, both in memory and in storage.
            service.SetFilterUnknownAppsByDefault(true);

            Assert.IsTrue(service.IsFilterUnknownAppsByDefault());
            Assert.IsTrue(new AppManagementSettingsService(OpenPreferences()).IsFilterUnknownAppsByDefault(),
                "the change reaches the database");
        }

        [Test]
        public void MigrationMovesCustomDnsServersAndConvertsTheSelectedOne()
        {
            // Of the two providers only provider 2 is marked IsCustom, so only its server 7 is
            // expected in CustomDnsServers and server 3 of provider 1 stays out.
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
            // The target starts with an empty custom-server list for the step to fill.
            var updated = new SettingsConfiguration { DnsSettings = new DnsSettings { CustomDnsServers = new List<Sollenix.Global.Model.Protobuf.DnsServerExt>() } };

            // Null is passed to the constructor, and the step still runs on this path.
            new MigrationCustomDnsServers(null).Apply(current, updated);

            // Single fails if any server of the non-custom provider is moved as well.
            var custom = updated.DnsSettings.CustomDnsServers.Single();
            Assert.AreEqual("7", custom.Uid, "a custom server keeps its id");
            Assert.AreEqual("Mine", custom.Name, "a nameless custom server takes its provider's name");
            CollectionAssert.AreEqual(new[] { "tls://dns.example" }, custom.Upstreams);

            var selected = updated.DnsSettings.SelectedDnsServer;
            Assert.AreEqual("Public", selected.Name);
            Assert.AreNotEqual("0", selected.Uid, "the reserved user-defined id 0 is replaced by a generated one");
            // The generated uid cannot be predicted, so only its length, 32, is checked.
            Assert.AreEqual(32, selected.Uid.Length);
        }

        [Test]
        public void MigrationGivesCustomDnsServersWithTheSystemUidTheirOwn()
        {
            // One custom server carries the uid reserved for the system DNS server; the other has
            // its own uid and is also the selected server.
            var reserved = new Sollenix.Global.Model.Protobuf.DnsServerExt { Uid = Sollenix.Commons.Constants.SYSTEM_DNS_SERVER_UID, Name = "Mine" };
            var own = new Sollenix.Global.Model.Protobuf.DnsServerExt { Uid = "abc", Name = "Other" };
            var updated = new SettingsConfiguration
            {
                DnsSettings = new DnsSettings { CustomDnsServers = new List<Sollenix.Global.Model.Protobuf.DnsServerExt> { reserved, own }, SelectedDnsServer = own }
            };

            // Null as the current settings: the repair works on the updated configuration alone.
            new MigrationRepairCustomDnsServerUids(null).Apply(null, updated);

            Assert.AreNotEqual(Sollenix.Commons.Constants.SYSTEM_DNS_SERVER_UID, reserved.Uid);
            Assert.AreEqual(32, reserved.Uid.Length);
            Assert.AreEqual("abc", own.Uid);
            // The selected server is still the same object, so the uids are changed in place
            // rather than by replacing list entries.
            Assert.AreSame(own, updated.DnsSettings.SelectedDnsServer);
        }

        /// <summary>The licence the push-notification job filters by (the service's own comes from the backend).</summary>
        private class Licence : ILicenseService
        {
            /// <summary>
            /// The push service reads the status from LicenseInfo; the other members are empty or
            /// return null.
            /// </summary>
            public LicenseInfo LicenseInfo { get; set; }
            public void EnterLicenseKey(string licenseKey) { }
            public string GetAffiliateId() => null;
            public string GetApplicationId() => null;
            public void ResetLicense() { }
            public void CheckLicenseStatus() { }
        }

        [Test]
        public void APushNotificationIsShownOnlyToTheLicenceStatusItTargets()
        {
            // The status is Expired and the expiration date is a day in the past, so the two
            // agree.
            var licence = new Licence { LicenseInfo = new LicenseInfo { Status = LicenseStatus.Expired, ExpirationDate = System.DateTime.Now.AddDays(-1) } };
            // The communication service gets a real hub; the third dependency is null, and saving,
            // popping and listing run without it.
            var service = new PushNotificationService(OpenPreferences(), new CommunicationService(new TinyMessengerHub()), null, licence);
            // The two notices differ only in the statuses they target, given as values of the
            // Commons LicenseStatus enum rather than the licence model's own LicenseStatus.
            service.SavePushNotification(new PushNotification { NotificationId = "active", DocumentHtml = "a", LicenseStatuses = new[] { CommonsLicenseStatus.Active } });
            service.SavePushNotification(new PushNotification { NotificationId = "expired", DocumentHtml = "e", LicenseStatuses = new[] { CommonsLicenseStatus.Expired } });

            // The pop returns the notice whose target list contains the licence's Expired status.
            Assert.AreEqual("expired", service.PopPushNotificationToShow()?.NotificationId);
            Assert.IsNull(service.PopPushNotificationToShow(), "a shown notice is removed, the other targets active licences");
            CollectionAssert.AreEqual(new[] { "active" }, service.GetAllPushNotifications().Select(n => n.NotificationId));
        }
    }
}
