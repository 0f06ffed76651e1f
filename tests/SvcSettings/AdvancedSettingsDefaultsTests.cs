/*
 * Checks three ways that advanced settings get their values. First,
 * WindowsAdvancedSettingsDefaultsService.SetupInitialDefaults runs on partly filled settings, is
 * compared against CoreLibs.GetDefaultFilteringSettings, and then runs again to show that a user's
 * exclusion survives. Second, MigrationEnableAllAdvancedSettings marks settings inside present
 * groups as enabled and leaves absent groups null. Third, MigrationFixSecureDnsFilteringMethod
 * replaces Unknown modes and keeps modes that are set. Expected defaults are read from the core
 * when the test runs, not written into the test.
 */
using NUnit.Framework;
using Sollenix.Core;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Settings;
using Sollenix.Service.Settings;
using Sollenix.Service.Upgrade.Migration;

namespace Sollenix.Tests.SvcSettings
{
    /// <summary>
    /// WindowsAdvancedSettingsDefaultsService fills the advanced settings that are missing with the core's defaults,
    /// grouped settings as a whole group, keeps those already set, and adds the default fallback domains to an empty
    /// DNS exclusion list only.
    /// </summary>
    [TestFixture]
    public class AdvancedSettingsDefaultsTests
    {
        [Test]
        public void MissingSettingsGetDefaultsAndSetOnesStay()
        {
            var service = new WindowsAdvancedSettingsDefaultsService();
            // Must be set before SetupInitialDefaults runs, because it supplies what fills the
            // empty exclusion list below.
            service.SetDefaultFallbackDomains(new System.Collections.Generic.List<string> { "fallback.example" });
            // FilterLocalhost is set to false, the DnsFallback group is present with only its
            // exclusion list, and every other setting is missing.
            var settings = new WindowsAdvancedSettings
            {
                FilterLocalhost = new BooleanAdvancedSetting(false),
                DnsFallback = new DnsFallbackSettings { Exclusions = new RepeatedStringAdvancedSetting() }
            };

            service.SetupInitialDefaults(settings);

            var core = CoreLibs.GetDefaultFilteringSettings();
            Assert.That(settings.IncreaseFirstPacketSize.Value, Is.EqualTo(core.IncreaseFirstPacketSizeEnabled));
            // The core's keep-alive interval is cast to uint to match the setting's value type.
            Assert.That(settings.TcpKeepaliveForOutgoingSockets.TcpKeepaliveIdleInterval.Value, Is.EqualTo((uint)core.KeepAliveIntervalSecs));
            Assert.That(settings.ClientHelloSplitFragmentSize.Value, Is.EqualTo(core.ClientHelloSplitFragmentSize));
            Assert.That(settings.FilterLocalhost.Value, Is.False);
            Assert.That(settings.DnsFallback.EnableOnUpstreamsFailure, Is.Null, "a group that is present is not refilled");
            // The exclusion list was present but empty, so it receives the default fallback
            // domain.
            Assert.That(settings.DnsFallback.Exclusions.Value, Is.EqualTo(new[] { "fallback.example" }));

            // One user domain makes the list non-empty, so the second SetupInitialDefaults must
            // leave it as it is rather than add the fallback again.
            settings.DnsFallback.Exclusions.Value.Clear();
            settings.DnsFallback.Exclusions.Value.Add("user.example");
            service.SetupInitialDefaults(settings);
            Assert.That(settings.DnsFallback.Exclusions.Value, Is.EqualTo(new[] { "user.example" }));
        }

        [Test]
        public void UpgradeMigrationEnablesGroupedSettingsAndSkipsMissingOnes()
        {
            var windows = new WindowsAdvancedSettings
            {
                FilterLocalhost = new BooleanAdvancedSetting(true),
                TcpKeepaliveForOutgoingSockets = new TcpKeepaliveForOutgoingSockets { TcpKeepaliveIdleInterval = new Uint32AdvancedSetting(30) },
                FilterSecureDns = new FilterSecureDns { SecureDnsFilteringMethod = new SecureDnsFilteringMethodAdvancedSetting(SecureDnsFilteringMethod.DropRequests) }
            };
            // Only the updated configuration holds settings; the previous one passed to Apply is
            // empty.
            var updated = new SettingsConfiguration { WindowsAdvancedSettings = windows };

            new MigrationEnableAllAdvancedSettings().Apply(new SettingsConfiguration(), updated);

            Assert.IsTrue(windows.FilterLocalhost.Enabled);
            Assert.IsTrue(windows.TcpKeepaliveForOutgoingSockets.TcpKeepaliveIdleInterval.Enabled);
            Assert.IsTrue(windows.FilterSecureDns.SecureDnsFilteringMethod.Enabled);
            Assert.IsNull(windows.DnsFallback, "an absent group stays absent");
            // Enabling leaves the stored value 30 unchanged.
            Assert.AreEqual(30u, windows.TcpKeepaliveForOutgoingSockets.TcpKeepaliveIdleInterval.Value);
        }

        [Test]
        public void UpgradeMigrationRepairsUnspecifiedModesOnly()
        {
            var windows = new WindowsAdvancedSettings
            {
                FilterSecureDns = new FilterSecureDns { SecureDnsFilteringMethod = new SecureDnsFilteringMethodAdvancedSetting(SecureDnsFilteringMethod.Unknown) },
                BlockingModeForDnsRules = new BlockingModeForDnsRules
                {
                    DnsBlockingMode = new BlockingModeAdvancedSetting(DnsBlockingMode.Unknown),
                    AdblockBlockingMode = new BlockingModeAdvancedSetting(DnsBlockingMode.Refused)
                }
            };

            // The previous configuration is passed as null; only the updated one holds the
            // settings to repair.
            new MigrationFixSecureDnsFilteringMethod().Apply(null, new SettingsConfiguration { WindowsAdvancedSettings = windows });

            // The expected method follows the core's FilterSecureDnsTransparently default: true
            // gives AllRequests, false gives TheseProtocols.
            var expected = CoreLibs.GetDefaultFilteringSettings().FilterSecureDnsTransparently
                ? SecureDnsFilteringMethod.AllRequests
                : SecureDnsFilteringMethod.TheseProtocols;
            Assert.AreEqual(expected, windows.FilterSecureDns.SecureDnsFilteringMethod.Value);
            // The Unknown DNS blocking mode is repaired to CustomIp, while the Refused adblock
            // mode, already set, is kept.
            Assert.AreEqual(DnsBlockingMode.CustomIp, windows.BlockingModeForDnsRules.DnsBlockingMode.Value);
            Assert.AreEqual(DnsBlockingMode.Refused, windows.BlockingModeForDnsRules.AdblockBlockingMode.Value);
        }
    }
}
