/*
 * Copies the old hide-TLS-SNI flag from the current settings into the anti-DPI enabled flag of the
 * updated settings. If the source configuration or its protection settings are missing, nothing is
 * copied.
 */
namespace Sollenix.Service.Upgrade.Migration;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.SettingsUpgrade.Migration;
using SolleNix.Utils.Workaround;
using Global.Settings;

[TempWorkaround("We are migrating values from HideTlsSni in accordance with renaming this setting to AntiDpiEnabled")]
[MigrationConfig(15, nameof(MigrationHideTlsSniToNewSetting), "7.14.0000")]
public class MigrationHideTlsSniToNewSetting : IMigration<SettingsConfiguration>
{
    private const string KNOWN_APP_LIST_UPDATE_VERSION = "7.14.0000";

    public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
    {
        if (currentSettingsConfiguration == null || currentSettingsConfiguration.ProtectionSettings == null)
        {
            Logger.Verbose("SettingsMigration: Skip moving old isSni");
            return;
        }

        // The value is copied as is, so a false source overwrites whatever value the updated
        // configuration held before.
        updatedSettingsConfiguration.ProtectionSettings.StealthModeSettings.AntiDpiConfiguration.Enabled = currentSettingsConfiguration.ProtectionSettings.StealthModeSettings.HideTlsSni;

    }
}
