/*
 * Turns the DNS module on during the upgrade when it was off before and the new settings bring a
 * providers list. It sets IsEnabled and a default selected server on the updated DNS settings. It
 * then schedules a service message carrying that server's name and type through the communication
 * service.
 */
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Settings;
using Sollenix.Ipc.Events;
using Sollenix.Service.Dns;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Client;
using SolleNix.Utils.SettingsUpgrade.Migration;
using SolleNix.Utils.Workaround;

namespace Sollenix.Service.Upgrade.Migration
{
    /// <summary>
    /// Migration should enable DNS module and select default DNS server (if needed), in case when:
    /// 1) DNS module is disabled in current client settings,
    /// 2) we have DNS providers list in updated client settings.
    /// </summary>
    [MigrationConfig(17.0f, "MigrationEnableDnsModuleAndSelectDefaultDnsServerIfNeeded", "7.13.4225")]
    [TempWorkaround("Enable DNS module and select Default DNS server if needed")]
    public class MigrationEnableDnsModuleAndSelectDefaultDnsServerIfNeeded : IMigration<SettingsConfiguration>
    {
        private const string LastMigrationVersion = "7.13.4225";

        private readonly ICommunicationService _communicationService;

        public MigrationEnableDnsModuleAndSelectDefaultDnsServerIfNeeded(ICommunicationService communicationService)
        {
            _communicationService = communicationService;
        }


        /// <inheritdoc/>
        public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
        {
            // The three guards run in this order, and each ends the migration: missing current DNS
            // settings, DNS already enabled, then no providers list in the updated settings.
            if (currentSettingsConfiguration.DnsSettings == null)
            {
                Logger.Verbose("Skipping migration - because current DNS settings is undefined");
                return;
            }

            if (currentSettingsConfiguration.DnsSettings.IsEnabled)
            {
                Logger.Verbose("Skipping migration - because current DNS settings is already enabled");
                return;
            }

            if (updatedSettingsConfiguration.DnsProviders == null)
            {
                Logger.Verbose("Skipping migration - because updated settings contain on DNS servers list");
                return;
            }

            Logger.Verbose("Enabling DNS module and selecting default DNS server");

            // When the updated settings have DnsSettings, that object is changed in place;
            // otherwise a fresh DnsSettings is created for this call.
            var dnsSettings = updatedSettingsConfiguration.DnsSettings ?? new DnsSettings();
            dnsSettings.IsEnabled = true;
            dnsSettings.SelectedServer = DnsServerHelper.GetDefaultDnsServer(updatedSettingsConfiguration.DnsProviders);

            // The message is built from the server just chosen, so it matches what was written
            // into dnsSettings.
            var serviceMessage = new ServiceEnableDnsModuleAndSelectDefaultServerMessage(
                dnsSettings.SelectedServer.Name,
                dnsSettings.SelectedServer.ServerType);
            // The message is only handed to the communication service here; when it is delivered
            // depends on that service.
            _communicationService.Schedule(serviceMessage);
        }
    }
}
