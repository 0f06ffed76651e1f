/*
 * Runs MigrationAdvancedSettingsToWindowsAdvancedSettings2 with old AdvancedSettings holding four
 * entries and updated WindowsAdvancedSettings whose groups already exist, some with values of
 * their own. The assertions check that each old entry's value lands in its grouped setting, with
 * the string and drop-box values converted to the setting's type. Values that have no old entry
 * keep what the updated settings held.
 */
using NUnit.Framework;
using Sollenix.Commons.Model.Settings;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Settings;
using Sollenix.Service.Upgrade.Migration;

namespace Sollenix.Tests.SvcSettings
{
    /// <summary>
    /// Upgrading to 8.*: the old advanced settings entries become the grouped Windows advanced settings; a value the
    /// old entries lack keeps what the updated file holds.
    /// </summary>
    [TestFixture]
    public class AdvancedSettingsUpgradeTests
    {
        [Test]
        public void OldEntriesBecomeTheGroupedWindowsAdvancedSettings()
        {
            // Entries are stored under AdvancedSettingKeys with values of different kinds: a bool,
            // a string, a list and a drop-box.
            var old = new Sollenix.Global.Model.Settings.AdvancedSettings();
            old.Set(new AdvancedSettingsEntry(AdvancedSettingKeys.IncreaseFirstPacketSize, true));
            // Given as a string; the migration must parse it into the uint 45.
            old.Set(new AdvancedSettingsEntry(AdvancedSettingKeys.TcpKeepaliveIdleInterval, "45"));
            old.Set(new AdvancedSettingsEntry(AdvancedSettingKeys.ExcludedIpRangesList, new System.Collections.Generic.List<string> { "10.0.0.0/8" }));
            // Drop-box index 1 for SecureDnsFilteringMethod, which the assertion below expects to
            // become enum value 2.
            old.Set(new AdvancedSettingsEntry(AdvancedSettingKeys.SecureDnsFilteringMethod, new AdvancedSettingDropBox(1, typeof(SecureDnsFilteringMethod))));
            var windows = new WindowsAdvancedSettings
            {
                ExcludeIpRangesFromFiltering = new ExcludeIpRangesFromFiltering { ExcludedIpRangesList = new RepeatedStringAdvancedSetting() },
                WifiExclusionsDns = new RepeatedStringAdvancedSetting(),
                BlockingModeForDnsRules = new BlockingModeForDnsRules { AdblockBlockingMode = new BlockingModeAdvancedSetting(DnsBlockingMode.Refused) },
                TcpKeepaliveForOutgoingSockets = new TcpKeepaliveForOutgoingSockets { TcpKeepaliveTimeoutSeconds = new Uint32AdvancedSetting(9) },
                FilterSecureDns = new FilterSecureDns { SecureDnsFilteringMethod = new SecureDnsFilteringMethodAdvancedSetting(SecureDnsFilteringMethod.DoH) },
                DnsFallback = new DnsFallbackSettings { Exclusions = new RepeatedStringAdvancedSetting() }
            };
            var updated = new SettingsConfiguration { WindowsAdvancedSettings = windows };

            // The updated settings hold DoH for the secure DNS method beforehand, so the result
            // shows that the old entry overrides a value already present.
            new MigrationAdvancedSettingsToWindowsAdvancedSettings2().Apply(new SettingsConfiguration { AdvancedSettings = old }, updated);

            Assert.IsTrue(windows.IncreaseFirstPacketSize.Value);
            Assert.AreEqual(45u, windows.TcpKeepaliveForOutgoingSockets.TcpKeepaliveIdleInterval.Value);
            // TcpKeepaliveTimeoutSeconds has no old entry, so the 9 preset in the updated settings
            // stays.
            Assert.AreEqual(9u, windows.TcpKeepaliveForOutgoingSockets.TcpKeepaliveTimeoutSeconds.Value);
            Assert.AreEqual(new[] { "10.0.0.0/8" }, windows.ExcludeIpRangesFromFiltering.ExcludedIpRangesList.Value);
            Assert.AreEqual((SecureDnsFilteringMethod)2, windows.FilterSecureDns.SecureDnsFilteringMethod.Value, "the old drop-box index counts from one");
            // There is no old entry for the adblock blocking mode, so Refused stays.
            Assert.AreEqual(DnsBlockingMode.Refused, windows.BlockingModeForDnsRules.AdblockBlockingMode.Value);
        }
    }
}
