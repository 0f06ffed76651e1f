using NUnit.Framework;
using Sollenix.Commons.Model.Settings;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Settings;
using Sollenix.Service.Upgrade.Migration.V8Migrations;
using AdvancedSettingKeys = Sollenix.Commons.Constants.Settings.AdvancedSettings;
using AntiDpiConfiguration = Sollenix.Global.Model.Protobuf.AntiDpiConfiguration;

namespace Sollenix.Tests.SvcSettings
{
    /// <summary>
    /// Upgrading from 7.*: the Anti-DPI values kept in the old advanced settings entries and the stealth-mode switch
    /// become the Anti-DPI configuration message of the tracking protection settings.
    /// </summary>
    [TestFixture]
    public class AntiDpiMigrationTests
    {
        [Test]
        public void OldAdvancedEntriesBecomeTheAntiDpiConfiguration()
        {
            var oldAdvanced = new AdvancedSettings();
            oldAdvanced.Set(new AdvancedSettingsEntry(AdvancedSettingKeys.AntiDpiClientHelloFragmentSize, "3"));
            oldAdvanced.Set(new AdvancedSettingsEntry(AdvancedSettingKeys.AntiDpiHttpSpaceJuggling, true));
            var current = new SettingsConfiguration
            {
                AdvancedSettings = oldAdvanced,
                ProtectionSettings = new ProtectionSettings { StealthModeSettings = new StealthModeSettings { AntiDpiEnabled = true } }
            };
            var updated = new SettingsConfiguration
            {
                ProtectionSettings = new ProtectionSettings { StealthModeSettings = new StealthModeSettings { AntiDpiConfiguration = new AntiDpiConfiguration { HttpSplitFragmentSize = 7 } } }
            };

            new MigrationAntiDpiConfigurationToStealthModeSettings().Apply(current, updated);

            var antiDpi = updated.ProtectionSettings.StealthModeSettings.AntiDpiConfiguration;
            Assert.IsTrue(antiDpi.Enabled);
            Assert.AreEqual(3u, antiDpi.ClientHelloSplitFragmentSize);
            Assert.IsTrue(antiDpi.HttpSpaceJuggling);
            Assert.AreEqual(7u, antiDpi.HttpSplitFragmentSize, "a value the old settings lack stays as it was");
        }
    }
}
