using NUnit.Framework;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Settings;
using Sollenix.Service.Upgrade.Migration;
using SolleNix.Utils.SettingsUpgrade.Migration;
using TinyIoC;

namespace Sollenix.Tests.Core
{
    [TestFixture]
    public class SettingsMigrationTests
    {
        private static SettingsConfiguration Settings(string version, bool turnOffAdvertisingId)
        {
            return new SettingsConfiguration
            {
                ApplicationVersion = version,
                NetworkSettings = new NetworkSettings(),
                ProtectionSettings = new ProtectionSettings
                {
                    StealthModeSettings = new StealthModeSettings { TurnOffAdvertisingId = turnOffAdvertisingId }
                }
            };
        }

        /// <summary>
        /// The service's upgrade path: ServerServiceLocator calls MigrationManager.Init on its
        /// container, and the settings import resolves IMigrationManager and applies the
        /// migrations newer than the version the settings were saved by.
        /// </summary>
        [Test]
        public void UpgradeAppliesOnlyTheMigrationsNewerThanTheSettingsVersion()
        {
            // Init scans every loaded assembly; this test host also loads the WPF client, which
            // Mono cannot load, so the manager is given the service assembly's types, as Init would.
            var serviceTypes = typeof(MigrationCorrectWindowsAdvertisingIdSettings).Assembly.GetTypes();
            using (var container = new TinyIoCContainer())
            {
                container.Register<IMigrationManager<SettingsConfiguration>>(new MigrationManager<SettingsConfiguration>(container, configuration => configuration.ApplicationVersion, serviceTypes));
                var manager = container.Resolve<IMigrationManager<SettingsConfiguration>>();

                // The user had turned the advertising-ID setting off; the new defaults turn it on.
                var current = Settings("8.2.0.0", false);
                var updated = Settings("8.2.0.0", true);
                manager.ApplyMigrations(current, updated, true);
                Assert.IsFalse(updated.ProtectionSettings.StealthModeSettings.TurnOffAdvertisingId, "the user's choice is carried over");

                // Settings saved by the version that introduced the migration are left alone.
                var newer = Settings("88.8.8888.0", true);
                manager.ApplyMigrations(current, newer, true);
                Assert.IsTrue(newer.ProtectionSettings.StealthModeSettings.TurnOffAdvertisingId);
            }
        }
    }
}
