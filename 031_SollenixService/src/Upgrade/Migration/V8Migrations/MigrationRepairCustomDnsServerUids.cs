/*
 * Finds custom DNS servers in the updated settings whose Uid equals the reserved system DNS server
 * uid, and gives each one a new hyphen-less GUID. If the selected DNS server held that uid before
 * the change, the selection is set to the system DNS service's SystemDnsServer. The current
 * settings are not read.
 */
using System.Linq;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Common;
using SolleNix.Utils.Json;
using SolleNix.Utils.SettingsUpgrade.Migration;
using SolleNix.Utils.Workaround;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Settings;
using Sollenix.Service.Dns;

namespace Sollenix.Service.Upgrade.Migration.V8Migrations
{
    [TempWorkaround("Repairs custom dns servers that were assigned the reserved system uid by the buggy MigrationCustomDnsServers on the first 7.x -> 8.x upgrade.")]
    [MigrationConfig(23.8f, nameof(MigrationRepairCustomDnsServerUids), "8.0.5545.0")]
    public class MigrationRepairCustomDnsServerUids : IMigration<SettingsConfiguration>
    {
        private const string V800_5545_0 = "8.0.5545.0";

        private readonly ISystemDnsService _systemDnsService;

        public MigrationRepairCustomDnsServerUids(ISystemDnsService systemDnsService)
        {
            _systemDnsService = systemDnsService;
        }

        public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
        {
            var customServers = updatedSettingsConfiguration?.DnsSettings?.CustomDnsServers;
            // Only a null list counts as having nothing to repair. An empty list passes on and
            // stops at the count check below without logging.
            if (customServers == null)
            {
                Logger.Info($"{nameof(MigrationRepairCustomDnsServerUids)}: no custom dns servers, nothing to repair");
                return;
            }

            // ToList fixes the matches before their uids change, so the loop and the count in the
            // log both refer to the same servers.
            var reservedUidServers = customServers.Where(s => s.Uid == Sollenix.Commons.Constants.SYSTEM_DNS_SERVER_UID).ToList();
            if (reservedUidServers.Count == 0)
            {
                return;
            }

            // This must be evaluated before the loop. If the selected server is one of the same
            // objects being repaired, its Uid would no longer match after reassignment.
            var selectedServerWasRepaired =
                updatedSettingsConfiguration.DnsSettings.SelectedDnsServer is {} selectedServer
                && selectedServer.Uid == Sollenix.Commons.Constants.SYSTEM_DNS_SERVER_UID;

            foreach (var server in reservedUidServers)
            {
                // Each matching server gets its own new GUID, so two servers that shared the
                // reserved uid end up with different uids.
                server.Uid = GuidUtils.GetGuidWithoutHyphens();
            }

            if (selectedServerWasRepaired)
            {
                // The selected server was the reserved-uid one; point to it again now that the uid exists.
                updatedSettingsConfiguration.DnsSettings.SelectedDnsServer = _systemDnsService.SystemDnsServer;
            }

            Logger.Info($"{nameof(MigrationRepairCustomDnsServerUids)}: repaired {reservedUidServers.Count} custom dns server(s) with reserved system uid; " +
                        $"selected dns server: {updatedSettingsConfiguration.DnsSettings.SelectedDnsServer}; was: {customServers.Serialize()}");
        }
    }
}
