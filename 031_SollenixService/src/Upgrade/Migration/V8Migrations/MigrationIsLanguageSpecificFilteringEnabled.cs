/*
 * Makes the upgraded IsLanguageSpecificFilteringEnabled flag match the old
 * IsLanguagesFiltersAutoDetectionEnabled flag. If the current settings or their ProtectionSettings
 * are null, the updated value is left unchanged.
 */
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.SettingsUpgrade.Migration;
using SolleNix.Utils.Workaround;
using Sollenix.Global.Settings;

namespace Sollenix.Service.Upgrade.Migration.V8Migrations
{
    [TempWorkaround("Enables IsLanguageSpecificFilteringEnabled if autodetect enabled.")]
    [MigrationConfig(23.8f, nameof(MigrationIsLanguageSpecificFilteringEnabled), "8.0.0")]
    public class MigrationIsLanguageSpecificFilteringEnabled : IMigration<SettingsConfiguration>
    {
        public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
        {
            // Only the current settings are null-checked; the updated settings and their
            // ProtectionSettings are used as they are.
            if (currentSettingsConfiguration == null || currentSettingsConfiguration.ProtectionSettings == null)
            {
                Logger.Verbose($"{nameof(MigrationIsLanguageSpecificFilteringEnabled)}: Nothing to do.");
                return;
            }

            // With autodetection off, the flag is explicitly written as false rather than left at
            // its prior value.
            if (!currentSettingsConfiguration.ProtectionSettings.IsLanguagesFiltersAutoDetectionEnabled)
            {
                updatedSettingsConfiguration.ProtectionSettings.IsLanguageSpecificFilteringEnabled = false;

                return;
            }

            Logger.Verbose($"{nameof(MigrationIsLanguageSpecificFilteringEnabled)}: Enable IsLanguageSpecificFilteringEnabled.");

            // With autodetection on, the flag becomes true.
            updatedSettingsConfiguration.ProtectionSettings.IsLanguageSpecificFilteringEnabled = true;
        }
    }
}
