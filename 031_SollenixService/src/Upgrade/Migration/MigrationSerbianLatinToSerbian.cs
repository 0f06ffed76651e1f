/*
 * Settings migration that rewrites the updated configuration's application language from the
 * Serbian Latin code 'sr-Latn' to the plain Serbian code 'sr' and leaves any other language as it
 * is. Apply reads and changes only the updated configuration's general settings, in place. The
 * current configuration is never consulted.
 */
using Sollenix.Global.Settings;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.SettingsUpgrade.Migration;

namespace Sollenix.Service.Upgrade.Migration
{
    /// <summary>
    /// Renames serbian - latin language 'sr-Latn' into 'sr'
    /// </summary>
    [MigrationConfig(38f, nameof(MigrationSerbianLatinToSerbian), "8.0.5524.0")]
    public class MigrationSerbianLatinToSerbian : IMigration<SettingsConfiguration>
    {
        private const string Version = "8.0.5524.0";
        private const string SrLocLatin = "sr-Latn";
        private const string SrLoc = "sr";

        /// <inheritdoc />
        public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
        {
            if (updatedSettingsConfiguration?.GeneralSettings == null)
            {
                Logger.Warn("[MigrationSerbianLatinToSerbian][Apply]: updated general settings is null");
                return;
            }

            var applicationLanguage = updatedSettingsConfiguration.GeneralSettings.ApplicationLanguage;
            if (!applicationLanguage.EqualsIgnoreCase(SrLocLatin))
            {
                // Any language other than 'sr-Latn' ends here, including a value that is already
                // 'sr'. Running the migration a second time therefore changes nothing.
                Logger.Verbose("[MigrationSerbianLatinToSerbian][Apply]: application language is {0}", applicationLanguage);
                return;
            }

            // The new code is written into the updated configuration object itself, so the caller
            // sees the change without any return value.
            updatedSettingsConfiguration.GeneralSettings.ApplicationLanguage = SrLoc;
            Logger.Info("[MigrationSerbianLatinToSerbian][Apply]: Replace old language culture {0} to new {1}", SrLocLatin, SrLoc);
        }
    }
}
