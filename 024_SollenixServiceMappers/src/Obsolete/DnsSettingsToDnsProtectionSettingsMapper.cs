/*
 * Maps DNS protection settings between the settings model and the service model in both
 * directions. Every server, the selected one and each custom one, goes through the injected DNS
 * server mapper. Null parts of the source are skipped rather than cleared, so the target keeps
 * whatever it already held there.
 */
using System.Linq;
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Models;

namespace Sollenix.Service.Mappers.Obsolete
{
    /// <summary>
    /// DNS settings model to DNS protection settings model mapping.
    /// </summary>
    public class DnsSettingsToDnsProtectionSettingsMapper : AutoMapper<DnsSettings, DnsProtectionSettings>
    {
        /// <summary>
        /// Converts servers both ways; which Map overload runs is chosen by the argument's type,
        /// single server or collection.
        /// </summary>
        private readonly IMapper<DnsServerExt, DnsServer> _dnsServerMapper;

        public DnsSettingsToDnsProtectionSettingsMapper(IMapper<DnsServerExt, DnsServer> dnsServerMapper)
        {
            _dnsServerMapper = dnsServerMapper;
        }

        protected override void MapInternal(DnsSettings source, DnsProtectionSettings target)
        {
            target.Enabled = source.IsEnabled;
            target.DnsFiltersEnabled = source.DnsFiltersEnabled;

            var selectedDnsServer = source.SelectedDnsServer;

            // With no selected server in the source, the target's existing selection is left as it
            // was.
            if (selectedDnsServer != null)
            {
                var mapped = _dnsServerMapper.Map(selectedDnsServer);
                target.SelectedDnsServer = mapped;
            }

            var customDnsServers = source.CustomDnsServers;
            if (customDnsServers != null)
            {
                var mapped = _dnsServerMapper.Map(customDnsServers);
                // ToList materializes the mapped servers into a new list that is assigned to the
                // target.
                target.CustomDnsServersProxy = mapped.ToList();
            }
        }

        protected override void MapInternal(DnsProtectionSettings source, DnsSettings target)
        {
            target.IsEnabled = source.Enabled;
            target.DnsFiltersEnabled = source.DnsFiltersEnabled;

            var selectedDnsServer = source.SelectedDnsServer;
            
            // Follows the same skip-on-null rules as the forward direction.
            if (selectedDnsServer != null)
            {
                var mapped = _dnsServerMapper.Map(selectedDnsServer);
                target.SelectedDnsServer = mapped;
            }

            var customDnsServers = source.CustomDnsServersProxy;
            if (customDnsServers != null)
            {
                var mapped = _dnsServerMapper.Map(customDnsServers);
                target.CustomDnsServers = mapped.ToList();
            }
        }
    }
}
