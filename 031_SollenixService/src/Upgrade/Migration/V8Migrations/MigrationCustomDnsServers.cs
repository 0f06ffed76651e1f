using Sollenix.Commons.Extensions;
using Sollenix.Commons.Utils;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Settings;
using Sollenix.Service.Dns;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Json;
using SolleNix.Utils.SettingsUpgrade.Migration;
using SolleNix.Utils.Workaround;
using System.Linq;
using Sollenix.Global.Model.Dns;
using Logger = SolleNix.Utils.Base.Logging.Logger;

namespace Sollenix.Service.Upgrade.Migration.V8Migrations
{
    /// <summary>
    /// This migration migrates legacy DnsServer of the built dns providers <see cref="Global.Model.Dns.DnsProvider"></see> and user-defined custom servers to 
    /// the new type system: <see cref="DnsServerExt"/>
    /// </summary>
    [TempWorkaround("Migrates custom dns servers from old type system to the sciter type system.")]
    [MigrationConfig(23.7f, nameof(MigrationCustomDnsServers), "8.0.0")]
    public class MigrationCustomDnsServers : IMigration<SettingsConfiguration>
    {
        private readonly ISystemDnsService _systemDnsService;

        public MigrationCustomDnsServers(ISystemDnsService systemDnsService)
        {
            _systemDnsService = systemDnsService;
        }

        public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
        {
            if (currentSettingsConfiguration?.DnsProviders == null)
            {
                Logger.Info($"{nameof(MigrationCustomDnsServers)} [Apply]: DNS providers is null");
                return;
            }

            Logger.Info($"{nameof(MigrationCustomDnsServers)} [Apply]: started");

            // Moves the custom dns server from custom dns provider to the customDnsServers list
            var customDnsServers = currentSettingsConfiguration.DnsProviders
                .Where(provider => provider.IsCustom)
                .SelectMany(provider => provider.Servers.Select(server =>
                {
                    // The name is filled in before conversion because GetDnsServerExtFrom copies
                    // Name as it is at that moment.
                    SetNameFromProvider(server, provider);
                    // Servers from custom providers are passed as custom, so their legacy ids are
                    // kept as the new Uid.
                    return GetDnsServerExtFrom(server, true);
                }))
                .ToList();

            // Appends to any custom servers already present; running the migration twice would add
            // the same servers again.
            updatedSettingsConfiguration.DnsSettings.CustomDnsServers.AddRange(customDnsServers);

            var selectedLegacyServer = currentSettingsConfiguration.DnsSettings.SelectedServer;

            if (selectedLegacyServer == null)
            {
                Logger.Warn($"{nameof(MigrationCustomDnsServers)} [Apply]: selected legacy server is null");
                // With no selection in the legacy settings, the system DNS server becomes the
                // selected one.
                updatedSettingsConfiguration.DnsSettings.SelectedDnsServer = _systemDnsService.SystemDnsServer;
                return;
            }

            var openProvider = currentSettingsConfiguration.DnsProviders.FirstOrDefault(provider => provider.Id == selectedLegacyServer.ProviderId);

            // The selected server object is renamed in place in the current settings before
            // conversion.
            SetNameFromProvider(selectedLegacyServer, openProvider);

            // An unknown provider id counts as not custom, so a selected server with id 0 gets a
            // newly generated Uid.
            var isCustom = openProvider != null && openProvider.IsCustom;

            // It doesn't matter if it's a build-in or a user-defined provider
            updatedSettingsConfiguration.DnsSettings.SelectedDnsServer = GetDnsServerExtFrom(selectedLegacyServer, isCustom);

            Logger.Info($"{nameof(MigrationCustomDnsServers)} [Apply]: currently selected dns server is {updatedSettingsConfiguration.DnsSettings.SelectedDnsServer} and list of custom dns servers is {updatedSettingsConfiguration.DnsSettings.CustomDnsServers.Serialize()}");
        }

        private static void SetNameFromProvider(Global.Model.Dns.DnsServer server, Global.Model.Dns.DnsProvider provider)
        {
            // If user defined server has no name, use a user-defined provider name.
            // Provider name is a optional field for the user-defined dns servers.
            if (server.Name != null || provider?.Name == null)
            {
                return;
            }

            server.Name = provider.Name;
        }

        internal static DnsServerExt GetDnsServerExtFrom(Global.Model.Dns.DnsServer legacyServer, bool isCustom)
        {
            // In the old type system there was a reserved id (0) for user-defined dns server.
            // We need to change this to generated GUID.
            var serverIsUserDefined = !isCustom && legacyServer.Id == 0;

            return new Global.Model.Protobuf.DnsServerExt
            {
                Uid = serverIsUserDefined ? SolleNix.Utils.Common.GuidUtils.GetGuidWithoutHyphens() : legacyServer.Id.ToString(),
                Upstreams = legacyServer.Addresses,
                Name = legacyServer.Name
            };
        }
    }
}
