/*
 * Moves the updated settings from the FilterWithDriver filtering mode to FilterWithDriverV2; the
 * current settings are not read.
 */
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.SettingsUpgrade.Migration;
using Sollenix.Commons;
using Sollenix.Commons.Utils;
using Sollenix.Global.Model.Enums;
using Sollenix.Global.Model.WindowsRegistry;
using Sollenix.Global.Settings;
using Logger = SolleNix.Utils.Base.Logging.Logger;

namespace Sollenix.Service.Upgrade.Migration
{
    /// <summary>
    /// Migration ensures driver flag in filtering mode for current build
    /// </summary>
    [MigrationConfig(37.0f, "MigrationEnsureDriverFlagInFilteringMode", "8.0.5500.0")]
    public class MigrationEnsureDriverFlagInFilteringMode : IMigration<SettingsConfiguration>
    {
        /// <summary>
        /// Based on the version formatter: release_number.build_number.0.0
        /// </summary>
        private const string MigrationVersion = "8.0.5500.0";

        /// <inheritdoc />
        public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
        {
            // Only the exact FilterWithDriver value is switched, so any other mode,
            // FilterWithDriverV2 included, is left as it is, and a second run changes nothing.
            if (updatedSettingsConfiguration.NetworkSettings.FilteringMode != FilteringMode.FilterWithDriver)
            {
                Logger.Info("Skipping migration - current version doesn't support driver flag");
                return;
            }

            Logger.Info("Changing driver flag");
            // Written in place on the network settings of the updated configuration.
            updatedSettingsConfiguration.NetworkSettings.FilteringMode = FilteringMode.FilterWithDriverV2;
        }
    }
}
