/*
 * Runs SettingService over a real SQLite preferences file that is created fresh for each test and
 * deleted afterwards. The messenger hub, the import service, the language detector and the network
 * configuration are fakes kept in fields, so each test can inspect the calls they received. The
 * helpers open a new PreferencesService on the same file every time, so a GeneralSettingsService
 * opened after the call can see the first one's change only through the database. The environment
 * test writes the telemetry flag file in Locations.FlagsDirectory, outside the temporary database,
 * and removes it in finally so a failing run does not leave it behind.
 */
using System.Data.SQLite;
using System.IO;
using System.Linq;
using NUnit.Framework;
using Sollenix.Commons.Mapping;
using Sollenix.CoreApi.Api;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.AdBlocker;
using Sollenix.Service.Applications;
using Sollenix.Service.DataServices;
using Sollenix.Service.Settings;
using Sollenix.Service.Settings.SettingsTransfer;
using Sollenix.Service.Telemetry;
using Sollenix.Tests.SvcFilter;
using SolleNix.Utils.Client;
using SolleNix.Utils.IO.ZLib;
using SolleNix.Utils.Orm;
using SolleNix.Utils.Serializers;
using TinyMessenger;
using Locations = Sollenix.Commons.Settings.Locations;

namespace Sollenix.Tests.SvcSettings
{
    /// <summary>
    /// SettingService over the preferences database: setting the environment-specific values reads the general
    /// settings, turns telemetry on when the installer left its flag file, and stores them; a settings import from a
    /// file that is no settings archive is refused before anything is imported or announced.
    /// </summary>
    [TestFixture]
    public class SettingServiceTests
    {
        /// <summary>
        /// The database file for the current test; SetUp gives it a new random name and TearDown
        /// deletes it.
        /// </summary>
        private string path;
        /// <summary>
        /// These four fakes are shared between the helpers and the asserts, which is why they are
        /// fields rather than locals.
        /// </summary>
        private Fake<ITinyMessengerHub> hub;
        private Fake<ISettingsImportService> import;
        private Fake<ILanguageFilterDetectorService> languages;
        private Fake<INetworkConfigurationService> network;

        [SetUp]
        public void SetUp()
        {
            path = Path.Combine(Path.GetTempPath(), "settingservice-" + Path.GetRandomFileName() + ".db");
            using (var conn = new SQLiteConnection("Data Source=" + path))
            {
                conn.Open();
                // The table the preferences mapper reads and writes: a row is keyed by key and
                // type together, and the value column has no declared type, so SQLite stores
                // whatever the JSON serializer writes.
                new SQLiteCommand("CREATE TABLE \"__preferences\" (\"key\" TEXT NOT NULL, \"type\" TEXT NOT NULL, \"value\", " +
                    "PRIMARY KEY (\"key\", \"type\"));", conn).ExecuteNonQuery();
            }

            // The service start points the language store at its locale file.
            if (string.IsNullOrEmpty(Sollenix.Commons.Culture.Localization.LocaleFile))
                Sollenix.Commons.Culture.Localization.LocaleFile = Path.Combine(Path.GetTempPath(), "sollenix-tests.locale");
            hub = new Fake<ITinyMessengerHub>();
            import = new Fake<ISettingsImportService>();
            languages = new Fake<ILanguageFilterDetectorService>();
            network = new Fake<INetworkConfigurationService>();
        }

        [TearDown]
        public void TearDown()
        {
            // Pooled connections keep the database file open, so clearing the pools first lets
            // File.Delete remove it.
            SQLiteConnection.ClearAllPools();
            File.Delete(path);
        }

        private PreferencesService OpenPreferences()
        {
            // Each call builds its own controller, mapper and service on the same file, so a check
            // made through a later instance goes through the file rather than through the earlier
            // instance's objects.
            return new PreferencesService(new MappingController("Data Source=" + path, SQLiteFactory.Instance)
                .GetPreferencesMapper(new JsonSerializerExt()));
        }

        private GeneralSettingsService OpenGeneralSettings()
        {
            // The same hub fake goes to this service and to SettingService, so a Publish from
            // either one shows up in hub.Calls.
            return new GeneralSettingsService(OpenPreferences(), new Fake<ICommunicationService>().Object, new Fake<ICoreApi>().Object,
                hub.Object, new Fake<ITelemetryStateService>().Object);
        }

        private SettingService CreateService(GeneralSettingsService general)
        {
            // Only the services the tests inspect come from fields; the rest are new fakes for
            // each service, and the preferences are another fresh instance over the same file.
            return new SettingService(hub.Object, import.Object, languages.Object, network.Object, general,
                new Fake<IProtectionSettingsService>().Object, OpenPreferences(), new Fake<IApplicationsManagementService>().Object,
                new Fake<IAnnoyancesSettingsService>().Object, new Fake<ITelemetryStateService>().Object);
        }

        [Test]
        public void EnvironmentSettingsTurnTelemetryOnFromTheInstallerFlagAndAreStored()
        {
            var general = OpenGeneralSettings();
            // Telemetry starts off, so the assert can pass only if the flag file turns it on.
            general.GeneralSettings = new GeneralSettings { ApplicationLanguage = "en", IsTelemetryEnabled = false };
            // CreateDirectory does nothing when the directory already exists; an empty flag file
            // is enough here, since the test writes no content into it.
            Directory.CreateDirectory(Locations.FlagsDirectory);
            File.WriteAllText(Locations.TelemetryEnabledFlagFile, string.Empty);
            try
            {
                // One call does the whole job checked below: it stores the telemetry change,
                // consumes the flag, enables the language-specific filter subscriptions and sets
                // the default network driver.
                CreateService(general).InitializeEnvironmentSpecificSettings();

                Assert.IsTrue(OpenGeneralSettings().GeneralSettings.IsTelemetryEnabled, "the change reaches the database");
                Assert.IsFalse(File.Exists(Locations.TelemetryEnabledFlagFile), "the flag is used once");
                Assert.IsTrue(languages.Calls.Any(c => c.MethodName == nameof(ILanguageFilterDetectorService.EnableLanguageSpecificFilterSubscriptions)));
                Assert.IsTrue(network.Calls.Any(c => c.MethodName == nameof(INetworkConfigurationService.SetDefaultNetworkDriver)));
            }
            finally
            {
                // This also covers a run in which the service did not consume the flag;
                // File.Delete does not throw when the file is missing.
                File.Delete(Locations.TelemetryEnabledFlagFile);
            }
        }

        [Test]
        public void AFileThatIsNoSettingsArchiveIsRefused()
        {
            // GetTempFileName creates an empty file with a unique name, and its content is then
            // replaced with JSON text, which is no zlib stream.
            var bad = Path.GetTempFileName();
            File.WriteAllText(bad, "{ \"not\": \"an archive\" }");
            try
            {
                // The ZlibException comes out of Import as it is, without being wrapped or turned
                // into a return value.
                Assert.Throws<ZlibException>(() => CreateService(OpenGeneralSettings()).Import(bad, false));

                // Both checks read the fakes' call records, so the refusal must come before
                // SettingService calls the import service or publishes on the hub.
                Assert.IsEmpty(import.Calls, "nothing is imported");
                Assert.IsFalse(hub.Calls.Any(c => c.MethodName == "Publish"), "no settings reload is announced");
            }
            finally
            {
                File.Delete(bad);
            }
        }
    }
}
