/*
 * During the 8.0.0 settings migration, turns DnsFiltersEnabled on in the upgraded settings and
 * logs the change.
 */
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.SettingsUpgrade.Migration;
using SolleNix.Utils.Workaround;
using Sollenix.Global.Settings;

namespace Sollenix.Service.Upgrade.Migration.V8Migrations
{
    [TempWorkaround("DnsFiltersEnabled is a new setting and it should be updated by default.")]
    [MigrationConfig(23.6f, nameof(MigrationEnableDnsFilters), "8.0.0")]
    public class MigrationEnableDnsFilters : IMigration<SettingsConfiguration>
    {
        public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
        {
            // The current settings are never read, so a user who had DNS filters off before the
            // upgrade has them on afterwards.
            updatedSettingsConfiguration.DnsSettings.DnsFiltersEnabled = true;
            Logger.Info($"{nameof(MigrationEnableDnsFilters)}: enabled dns filters");
        }
    }
}
