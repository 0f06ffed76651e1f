/*
 * Both tests drive SettingsImportService with fake create and save helpers. The create helper's
 * preset answer is what export and import read as the current settings, and the save helper's
 * recorded call gives the configuration the import produced and the flag it was saved with. The
 * first test swaps the create helper's answer between export and import, so the same
 * EntireConfigurationService gathers the exporting machine's settings first and the importing
 * machine's later. The second test zips a settings JSON into a temporary archive and imports it
 * twice as an upgrade, changing the current scheme version in between, to cover the applied and
 * the obsolete case. Settings builds the configuration both tests start from.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NUnit.Framework;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Global.Model.License;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Model.Userscripts;
using Sollenix.Global.Settings;
using Sollenix.Service.AdBlocker;
using Sollenix.Service.Configuration;
using Sollenix.Service.Configuration.Strategies;
using Sollenix.Service.Configuration.Strategies.Implementation;
using Sollenix.Service.Configuration.Strategies.Implementation.Schema2Strategy;
using Sollenix.Service.Configuration.Strategies.Interfaces;
using Sollenix.Service.Dns;
using Sollenix.Service.FilterListManager.Migrated;
using Sollenix.Service.Settings.FilterSettingsSync;
using Sollenix.Service.FilterListManager;
using Sollenix.Service.License;
using Sollenix.Service.Settings;
using Sollenix.Service.Settings.SettingConfigurationHelpers;
using Sollenix.Service.Settings.SettingsTransfer.Impl;
using Sollenix.Service.Userscripts;
using Sollenix.Tests.SvcFilter;
using SolleNix.Utils.Orm;
using SolleNix.Utils.SettingsUpgrade.Migration;

namespace Sollenix.Tests.SvcSettings
{
    /// <summary>
    /// Settings export and import as the locator joins them: SettingsExportService writes the current settings
    /// (gathered by EntireConfigurationService) through the settings url factory, and SettingsImportService reads
    /// them back through the same factory and applies them over the current settings, which are then saved.
    /// </summary>
    [TestFixture]
    public class SettingsTransferTests
    {
        [Test]
        public void ExportedSettingsImportOverTheCurrentOnes()
        {
            // The link classes are wired with schema 2 as the only strategy, so the export and the
            // import both go through the same generator and parser pair.
            var dnsApi = new Fake<IDnsApiConfigurationService>();
            var license = new Fake<ILicenseService>();
            license.Answers["get_LicenseInfo"] = new LicenseInfo();
            var presets = new Fake<Sollenix.Commons.Mapping.IMapper<ProtectionSettings, TrackingProtectionSettingsPreset>>();
            presets.Answers["Map"] = new TrackingProtectionSettingsPreset();
            var generic = new GenericStrategyService(new Fake<IUserScriptStateService>().Object, new Fake<ISystemDnsService>().Object);
            var generators = new SettingsUrlGeneratorFactory(new ISettingsUrlGenerator[] { new SettingsUrlSchema2Generator(dnsApi.Object, license.Object) });
            var parsers = new SettingsUrlParserFactory(new ISettingsUrlParser[] { new SettingsUrlSchema2Parser(generic, presets.Object) });
            var urlFactory = new SettingsUrlFactory(new ISettingsUrlStrategy[] { new SettingsUrlSchema2Strategy(generators, parsers) });

            var create = new Fake<ISettingsConfigurationCreateHelper>();
            var save = new Fake<ISettingsConfigurationSaveHelper>();
            var subscriptions = new Fake<IFilterSubscriptionStateService>();
            // Both subscription queries answer with empty lists; the filter the test relies on
            // comes in the settings the create helper returns.
            subscriptions.Answers["GetInstalledFilterSubscriptions"] = new List<FilterSubscription>();
            subscriptions.Answers["GetAllFilterSubscriptions"] = new List<FilterSubscription>();
            // EntireConfigurationService is given the same create and save helpers and is shared
            // by the export service and the import service.
            var entire = new EntireConfigurationService(create.Object, save.Object, new Fake<IFilterSubscriptionService>().Object, subscriptions.Object,
                new Fake<IProtectionSettingsService>().Object, new Fake<IFilterManagerService>().Object, new Fake<IFilterManagerStateService>().Object,
                new Fake<IUserscriptService>().Object, new Fake<IMigrationManager<SettingsConfiguration>>().Object);

            // The machine the settings are exported from blocks ads, with two filters on.
            create.Answers["Create"] = Settings(true, new FilterSubscription { FilterId = 2, FilterType = FilterSubscriptionType.Standard, IsEnabled = true, IsInstalled = true });
            // ExportSettings is given null and returns text that the import later reads as the
            // query of a link.
            var exported = new SettingsExportService(entire, urlFactory).ExportSettings(null);
            StringAssert.Contains(SettingsKeyBase.VERSION_CODE + "=" + SettingsSchema.V2, exported);

            // The machine they are imported on does not.
            create.Answers["Create"] = Settings(false);
            // Apart from the save and create helpers, the URL factory and the configuration
            // service, every dependency is null, and the link import runs without them.
            var import = new SettingsImportService(save.Object, null, create.Object, null, null, null, null, urlFactory, entire, null, null, null, null, null, null);
            import.Import("https://reports.example/?product_type=Win&" + exported);

            // Single also proves the import saved exactly once; Args[0] is the configuration that
            // was saved.
            var saved = (SettingsConfiguration)save.Calls.Single(c => c.MethodName == "SaveSettingsConfiguration").Args[0];
            // Ad blocking is on although the importing machine had it off, so the imported value
            // wins over the current one.
            Assert.IsTrue(saved.ProtectionSettings.IsAdBlockerEnabled);
            // DNS was on only in the exported settings, because Settings ties
            // DnsSettings.IsEnabled to ad blocking, so this value must have come through the link.
            Assert.IsTrue(saved.DnsSettings.IsEnabled);
            Assert.IsFalse((bool)save.Calls.Single(c => c.MethodName == "SaveSettingsConfiguration").Args[1], "an import is no upgrade");
        }

        [Test]
        public void AnUpgradeAppliesOnlyANewerSchemeAndKeepsWhatTheArchiveLacks()
        {
            // A unique directory for each run holds the JSON and the archive and is removed with
            // its contents in finally.
            var dir = Path.Combine(Path.GetTempPath(), "settings-upgrade-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                // The archive: a newer scheme, no protection settings, the reserved proxy port.
                var archived = new SettingsConfiguration
                {
                    ProtocolVersion = "2", SchemeVersion = "5", ApplicationVersion = "9.9",
                    GeneralSettings = new GeneralSettings(),
                    NetworkSettings = new NetworkSettings { SollenixProxyPort = 8090 }
                };
                var json = Path.Combine(dir, "settings.json");
                // The configuration's ToString text is written under the name settings.json, and
                // that file is the archive's only entry.
                File.WriteAllText(json, archived.ToString());
                var archive = Path.Combine(dir, "upgrade.zip");
                // Zip reports whether it succeeded; the assert stops the test if no archive was
                // made.
                Assert.IsTrue(SolleNix.Utils.Common.ZipUtils.Zip(new List<string> { json }, archive));

                // The current settings have ad blocking on and the same protocol version as the
                // archive, with scheme 4, one below the archive's 5.
                var current = Settings(true);
                current.ProtocolVersion = "2";
                current.SchemeVersion = "4";
                current.GeneralSettings = new GeneralSettings();
                var create = new Fake<ISettingsConfigurationCreateHelper>();
                create.Answers["Create"] = current;
                var save = new Fake<ISettingsConfigurationSaveHelper>();
                // Here the URL factory and the configuration service are the only nulls; the
                // archive path runs without them.
                var import = new SettingsImportService(save.Object, new Fake<ISettingsConfigurationPullHelper>().Object, create.Object,
                    new Fake<IUserscriptService>().Object, new Fake<IDataMapper>().Object, new Fake<IUserScriptStateService>().Object,
                    new Fake<IMigrationManager<SettingsConfiguration>>().Object, null, null, new Fake<IFilterManagerService>().Object,
                    new Fake<IFilterManagerStateService>().Object, new Fake<IProtocolMigrationManagerService>().Object,
                    new Fake<IAdblockingSyncService>().Object, new Fake<IAnnoyancesSyncService>().Object, new Fake<ITrackingProtectionSyncService>().Object);

                // When the archive is applied, Import returns its ApplicationVersion.
                Assert.AreEqual("9.9", import.Import(archive, true));
                var saved = (SettingsConfiguration)save.Calls.Single(c => c.MethodName == "SaveSettingsConfiguration").Args[0];
                // The scheme version is taken from the archive, not from the current settings.
                Assert.AreEqual("5", saved.SchemeVersion);
                Assert.IsTrue(saved.ProtectionSettings.IsAdBlockerEnabled, "kept from the current settings");
                // The archive's port 8090 is not kept, and the test expects 49037 in its place.
                Assert.AreEqual(49037, saved.NetworkSettings.SollenixProxyPort, "a reserved port is replaced");

                // The same archive over settings of that scheme is obsolete: nothing is saved.
                current.SchemeVersion = "5";
                // current is the same object the create helper returns, so raising its
                // SchemeVersion to 5 changes what this second import sees as current, and a null
                // result marks the archive as not applied.
                Assert.IsNull(import.Import(archive, true));
                // The count is still one, from the first import, so the obsolete import saved
                // nothing.
                Assert.AreEqual(1, save.Calls.Count(c => c.MethodName == "SaveSettingsConfiguration"));
            }
            finally
            {
                // The recursive delete removes the JSON and the archive together with the
                // directory.
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// Every nested settings object is created, and DNS on or off follows the ad-blocking flag;
        /// the filters passed become FilterSubscriptions in the order given.
        /// </summary>
        private static SettingsConfiguration Settings(bool adBlocking, params FilterSubscription[] filters)
        {
            var settings = new SettingsConfiguration
            {
                ProtectionSettings = new ProtectionSettings
                {
                    IsAdBlockerEnabled = adBlocking,
                    StealthModeSettings = new StealthModeSettings { AntiDpiConfiguration = new AntiDpiConfiguration() }
                },
                WindowsAdvancedSettings = new WindowsAdvancedSettings
                {
                    BlockBrowserFlash = new BooleanAdvancedSetting(),
                    BlockJava = new BooleanAdvancedSetting(),
                    DnsFallback = new DnsFallbackSettings { Mode = new DnsFallbackModeAdvancedSetting(), CustomFallbacks = new RepeatedStringAdvancedSetting() },
                    DnsCustomBootstraps = new RepeatedStringAdvancedSetting()
                },
                Userscripts = new List<UserscriptInfo>(),
                NetworkSettings = new NetworkSettings(),
                DnsSettings = new DnsSettings { IsEnabled = adBlocking, SelectedDnsServer = new DnsServerExt { Uid = "transfer-test", Upstreams = new List<string> { "94.140.14.15" } } }
            };
            // A params call with no filters gives an empty array, so FilterSubscriptions becomes
            // an empty list, not null.
            settings.FilterSubscriptions = filters.ToList();
            return settings;
        }
    }
}
