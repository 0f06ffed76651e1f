/*
 * Turns off the browser Flash and Java blocking flags in the updated settings while a settings
 * migration runs. Each flag is written only when it is currently true, and its old value is logged
 * first.
 */
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.SettingsUpgrade.Migration;
using SolleNix.Utils.Workaround;
using Sollenix.Commons.Application;
using Sollenix.Global.Settings;

namespace Sollenix.Service.Upgrade.Migration
{
    [MigrationConfig(35f, "MigrationBlockFlashJavaSettings", "8.0.0")]
    [TempWorkaround("Apply the disabling block browser flash and java")]
    public class MigrationBlockFlashJavaSettings : IMigration<SettingsConfiguration>
    {
        /// <summary>
        /// Only updatedSettingsConfiguration is read or changed; currentSettingsConfiguration is
        /// not used. The settings path is logged before any change so the log shows which settings
        /// file was migrated.
        /// </summary>
        public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
        {
            Logger.Info("MigrationBlockFlashJavaSettings#Apply(). {0}", AppSettingsConfigurator.GetSettingsPath());

            // A flag that is already false is left alone. Running the migration a second time
            // therefore changes nothing and logs nothing more.
            if (updatedSettingsConfiguration.WindowsAdvancedSettings.BlockBrowserFlash.Value)
            {
                Logger.Verbose("MigrationBlockFlashJavaSettings: Updating old value {0} in WindowsAdvancedSettings.BlockBrowserFlash", updatedSettingsConfiguration.WindowsAdvancedSettings.BlockBrowserFlash.Value);
                updatedSettingsConfiguration.WindowsAdvancedSettings.BlockBrowserFlash.Value = false;
            }

            if (updatedSettingsConfiguration.WindowsAdvancedSettings.BlockJava.Value)
            {
                Logger.Verbose("MigrationBlockFlashJavaSettings: Updating old value {0} in WindowsAdvancedSettings.BlockJava", updatedSettingsConfiguration.WindowsAdvancedSettings.BlockJava.Value);
                updatedSettingsConfiguration.WindowsAdvancedSettings.BlockJava.Value = false;
            }
        }
    }
}
