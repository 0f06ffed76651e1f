using System.Data.SQLite;
using System.IO;
using NUnit.Framework;
using System;
using Sollenix.Commons.Mapping;
using Sollenix.Service.Database;
using Sollenix.Service.DataServices;
using Sollenix.Service.Mappers.Obsolete;
using Sollenix.Service.Upgrade.Migration;
using Sollenix.Service.Upgrade.ObsoleteMigrations;
using Sollenix.Service.Models;
using SolleNix.Utils.Orm;
using SolleNix.Utils.Serializers;

namespace Sollenix.Tests.Service
{
    /// <summary>
    /// The service's preferences as its locator wires them: one __preferences table, values kept as JSON text
    /// (PreferencesService over GetPreferencesMapper with JsonSerializerExt) or as protobuf bytes (with ProtobufSerializer), read back
    /// after reopening. The service's own DatabaseOpenHelper sets a key, which the SQLite here refuses (README).
    /// </summary>
    [TestFixture]
    public class ServiceDatabaseTests
    {
        private string path;

        [SetUp]
        public void SetUp()
        {
            path = Path.Combine(Path.GetTempPath(), "service-" + Path.GetRandomFileName() + ".db");
            // The service's schema (031 Resources.CreateDatabaseScript): "value" has no declared type, so it keeps
            // text or bytes as stored.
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

        private MappingController Open()
        {
            return new MappingController("Data Source=" + path, SQLiteFactory.Instance);
        }

        [Test]
        public void PreferencesAreStoredAndReadBackAfterReopening()
        {
            var preferences = new PreferencesService(Open().GetPreferencesMapper(new JsonSerializerExt()));
            preferences.SaveApplicationVersion("1.2.3");
            preferences.SaveApplicationVersion("1.2.4");
            Open().GetPreferencesMapper(new ProtobufSerializer()).SetValue("default", new WizardSettings { IsWizardNeeded = true });

            var reopened = Open();
            Assert.AreEqual("1.2.4", new PreferencesService(reopened.GetPreferencesMapper(new JsonSerializerExt())).GetApplicationVersion());
            Assert.IsTrue(reopened.GetPreferencesMapper(new ProtobufSerializer()).GetValue<WizardSettings>("default").IsWizardNeeded);
            Assert.IsNull(reopened.GetPreferencesMapper(new JsonSerializerExt()).GetValue<string>("missing"));
        }

        /// <summary>
        /// Upgrade of an old settings store: the JSON records of IPreferencesService move into the protobuf
        /// store of IProtobufPreferenceService through MigrationObsoleteSettings and the MigrateFrom steps,
        /// with the mappers ServerServiceLocator registers for them; a step without an old record is skipped.
        /// </summary>
        [Test]
        public void ObsoleteJsonSettingsMoveIntoTheProtobufStore()
        {
            var json = new PreferencesService(Open().GetPreferencesMapper(new JsonSerializerExt()));
            var protobuf = new ProtobufPreferenceService(Open().GetPreferencesMapper(new ProtobufSerializer()));
            var firstRun = new DateTime(2020, 5, 1, 0, 0, 0, DateTimeKind.Utc);
            json.SaveTelemetrySettings(new Sollenix.Global.Model.Settings.TelemetrySettings { FirstRunDateUtc = firstRun });
            json.SaveWizardSettings(new Sollenix.Global.Model.Settings.WizardSettings { IsWizardNeeded = true });

            new MigrationObsoleteSettings(new IMigrateFrom[]
            {
                new MigrateFromTelemetrySettings(new TelemetrySettingsMapper(), json, protobuf),
                new MigrateFromWizardSettings(new AutoMapper<Sollenix.Global.Model.Settings.WizardSettings, WizardSettings>(), json, protobuf),
                new MigrateFromDnsSettings(null, json, protobuf),
            }).Apply(null, null);

            var reopened = new ProtobufPreferenceService(Open().GetPreferencesMapper(new ProtobufSerializer()));
            Assert.AreEqual(firstRun, DateTimeToTimestampMapper.MapToDateTime(reopened.GetTelemetrySettings().FirstRunDateUtc));
            Assert.IsTrue(reopened.GetWizardSettings().IsWizardNeeded);
            Assert.IsNull(reopened.GetDnsProtectionSettings(), "no old DNS record: the step is skipped");
        }
    }
}
