/*
 * Settings migration that refreshes the feature flags of the selected DNS server from the matching
 * predefined server in the updated configuration's provider list. The selected server's ids come
 * from the current configuration. Only FeaturesTypes is copied onto the updated configuration's
 * selected server, and any lookup that finds nothing ends the migration with no change.
 */
using System.Linq;
using Sollenix.Global.Settings;
using SolleNix.Utils.SettingsUpgrade.Migration;
using SolleNix.Utils.Workaround;

namespace Sollenix.Service.Upgrade.Migration
{
    /// <summary>
    /// If the user uses the system DNS (DHCP) server, its features
    /// did not contain info about DNSSEC and DNS64 features
    /// </summary>
    [MigrationConfig(5f, nameof(MigrationUpdateCurrentDnsProviderIfNeeded), "7.10.3889")]
    [TempWorkaround("If DNS server is regular and it is pre-defined, we should update it's feature list. Task: https://tracker.example/browse/TASK-12614")]
    public class MigrationUpdateCurrentDnsProviderIfNeeded : IMigration<SettingsConfiguration>
    {
        private const string Version = "7.10.3889";

        public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
        {
            var selectedServer = currentSettingsConfiguration.DnsSettings?.SelectedServer;

            if (selectedServer == null)
            {
                return;
            }

            // Both ids must match: first the provider id, then the server id inside that provider.
            // A miss on either gives null and the early return below.
            var defaultServer = updatedSettingsConfiguration.DnsProviders?.FirstOrDefault(x => x.Id == selectedServer.ProviderId)?.Servers.FirstOrDefault(x => x.Id == selectedServer.Id);

            if (defaultServer == null)
            {
                return;
            }

            updatedSettingsConfiguration.DnsSettings.SelectedServer.FeaturesTypes = defaultServer.FeaturesTypes;
        }
    }
}
