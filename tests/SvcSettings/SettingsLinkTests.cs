/*
 * Wires the settings-link classes by hand the way their factories nest: generators and parsers are
 * wrapped in per-schema factories, a schema strategy holds one of each, and SettingsUrlFactory
 * holds the strategies. The first test goes through SettingsUrlFactory both ways. The schema 4 and
 * schema 1 tests call a generator and a parser of the same schema directly and skip the factories.
 * Each test puts an address in front of the generated query, so the parsers are given a whole link
 * rather than the bare query. The asserts compare selected fields of the parsed
 * EntireConfiguration, not the whole object.
 */
using System.Collections.Generic;
using NUnit.Framework;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Commons.Model.Settings;
using Sollenix.Global.Model.License;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Model.Userscripts;
using Sollenix.Service.Configuration.Strategies;
using Sollenix.Service.Configuration.Strategies.Implementation;
using Sollenix.Service.Configuration.Strategies.Implementation.Schema1Strategy;
using Sollenix.Service.Configuration.Strategies.Implementation.Schema2Strategy;
using Sollenix.Service.Configuration.Strategies.Implementation.Schema4Strategy;
using Sollenix.Service.Configuration.Strategies.Interfaces;
using Sollenix.Service.Dns;
using Sollenix.Service.License;
using Sollenix.Service.Userscripts;
using Sollenix.Tests.SvcFilter;

