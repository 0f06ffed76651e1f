namespace Sollenix.Service.Upgrade.Migration;

using Commons.Model.Settings;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.SettingsUpgrade.Migration;
using Global.Settings;

[MigrationConfig(19, nameof(MigrationMoveBlockFlashSettingToAdvancedSettings), "7.18.0")]
public class MigrationMoveBlockFlashSettingToAdvancedSettings : IMigration<SettingsConfiguration>
{
    private const string KNOWN_APP_LIST_UPDATE_VERSION = "7.18.0";

    public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
    {
        // When the old stealth settings are missing, the value defaults to false.
        var blockFlashSetting = currentSettingsConfiguration.ProtectionSettings?.StealthModeSettings?.BlockBrowserFlash ?? false;

        if (updatedSettingsConfiguration.AdvancedSettings == null)
        {
            return;
        }

        var advancedEntry = updatedSettingsConfiguration.AdvancedSettings.AdvancedSettingsEntries.Find(b => b.Key == Commons.Constants.Settings.AdvancedSettings.AllowAdobeFlashPlayer);
        if (advancedEntry == null)
        {
            Logger.Verbose("SettingsMigration: advancedEntry for AllowAdobeFlashPlayer is null, ignore");
            return;
        }
        // The existing entry is changed and written back through Set. When the key is missing, the
        // advanced settings stay untouched.
        advancedEntry.Value = blockFlashSetting;
        updatedSettingsConfiguration.AdvancedSettings.Set(advancedEntry);
    }
}
