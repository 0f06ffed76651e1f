/*
 * Maps DNS protection settings between the service model and the UI model in both directions. Each
 * direction first runs the base mapping, then rebuilds the custom DNS server list. Each server is
 * converted by the injected server mapper.
 */
using SolleNix.Utils.HashUtils;
using Sollenix.Commons.Mapping;
using ServiceModelsName = Sollenix.Service.Models;
using Sollenix.UI.Models;

namespace Sollenix.UI.Mappers.ServiceMapping
{
    [SupportedVersionHash(-230027382)]
    [CreatesMappingFor(typeof(DnsProtectionSettings))]
	public class DnsProtectionSettingsServiceMapper : AutoMapper<ServiceModelsName.DnsProtectionSettings, DnsProtectionSettings>
	{
		/// <summary>
		/// This injected mapper converts each DnsServer element. It is used in both directions
		/// through its two Map overloads.
		/// </summary>
		private readonly IMapper<ServiceModelsName.DnsServer, DnsServer> dnsServerMapper;

		public DnsProtectionSettingsServiceMapper(IMapper<ServiceModelsName.DnsServer, DnsServer> dnsServerMapper)
		{
			this.dnsServerMapper = dnsServerMapper;
		}

		protected override void MapInternal(ServiceModelsName.DnsProtectionSettings source, DnsProtectionSettings target)
		{
			base.MapInternal(source, target);

			// Clearing first discards whatever the target list already held, from the base step or
			// an earlier use of this target. The list then holds exactly one converted entry per
			// source server, in source order, and an empty source leaves it empty.
			target.CustomDnsServers.Clear();
			foreach (var sourceNestedModel in source.CustomDnsServers)
			{
				target.CustomDnsServers.Add(dnsServerMapper.Map(sourceNestedModel));
			}
		}

		protected override void MapInternal(DnsProtectionSettings source, ServiceModelsName.DnsProtectionSettings target)
		{
			base.MapInternal(source, target);

			target.CustomDnsServers.Clear();
			foreach (var sourceNestedModel in source.CustomDnsServers)
			{
				target.CustomDnsServers.Add(dnsServerMapper.Map(sourceNestedModel));
			}
		}
	}
}