namespace Sollenix.Tests.SvcSettings
{
    /// <summary>
    /// The settings link (shared in the report URL): SettingsUrlFactory writes the current settings with the schema 2
    /// generator and reads a link back through the strategy its version parameter names.
    /// </summary>
    [TestFixture]
    public class SettingsLinkTests
    {
        [Test]
        public void AGeneratedLinkParsesBackToTheSameSettings()
        {
            // The generator needs a DNS API configuration service and a licence service; only the
            // licence getter gets a preset answer, keyed by the property getter's method name
            // get_LicenseInfo.
            var dnsApi = new Fake<IDnsApiConfigurationService>();
            var license = new Fake<ILicenseService>();
            license.Answers["get_LicenseInfo"] = new LicenseInfo();
            var presets = new Fake<Sollenix.Commons.Mapping.IMapper<ProtectionSettings, TrackingProtectionSettingsPreset>>();
            // The parser is given a ProtectionSettings-to-preset mapper whose Map answer is an
            // empty preset.
            presets.Answers["Map"] = new TrackingProtectionSettingsPreset();
            // It is built from a fake userscript-state service and a fake system DNS service and
            // is handed to the parser.
            var generic = new GenericStrategyService(new Fake<IUserScriptStateService>().Object, new Fake<ISystemDnsService>().Object);
            var generators = new SettingsUrlGeneratorFactory(new ISettingsUrlGenerator[] { new SettingsUrlSchema2Generator(dnsApi.Object, license.Object) });
            var parsers = new SettingsUrlParserFactory(new ISettingsUrlParser[] { new SettingsUrlSchema2Parser(generic, presets.Object) });
            // Only the schema 2 strategy is registered, which is the version the check after ToUrl
            // expects.
            var factory = new SettingsUrlFactory(new ISettingsUrlStrategy[] { new SettingsUrlSchema2Strategy(generators, parsers) });

            // Every nested object is created, empty ones included, so the generator is given no
            // null sub-settings.
            var settings = new EntireConfiguration
            {
                ProtectionSettings = new ProtectionSettings
                {
                    IsAdBlockerEnabled = true,
                    IsStealthModeEnabled = true,
                    StealthModeSettings = new StealthModeSettings { BlockWebRtc = true, HideIp = true, CustomIp = "10.1.2.3", AntiDpiConfiguration = new AntiDpiConfiguration() }
                },
                FilterSubscriptions = new List<FilterSubscription>
                {
                    new FilterSubscription { FilterId = 2, FilterType = FilterSubscriptionType.Standard, IsEnabled = true },
                    new FilterSubscription { FilterId = 5, FilterType = FilterSubscriptionType.Standard, IsEnabled = true },
                    new FilterSubscription { FilterId = 9, FilterType = FilterSubscriptionType.Standard, IsEnabled = false }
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
                DnsSettings = new DnsSettings { IsEnabled = true, SelectedDnsServer = new DnsServerExt { Uid = "link-test", Upstreams = new List<string> { "94.140.14.15" } } }
            };

            // ToUrl gives the query string, which is appended after a product_type parameter to
            // form the whole link that is parsed below.
            var link = "https://reports.example/?product_type=Win&" + factory.ToUrl(settings);
            // The version code in the link is the parameter FromUrl uses to choose the schema 2
            // strategy on the way back.
            StringAssert.Contains(SettingsKeyBase.VERSION_CODE + "=" + SettingsSchema.V2, link);

            // FromUrl is given the whole link, with the address and product_type included.
            var parsed = factory.FromUrl(link);

            Assert.IsTrue(parsed.ProtectionSettings.IsAdBlockerEnabled);
            // RegularFilterList is filled from the ids in the link, although the input set only
            // FilterSubscriptions and left RegularFilterList unset.
            CollectionAssert.AreEqual(new[] { 2, 5 }, parsed.RegularFilterList, "only the enabled filters travel");
            Assert.IsTrue(parsed.ProtectionSettings.IsStealthModeEnabled);
            Assert.IsTrue(parsed.ProtectionSettings.StealthModeSettings.BlockWebRtc);
            Assert.AreEqual("10.1.2.3", parsed.ProtectionSettings.StealthModeSettings.CustomIp);
            Assert.IsTrue(parsed.DnsSettings.IsEnabled);
            CollectionAssert.AreEqual(new[] { "94.140.14.15" }, parsed.DnsSettings.SelectedDnsServer.Upstreams);
        }

        [Test]
        public void ASchema4LinkParsesBackToTheSameSettings()
        {
            var dnsApi = new Fake<IDnsApiConfigurationService>();
            var license = new Fake<ILicenseService>();
            license.Answers["get_LicenseInfo"] = new LicenseInfo();
            var presets = new Fake<Sollenix.Commons.Mapping.IMapper<ProtectionSettings, TrackingProtectionSettingsPreset>>();
            presets.Answers["Map"] = new TrackingProtectionSettingsPreset();
            var generic = new GenericStrategyService(new Fake<IUserScriptStateService>().Object, new Fake<ISystemDnsService>().Object);
            var settings = new EntireConfiguration
            {
                ProtectionSettings = new ProtectionSettings
                {
                    IsAdBlockerEnabled = true,
                    StealthModeSettings = new StealthModeSettings { AntiDpiConfiguration = new AntiDpiConfiguration() }
                },
                FilterSubscriptions = new List<FilterSubscription>
                {
                    new FilterSubscription { FilterId = 2, FilterType = FilterSubscriptionType.Standard, IsEnabled = true },
                    new FilterSubscription { FilterId = 9, FilterType = FilterSubscriptionType.Standard, IsEnabled = false }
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
                DnsSettings = new DnsSettings { IsEnabled = true }
            };

            // The schema 4 generator is called directly, and its query follows the question mark
            // with no product_type parameter in front.
            var link = "https://reports.example/?" + new SettingsUrlSchema4Generator(dnsApi.Object, license.Object).GetUrl(settings);
            // The schema 4 parser takes the same generic service and preset mapper as the schema 2
            // parser and returns the configuration itself.
            var parsed = new SettingsUrlSchema4Parser(generic, presets.Object).Parse(link);

            Assert.IsTrue(parsed.ProtectionSettings.IsAdBlockerEnabled);
            CollectionAssert.AreEqual(new[] { 2 }, parsed.RegularFilterList, "only the enabled filters travel");
            // Stealth mode was never set in the input, so it must come back false rather than on.
            Assert.IsFalse(parsed.ProtectionSettings.IsStealthModeEnabled);
            Assert.IsTrue(parsed.DnsSettings.IsEnabled);
        }

        [Test]
        public void ASchema1LinkCarriesTheFilterListsBothWays()
        {
            var generic = new GenericStrategyService(new Fake<IUserScriptStateService>().Object, new Fake<ISystemDnsService>().Object);
            // The schema 1 generator takes no services and is given the three filter lists
            // directly in RegularFilterList, CustomFilterList and DnsRegularFilterList, with no
            // subscriptions at all.
            var link = "https://reports.example/?" + new SettingsUrlSchema1Generator().GetUrl(new EntireConfiguration
            {
                ProtectionSettings = new ProtectionSettings { IsAdBlockerEnabled = true },
                RegularFilterList = new[] { 2, 5 },
                CustomFilterList = new List<string> { "https://f.example/list.txt" },
                DnsRegularFilterList = new[] { 7 }
            });

            // This parser takes only the generic service; no preset mapper is passed for schema 1.
            var parsed = new SettingsUrlSchema1Parser(generic).Parse(link);

            Assert.IsTrue(parsed.ProtectionSettings.IsAdBlockerEnabled);
            CollectionAssert.AreEqual(new[] { 2, 5 }, parsed.RegularFilterList);
            CollectionAssert.AreEqual(new[] { "https://f.example/list.txt" }, parsed.CustomFilterList);
            CollectionAssert.AreEqual(new[] { 7 }, parsed.DnsRegularFilterList);
            Assert.IsFalse(parsed.DnsSettings.IsEnabled, "no DNS flag in the link");
        }
    }
}
