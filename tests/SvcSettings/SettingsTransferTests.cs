using System.Collections.Generic;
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
using Sollenix.Service.FilterListManager;
using Sollenix.Service.License;
using Sollenix.Service.Settings;
using Sollenix.Service.Settings.SettingConfigurationHelpers;
using Sollenix.Service.Settings.SettingsTransfer.Impl;
using Sollenix.Service.Userscripts;
using Sollenix.Tests.SvcFilter;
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
            subscriptions.Answers["GetInstalledFilterSubscriptions"] = new List<FilterSubscription>();
            subscriptions.Answers["GetAllFilterSubscriptions"] = new List<FilterSubscription>();
            var entire = new EntireConfigurationService(create.Object, save.Object, new Fake<IFilterSubscriptionService>().Object, subscriptions.Object,
                new Fake<IProtectionSettingsService>().Object, new Fake<IFilterManagerService>().Object, new Fake<IFilterManagerStateService>().Object,
                new Fake<IUserscriptService>().Object, new Fake<IMigrationManager<SettingsConfiguration>>().Object);

            // The machine the settings are exported from blocks ads, with two filters on.
            create.Answers["Create"] = Settings(true, new FilterSubscription { FilterId = 2, FilterType = FilterSubscriptionType.Standard, IsEnabled = true, IsInstalled = true });
            var exported = new SettingsExportService(entire, urlFactory).ExportSettings(null);
            StringAssert.Contains(SettingsKeyBase.VERSION_CODE + "=" + SettingsSchema.V2, exported);

            // The machine they are imported on does not.
            create.Answers["Create"] = Settings(false);
            var import = new SettingsImportService(save.Object, null, create.Object, null, null, null, null, urlFactory, entire, null, null, null, null, null, null);
            import.Import("https://reports.example/?product_type=Win&" + exported);

            var saved = (SettingsConfiguration)save.Calls.Single(c => c.MethodName == "SaveSettingsConfiguration").Args[0];
            Assert.IsTrue(saved.ProtectionSettings.IsAdBlockerEnabled);
            Assert.IsTrue(saved.DnsSettings.IsEnabled);
            Assert.IsFalse((bool)save.Calls.Single(c => c.MethodName == "SaveSettingsConfiguration").Args[1], "an import is no upgrade");
        }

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
            settings.FilterSubscriptions = filters.ToList();
            return settings;
        }
    }
}
