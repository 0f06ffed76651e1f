using Sollenix.Global.Settings;
using SolleNix.Utils.SettingsUpgrade.Migration;

namespace Sollenix.Service.Upgrade.Migration
{
    /// <summary>
    /// This migration is required to introduce changes introduced in AG-10212:
    /// 1. Updates to the Stealth mode page in SolleNix.
    ///     - Replace combo boxes with standard toggle buttons.
    ///     - Remove descriptions from these toggle buttons.
    /// 2. Set Windows' advertising ID settings to false by default.
    /// </summary>
    [MigrationConfig(3, nameof(MigrationCorrectWindowsAdvertisingIdSettings), version: "88.8.8888.0")]
    public class MigrationCorrectWindowsAdvertisingIdSettings : IMigration<SettingsConfiguration>
    {
        /// <inheritdoc />
        public void Apply(SettingsConfiguration currentSettingsConfiguration,
            SettingsConfiguration updatedSettingsConfiguration)
        {
            // Any missing section on either side means there is nothing to carry over, so the
            // updated default is left in place.
            if (updatedSettingsConfiguration == null ||
                updatedSettingsConfiguration.ProtectionSettings == null ||
                updatedSettingsConfiguration.ProtectionSettings.StealthModeSettings == null ||
                currentSettingsConfiguration == null ||
                currentSettingsConfiguration.ProtectionSettings == null ||
                currentSettingsConfiguration.ProtectionSettings.StealthModeSettings == null)
            {
                return;
            }

            // The user's old choice is copied onto the updated settings, so the new default
            // applies only where the old file had no stealth settings.
            var isAdvertisingIdEnabled =
                currentSettingsConfiguration.ProtectionSettings.StealthModeSettings.TurnOffAdvertisingId;
            updatedSettingsConfiguration.ProtectionSettings.StealthModeSettings.TurnOffAdvertisingId = isAdvertisingIdEnabled;
        }
    }
}
