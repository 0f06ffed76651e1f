/*
 * Adds an explicit port to DNS-over-QUIC addresses of user-defined DNS providers in the current
 * settings. It then stores each changed provider through IPreferencesService by deleting and
 * re-saving it. Addresses containing StampSubstring are kept as they are, as are ones whose URI
 * already has a port or that fail to parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.SettingsUpgrade.Migration;
using SolleNix.Utils.Workaround;
using Sollenix.Global.Model.Dns;
using Sollenix.Global.Model.Enums;
using Sollenix.Global.Settings;
using Sollenix.Service.Database;

namespace Sollenix.Service.Upgrade.Migration
{
    [MigrationConfig(MigrationNumber, nameof(MigrationToNewDoqVersion), MigrationDate, null, true, true, false, 0)]
    [TempWorkaround("if you have custom user's quic:// URLs and DoQ sdns:// stamps in your server list, they (excluding SolleNix's) should be changed from quic://example.org to quic://example.org:8853. DoQ sdns:// stamps should also be patched to include port, if they are in list.")]
    public class MigrationToNewDoqVersion : IMigration<SettingsConfiguration>
    {
        private const string MigrationDate = "7.11.4018";
        private const float MigrationNumber = 4;

        private const string StampSubstring = "sollenix";

        private const int DefaultPort = 8853;

        private readonly IPreferencesService _preferencesService;

        public MigrationToNewDoqVersion(IPreferencesService preferencesService)
        {
            _preferencesService = preferencesService;
        }

        public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
        {
            Logger.Verbose("DOQ Migration started");
            
            if (currentSettingsConfiguration.DnsProviders == null)
            {
                Logger.Info("Doq migraion exited cause currentSettingsConfiguration.DnsProviders == null");
                return;
            }
            
            // Reads currentSettingsConfiguration, not the updated one; only custom providers and
            // their DoQ servers are touched.
            foreach (var provider in currentSettingsConfiguration.DnsProviders)
            {
                if (!provider.IsCustom)
                {
                    continue;
                }

                foreach (var server in provider.Servers)
                {
                    if (server.ServerType != DnsServerType.DnsOverQuic)
                    {
                        continue;
                    }

                    var transformedAddresses = new List<string>();
                    foreach (var address in server.Addresses)
                    {
                        if (StringUtils.Contains(address, StampSubstring))
                        {
                            transformedAddresses.Add(address);
                            continue;
                        }

                        TryTransformToSdnsOrToUri(address, transformedAddresses, server);
                    }

                    // Every DoQ address, changed or not, goes into the new list, so the count and
                    // order of addresses stay the same.
                    server.Addresses = transformedAddresses;

                    server.UpdateUpstreamsMap();

                    // Runs once per DoQ server inside the server loop, so a provider with two DoQ
                    // servers is deleted and saved twice, each time with all changes made so far.
                    _preferencesService.DeleteDnsProvider(provider.Id);
                    _preferencesService.SaveDnsProvider(provider);
                }
            }
        }

        private static void TryTransformToSdnsOrToUri(string address, List<string> transformedAddresses, DnsServer server)
        {
            try
            {
                var uri = new Uri(address);

                if (uri.Port != -1)
                {
                    transformedAddresses.Add(address);
                    return;
                }

                string modifiedUri = $"{address}:{DefaultPort}";
                Logger.Info("Port {0} added to {1}", DefaultPort, address);
                transformedAddresses.Add(modifiedUri);
            }
            catch (Exception)
            {
                // A string that Uri cannot parse is kept unchanged rather than dropped.
                Logger.Info("Failed processing address {0}, from server {1}", address, server);
                transformedAddresses.Add(address);
            }
        }

    }
}
