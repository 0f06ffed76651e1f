/*
 * Maps DNS protection settings, domain lists and filter subscriptions between the domain and
 * protobuf models and the UI types. Collections are rebuilt wholesale in each direction through an
 * injected element mapper. The filter subscription mapper copies four scalar fields each way.
 */
using System.Collections.Generic;
using System.Linq;
using SolleNix.Sciter.Types;
using SolleNix.Utils.HashUtils;
using Sollenix.Commons.Mapping;
using ProtoDnsServer = Sollenix.Global.Model.Protobuf.DnsServerExt;
using SciterDnsServer = SolleNix.Sciter.Types.DnsServer;

namespace Sollenix.UI.SciterMapping.Mapping
{
    using Domain = SolleNix.Sciter.Types.Domain;
	#region Auto generated mappers

	/// <summary>
	/// Converts the DNS settings model to the UI DNS protection group and back, including its list
	/// of custom DNS servers.
	/// </summary>
	[CreatesMappingFor(typeof(DnsProtectionSettings))]
	[SupportedVersionHashAttribute(1012230740)]
	public class DnsSettingsToDnsProtectionSettingsMapper :
		AutoMapper<Global.Model.Settings.DnsSettings, DnsProtectionSettings>
	{
		private readonly IMapper<ProtoDnsServer, SciterDnsServer> m_DnsServerMapper;

		public DnsSettingsToDnsProtectionSettingsMapper(IMapper<ProtoDnsServer, SciterDnsServer> dnsServerMapper)
		{
			m_DnsServerMapper = dnsServerMapper;
		}

		/// <summary>
		/// Sets the enabled flag and then rebuilds the UI server list from the source servers.
		/// </summary>
		protected override void MapInternal(Global.Model.Settings.DnsSettings source, DnsProtectionSettings target)
		{
			target.Enabled = source.IsEnabled;

			// The target's existing list is emptied first. Without this, mapping twice into the
			// same object would append the servers again.
			target.CustomDnsServers.Clear();
			// ToList completes every element conversion before anything is added to the target
			// list.
			var servers =
				m_DnsServerMapper.Map(source.CustomDnsServers)
					.ToList();
			target.CustomDnsServers.AddRange(servers);
		}

		/// <summary>
		/// Reverse direction: the target receives a new list instead of having its old one cleared.
		/// </summary>
		protected override void MapInternal(DnsProtectionSettings source, Global.Model.Settings.DnsSettings target)
		{
			target.IsEnabled = source.Enabled;
			target.CustomDnsServers =
				m_DnsServerMapper.Map(source.CustomDnsServers)
					.ToList();
		}
	}

	/// <summary>
	/// Maps a protobuf domains list to the UI domains list and back, converting each domain with
	/// the injected domain mapper.
	/// </summary>
	[CreatesMappingFor(typeof(DomainsList))]
	[SupportedVersionHashAttribute(-63828392)]
	public class DomainsListMapper : AutoMapper<Global.Model.Protobuf.DomainsList, DomainsList>
	{
		private readonly IMapper<Global.Model.Protobuf.Domain, Domain> m_DomainMapper;

		public DomainsListMapper(IMapper<Global.Model.Protobuf.Domain, Domain> domainMapper)
		{
			m_DomainMapper = domainMapper;
		}

		protected override void MapInternal(Global.Model.Protobuf.DomainsList source, DomainsList target)
		{
			// The base mapping runs first. The domain collection is then replaced after it.
			base.MapInternal(source, target);

			// Clearing before adding keeps the result equal to the source list, with no leftover
			// or duplicated domains.
			target.Domains.Clear();
			var domains = m_DomainMapper.Map(source.Domains);
			target.Domains.AddRange(domains);
		}

		/// <summary>
		/// Writes the UI domains into the protobuf message's repeated Domains field in place.
		/// </summary>
		protected override void MapInternal(DomainsList source, Global.Model.Protobuf.DomainsList target)
		{
			base.MapInternal(source, target);

			target.Domains.Clear();
			// The mapped domains are materialized before the target list is cleared, then added
			// into it.
			var domains = m_DomainMapper.Map(source.Domains).ToList();
			target.Domains.AddRange(domains);
		}
	}

	/// <summary>
	/// Copies an ad-blocker filter subscription into the UI annoyances-filter entry and back.
	/// </summary>
	[CreatesMappingFor(typeof(AnnoyancesFilter))]
	[SupportedVersionHashAttribute(-1429929925)]
	public class FilterSubscriptionToAnnoyancesFilter : AutoMapper<Commons.Model.AdBlocker.FilterSubscription, AnnoyancesFilter>
	{
		/// <summary>
		/// Copies only the description, name, homepage and filter ID. Any other members of either
		/// type are left unchanged.
		/// </summary>
		protected override void MapInternal(Commons.Model.AdBlocker.FilterSubscription source, AnnoyancesFilter target)
		{
			target.Description = source.Description;
			target.Name = source.Name;
			target.Homepage = source.Homepage;
			target.FilterId = source.FilterId;
		}

		/// <summary>
		/// Copies the same four fields in the reverse direction.
		/// </summary>
		protected override void MapInternal(AnnoyancesFilter source, Commons.Model.AdBlocker.FilterSubscription target)
		{
			target.Description = source.Description;
			target.Name = source.Name;
			target.Homepage = source.Homepage;
			target.FilterId = source.FilterId;
		}
	}
	#endregion
}
