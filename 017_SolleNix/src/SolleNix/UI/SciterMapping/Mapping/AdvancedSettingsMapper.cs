/*
 * Converts the Windows advanced-settings protobuf message into the UI's advanced-settings groups,
 * and converts them back. Each group mapper reads or writes one sub-message of that message. It
 * hands every individual field to a typed per-setting mapper chosen by the field's wrapper type,
 * such as string, boolean, uint32, repeated string or an enum-backed mode. AdvancedSettingsMapper
 * is built from the six group mappers. It gives each of them the same whole message when reading.
 * When writing, it makes each group mapper fill its own sub-message of one shared target. The
 * group mappers keep no state between calls beyond the injected mappers.
 */
using SolleNix.Sciter.Types;
using Sollenix.Commons.Mapping;
using Advanced = SolleNix.Sciter.Types;
using Proto = Sollenix.Global.Model.Protobuf;
using ProtoAS = Sollenix.Global.Model.Protobuf.WindowsAdvancedSettings;


namespace Sollenix.UI.SciterMapping.Mapping
{
	#region Auto generated mappers


	/// <summary>
	/// Maps the exclude-apps group of the WindowsAdvancedSettings message to its UI group and
	/// back. Each field goes through the typed per-setting mapper, so any metadata those wrapper
	/// types carry travels with the value.
	/// </summary>
	[CreatesMappingFor(typeof(ExcludeAppsFromFiltering))]
	[SolleNix.Utils.HashUtils.SupportedVersionHashAttribute(-901647457)]
	public class ExcludeAppsFromFilteringMapper : AutoMapper<ProtoAS, ExcludeAppsFromFiltering>
	{
		/// <summary>
		/// Shared per-setting converters. One instance is reused for every field of the matching
		/// wrapper type in this group.
		/// </summary>
		private readonly IMapper<Proto.StringAdvancedSetting, Advanced.StringAdvancedSetting> m_StringAdvancedSettingMapper;
		private readonly IMapper<Proto.BooleanAdvancedSetting, Advanced.BooleanAdvancedSetting> m_BooleanAdvancedSettingMapper;

		/// <summary>
		/// Both per-setting mappers come from the caller. This class only stores them and creates
		/// none itself.
		/// </summary>
		public ExcludeAppsFromFilteringMapper(IMapper<Proto.StringAdvancedSetting, Advanced.StringAdvancedSetting> stringAdvancedSettingMapper
			, IMapper<Proto.BooleanAdvancedSetting, Advanced.BooleanAdvancedSetting> booleanAdvancedSettingMapper)
		{
			m_StringAdvancedSettingMapper = stringAdvancedSettingMapper;
			m_BooleanAdvancedSettingMapper = booleanAdvancedSettingMapper;
		}

		/// <summary>
		/// Reads the exclude-apps sub-message and builds each UI field through the per-setting
		/// mappers. Every UI field is assigned, whether or not the sub-message is present.
		/// </summary>
		protected override void MapInternal(ProtoAS source, ExcludeAppsFromFiltering target)
		{
			// The sub-message may be absent from the incoming message. The null-conditional
			// accesses below then pass null to each per-setting mapper instead of throwing here.
			var group = source.ExcludeAppsFromFiltering;
			// The value is whatever the string setting mapper returns for the proto field, or for
			// null when the group is missing.
			target.FilteringExcludePath = m_StringAdvancedSettingMapper.Map(group?.FilteringExcludePath);
			target.ExcludeAppsFromFiltering_ = m_BooleanAdvancedSettingMapper.Map(group?.ExcludeAppsFromFiltering_);
		}

		/// <summary>
		/// Writes the UI group into the exclude-apps sub-message of an existing target message,
		/// leaving the message's other groups untouched.
		/// </summary>
		protected override void MapInternal(ExcludeAppsFromFiltering source, ProtoAS target)
		{
			// Reuses the target's sub-message if there is one, and only creates and attaches a new
			// one when it is null. This way the fields assigned below always land on the object
			// the message holds.
			var group = target.ExcludeAppsFromFiltering ?? (target.ExcludeAppsFromFiltering = new Proto.ExcludeAppsFromFiltering());
			group.FilteringExcludePath = m_StringAdvancedSettingMapper.Map(source.FilteringExcludePath);
			// Both properties end in an underscore because their classes share the name
			// ExcludeAppsFromFiltering.
			group.ExcludeAppsFromFiltering_ = m_BooleanAdvancedSettingMapper.Map(source.ExcludeAppsFromFiltering_);
		}
	}

	/// <summary>
	/// Maps the IP-range exclusion group, pairing an on/off flag with a list of ranges, in both
	/// directions.
	/// </summary>
	[CreatesMappingFor(typeof(ExcludeIpRangesFromFiltering))]
	[SolleNix.Utils.HashUtils.SupportedVersionHashAttribute(-403081182)]
	public class ExcludeIpRangesFromFilteringMapper : AutoMapper<ProtoAS, ExcludeIpRangesFromFiltering>
	{
		private readonly IMapper<Proto.BooleanAdvancedSetting, Advanced.BooleanAdvancedSetting> m_BooleanAdvancedSettingMapper;

		/// <summary>
		/// Converts the list-valued field. The repeated-string wrapper needs its own mapper,
		/// separate from the single-value string one.
		/// </summary>
		private readonly IMapper<Proto.RepeatedStringAdvancedSetting, Advanced.RepeatedStringAdvancedSetting>
			m_RepeatedStringAdvancedSettingMapper;

		public ExcludeIpRangesFromFilteringMapper(
			IMapper<Proto.BooleanAdvancedSetting, Advanced.BooleanAdvancedSetting> booleanAdvancedSettingMapper,
			IMapper<Proto.RepeatedStringAdvancedSetting, Advanced.RepeatedStringAdvancedSetting> repeatedStringAdvancedSettingMapper)
		{
			m_BooleanAdvancedSettingMapper = booleanAdvancedSettingMapper;
			m_RepeatedStringAdvancedSettingMapper = repeatedStringAdvancedSettingMapper;
		}

		/// <summary>
		/// Like the other readers, this tolerates a missing sub-message by passing null field
		/// values to the per-setting mappers.
		/// </summary>
		protected override void MapInternal(ProtoAS source, ExcludeIpRangesFromFiltering target)
		{
			var group = source.ExcludeIpRangesFromFiltering;
			target.ExcludeIpRanges = m_BooleanAdvancedSettingMapper.Map(group?.ExcludeIpRanges);
			target.ExcludedIpRangesList = m_RepeatedStringAdvancedSettingMapper.Map(group?.ExcludedIpRangesList);
		}

		/// <summary>
		/// The writer creates the IP-range sub-message on demand, then overwrites both of its
		/// fields from the UI group.
		/// </summary>
		protected override void MapInternal(ExcludeIpRangesFromFiltering source, ProtoAS target)
		{
			// Assigning inside the null-coalescing expression attaches the new sub-message to the
			// target before any field is written.
			var group = target.ExcludeIpRangesFromFiltering ?? (target.ExcludeIpRangesFromFiltering = new Proto.ExcludeIpRangesFromFiltering());
			group.ExcludeIpRanges = m_BooleanAdvancedSettingMapper.Map(source.ExcludeIpRanges);
			group.ExcludedIpRangesList = m_RepeatedStringAdvancedSettingMapper.Map(source.ExcludedIpRangesList);
		}
	}

	/// <summary>
	/// Maps the TCP keepalive group: one enable flag and two unsigned numeric settings.
	/// </summary>
	[CreatesMappingFor(typeof(TcpKeepaliveForOutgoingSockets))]
	[SolleNix.Utils.HashUtils.SupportedVersionHashAttribute(2085090787)]
	public class TcpKeepaliveForOutgoingSocketsMapper : AutoMapper<ProtoAS, TcpKeepaliveForOutgoingSockets>
	{
		private readonly IMapper<Proto.BooleanAdvancedSetting, Advanced.BooleanAdvancedSetting> m_BooleanAdvancedSettingMapper;

		/// <summary>
		/// A single uint32 mapper serves both numeric keepalive fields.
		/// </summary>
		private readonly IMapper<Proto.Uint32AdvancedSetting, Advanced.Uint32AdvancedSetting> m_Uint32AdvancedSettingMapper;

		public TcpKeepaliveForOutgoingSocketsMapper(
			IMapper<Proto.BooleanAdvancedSetting, Advanced.BooleanAdvancedSetting> booleanAdvancedSettingMapper,
			IMapper<Proto.Uint32AdvancedSetting, Advanced.Uint32AdvancedSetting> uint32AdvancedSettingMapper)
		{
			m_BooleanAdvancedSettingMapper = booleanAdvancedSettingMapper;
			m_Uint32AdvancedSettingMapper = uint32AdvancedSettingMapper;
		}

		/// <summary>
		/// Reads the keepalive sub-message. If it is absent, each of the three fields is mapped
		/// from null.
		/// </summary>
		protected override void MapInternal(ProtoAS source, TcpKeepaliveForOutgoingSockets target)
		{
			var group = source.TcpKeepaliveForOutgoingSockets;
			target.EnableTcpKeepalive = m_BooleanAdvancedSettingMapper.Map(group?.EnableTcpKeepalive);
			// Both numeric fields go through the same uint32 mapper, so any range handling it
			// applies is the same for both.
			target.TcpKeepaliveIdleInterval = m_Uint32AdvancedSettingMapper.Map(group?.TcpKeepaliveIdleInterval);
			target.TcpKeepaliveTimeoutSeconds = m_Uint32AdvancedSettingMapper.Map(group?.TcpKeepaliveTimeoutSeconds);
		}

		/// <summary>
		/// Creates the keepalive sub-message if needed, then writes all three fields back through
		/// the same mappers used for reading.
		/// </summary>
		protected override void MapInternal(TcpKeepaliveForOutgoingSockets source, ProtoAS target)
		{
			// An existing sub-message is written in place, not replaced.
			var group = target.TcpKeepaliveForOutgoingSockets ?? (target.TcpKeepaliveForOutgoingSockets = new Proto.TcpKeepaliveForOutgoingSockets());
			group.EnableTcpKeepalive = m_BooleanAdvancedSettingMapper.Map(source.EnableTcpKeepalive);
			group.TcpKeepaliveIdleInterval = m_Uint32AdvancedSettingMapper.Map(source.TcpKeepaliveIdleInterval);
			group.TcpKeepaliveTimeoutSeconds = m_Uint32AdvancedSettingMapper.Map(source.TcpKeepaliveTimeoutSeconds);
		}
	}

	/// <summary>
	/// Maps the seven DNS fallback fields of the message's DNS fallback group to the UI group.
	/// </summary>
	[CreatesMappingFor(typeof(DnsFallbackSettings))]
	[SolleNix.Utils.HashUtils.SupportedVersionHashAttribute(-661422143)]
	public class DnsFallbackSettingsMapper : AutoMapper<ProtoAS, DnsFallbackSettings>
	{
		/// <summary>
		/// The boolean mapper handles the three on/off fallback switches in this group.
		/// </summary>
		private readonly IMapper<Proto.BooleanAdvancedSetting, Advanced.BooleanAdvancedSetting> m_BooleanAdvancedSettingMapper;

		private readonly IMapper<Proto.Uint32AdvancedSetting, Advanced.Uint32AdvancedSetting> m_Uint32AdvancedSettingMapper;

		private readonly IMapper<Proto.RepeatedStringAdvancedSetting, Advanced.RepeatedStringAdvancedSetting>
			m_RepeatedStringAdvancedSettingMapper;

		/// <summary>
		/// Mode-specific wrapper mapper. The fallback mode is an enum-backed setting, not a plain
		/// value.
		/// </summary>
		private readonly IMapper<Proto.DnsFallbackModeAdvancedSetting, Advanced.DnsFallbackModeAdvancedSetting> m_DnsFallbackModeAdvancedSettingMapper;

		public DnsFallbackSettingsMapper(IMapper<Proto.BooleanAdvancedSetting, Advanced.BooleanAdvancedSetting> booleanAdvancedSettingMapper,
			IMapper<Proto.Uint32AdvancedSetting, Advanced.Uint32AdvancedSetting> uint32AdvancedSettingMapper,
			IMapper<Proto.RepeatedStringAdvancedSetting, Advanced.RepeatedStringAdvancedSetting> repeatedStringAdvancedSettingMapper,
			IMapper<Proto.DnsFallbackModeAdvancedSetting, Advanced.DnsFallbackModeAdvancedSetting> dnsFallbackModeAdvancedSettingMapper)
		{
			m_BooleanAdvancedSettingMapper = booleanAdvancedSettingMapper;
			m_Uint32AdvancedSettingMapper = uint32AdvancedSettingMapper;
			m_RepeatedStringAdvancedSettingMapper = repeatedStringAdvancedSettingMapper;
			m_DnsFallbackModeAdvancedSettingMapper = dnsFallbackModeAdvancedSettingMapper;
		}

		/// <summary>
		/// Reads the proto's DnsFallback sub-message; its property name differs from the UI group
		/// type's name. Two fields each use the repeated-string mapper and three the boolean
		/// mapper.
		/// </summary>
		protected override void MapInternal(ProtoAS source, DnsFallbackSettings target)
		{
			var group = source.DnsFallback;
			// Mode is mapped first, but each field is assigned on its own, so the order has no
			// effect on the result.
			target.Mode = m_DnsFallbackModeAdvancedSettingMapper.Map(group?.Mode);
			// CustomFallbacks and Exclusions are both lists. They share the repeated-string mapper
			// but land in separate fields.
			target.CustomFallbacks = m_RepeatedStringAdvancedSettingMapper.Map(group?.CustomFallbacks);
			target.CustomTimeout = m_Uint32AdvancedSettingMapper.Map(group?.CustomTimeout);
			target.Exclusions = m_RepeatedStringAdvancedSettingMapper.Map(group?.Exclusions);
			target.EnableOnUpstreamsFailure = m_BooleanAdvancedSettingMapper.Map(group?.EnableOnUpstreamsFailure);
			target.UseForExclusions = m_BooleanAdvancedSettingMapper.Map(group?.UseForExclusions);
			target.UseOnTimeout = m_BooleanAdvancedSettingMapper.Map(group?.UseOnTimeout);
		}

		/// <summary>
		/// Writes all seven fields into the DnsFallback sub-message, creating it when the target
		/// has none.
		/// </summary>
		protected override void MapInternal(DnsFallbackSettings source, ProtoAS target)
		{
			// The new sub-message is a Proto.DnsFallbackSettings, and it is stored on the target's
			// DnsFallback property.
			var group = target.DnsFallback ?? (target.DnsFallback = new Proto.DnsFallbackSettings());
			group.Mode = m_DnsFallbackModeAdvancedSettingMapper.Map(source.Mode);
			group.CustomFallbacks = m_RepeatedStringAdvancedSettingMapper.Map(source.CustomFallbacks);
			group.CustomTimeout = m_Uint32AdvancedSettingMapper.Map(source.CustomTimeout);
			group.Exclusions = m_RepeatedStringAdvancedSettingMapper.Map(source.Exclusions);
			group.EnableOnUpstreamsFailure = m_BooleanAdvancedSettingMapper.Map(source.EnableOnUpstreamsFailure);
			group.UseForExclusions = m_BooleanAdvancedSettingMapper.Map(source.UseForExclusions);
			group.UseOnTimeout = m_BooleanAdvancedSettingMapper.Map(source.UseOnTimeout);
		}
	}

	/// <summary>
	/// Maps the secure-DNS filtering group: an on/off flag plus a filtering-method setting.
	/// </summary>
	[CreatesMappingFor(typeof(FilterSecureDns))]
	[SolleNix.Utils.HashUtils.SupportedVersionHashAttribute(80837531)]
	public class FilterSecureDnsMapper : AutoMapper<ProtoAS, FilterSecureDns>
	{
		/// <summary>
		/// Converts the filtering-method setting, which has its own wrapper type in both models.
		/// </summary>
		private readonly IMapper<Proto.SecureDnsFilteringMethodAdvancedSetting, Advanced.SecureDnsFilteringMethodAdvancedSetting> m_SecureDnsFilteringMethodAdvancedSettingMapper;

		private readonly IMapper<Proto.BooleanAdvancedSetting, Advanced.BooleanAdvancedSetting> m_BooleanAdvancedSettingMapper;

		public FilterSecureDnsMapper(IMapper<Proto.BooleanAdvancedSetting, Advanced.BooleanAdvancedSetting> booleanAdvancedSettingMapper,
			IMapper<Proto.SecureDnsFilteringMethodAdvancedSetting, Advanced.SecureDnsFilteringMethodAdvancedSetting> secureDnsFilteringMethodAdvancedSettingMapper)
		{
			m_BooleanAdvancedSettingMapper = booleanAdvancedSettingMapper;
			m_SecureDnsFilteringMethodAdvancedSettingMapper = secureDnsFilteringMethodAdvancedSettingMapper;
		}

		/// <summary>
		/// The proto's flag property has a trailing underscore because it shares its name with its
		/// group class, as in the exclude-apps group.
		/// </summary>
		protected override void MapInternal(ProtoAS source, FilterSecureDns target)
		{
			var group = source.FilterSecureDns;
			target.SecureDnsFilteringMethod = m_SecureDnsFilteringMethodAdvancedSettingMapper.Map(group?.SecureDnsFilteringMethod);
			target.FilterSecureDns_ = m_BooleanAdvancedSettingMapper.Map(group?.FilterSecureDns_);
		}

		/// <summary>
		/// Writes the flag before the method, the reverse of the reading order. Each field is
		/// assigned independently, so the outcome is the same.
		/// </summary>
		protected override void MapInternal(FilterSecureDns source, ProtoAS target)
		{
			var group = target.FilterSecureDns ?? (target.FilterSecureDns = new Proto.FilterSecureDns());
			// Both fields are fully overwritten on the existing or newly created sub-message.
			group.FilterSecureDns_ = m_BooleanAdvancedSettingMapper.Map(source.FilterSecureDns_);
			group.SecureDnsFilteringMethod = m_SecureDnsFilteringMethodAdvancedSettingMapper.Map(source.SecureDnsFilteringMethod);
		}
	}

	/// <summary>
	/// Maps how DNS rules block requests: two blocking-mode settings and two custom address
	/// strings.
	/// </summary>
	[CreatesMappingFor(typeof(BlockingModeForDnsRules))]
	[SolleNix.Utils.HashUtils.SupportedVersionHashAttribute(813541489)]
	public class BlockingModeForDnsRulesMapper : AutoMapper<ProtoAS, BlockingModeForDnsRules>
	{
		private readonly IMapper<Proto.StringAdvancedSetting, Advanced.StringAdvancedSetting> m_StringAdvancedSettingMapper;

		/// <summary>
		/// One blocking-mode mapper serves both the adblock-rule and the DNS-rule mode fields.
		/// </summary>
		private readonly IMapper<Proto.BlockingModeAdvancedSetting, Advanced.BlockingModeAdvancedSetting>
			m_DnsBlockingModeAdvancedSettingMapper;

		public BlockingModeForDnsRulesMapper(IMapper<Proto.StringAdvancedSetting, Advanced.StringAdvancedSetting> stringAdvancedSettingMapper, IMapper<Proto.BlockingModeAdvancedSetting, Advanced.BlockingModeAdvancedSetting> dnsBlockingModeAdvancedSettingMapper)
		{
			m_StringAdvancedSettingMapper = stringAdvancedSettingMapper;
			m_DnsBlockingModeAdvancedSettingMapper = dnsBlockingModeAdvancedSettingMapper;
		}

		/// <summary>
		/// Reads the blocking-mode sub-message. A missing group gives null inputs for all four
		/// fields.
		/// </summary>
		protected override void MapInternal(ProtoAS source, BlockingModeForDnsRules target)
		{
			var group = source.BlockingModeForDnsRules;
			// Both mode fields go through the same mapper, so they share one set of mode
			// conversions.
			target.AdblockBlockingMode = m_DnsBlockingModeAdvancedSettingMapper.Map(group?.AdblockBlockingMode);
			target.DnsBlockingMode = m_DnsBlockingModeAdvancedSettingMapper.Map(group?.DnsBlockingMode);
			// The IPv4 and IPv6 address settings are plain string settings. The mapper performs no
			// address parsing here.
			target.CustomIpv4Address = m_StringAdvancedSettingMapper.Map(group?.CustomIpv4Address);
			target.CustomIpv6Address = m_StringAdvancedSettingMapper.Map(group?.CustomIpv6Address);
		}

		/// <summary>
		/// Writes all four fields back into the blocking-mode sub-message, creating it if absent.
		/// </summary>
		protected override void MapInternal(BlockingModeForDnsRules source, ProtoAS target)
		{
			// The existing sub-message is kept, so only the four fields below are replaced.
			var group = target.BlockingModeForDnsRules ?? (target.BlockingModeForDnsRules = new Proto.BlockingModeForDnsRules());
			group.AdblockBlockingMode = m_DnsBlockingModeAdvancedSettingMapper.Map(source.AdblockBlockingMode);
			group.DnsBlockingMode = m_DnsBlockingModeAdvancedSettingMapper.Map(source.DnsBlockingMode);
			group.CustomIpv4Address = m_StringAdvancedSettingMapper.Map(source.CustomIpv4Address);
			group.CustomIpv6Address = m_StringAdvancedSettingMapper.Map(source.CustomIpv6Address);
		}
	}

	/// <summary>
	/// Composite mapper that builds the full UI advanced-settings tree from one proto message
	/// by handing the same source to each group mapper.
	/// </summary>
	[CreatesMappingFor(typeof(WindowsAdvancedSettings))]
	[SolleNix.Utils.HashUtils.SupportedVersionHashAttribute(1964176128)]
	public class AdvancedSettingsMapper : AutoMapper<ProtoAS, WindowsAdvancedSettings>
	{
		/// <summary>
		/// Each group mapper is held through its interface, keyed on the whole proto message as the
		/// source type.
		/// </summary>
		private readonly IMapper<ProtoAS, ExcludeAppsFromFiltering> m_ExcludeAppsFromFilteringMapper;

		private readonly IMapper<ProtoAS, ExcludeIpRangesFromFiltering> m_ExcludeIpRangesFromFilteringMapper;

		private readonly IMapper<ProtoAS, TcpKeepaliveForOutgoingSockets>
			m_TcpKeepaliveForOutgoingSocketsMapper;

		private readonly IMapper<ProtoAS, DnsFallbackSettings> m_DnsFallbackSettingsMapper;

		private readonly IMapper<ProtoAS, BlockingModeForDnsRules> m_BlockingModeForDnsRulesMapper;

		private readonly IMapper<ProtoAS, FilterSecureDns> m_FilterSecureDnsMapper;

		/// <summary>
		/// Receives the six group mappers, one per UI group. The composite builds no mappers
		/// itself.
		/// </summary>
		public AdvancedSettingsMapper(IMapper<ProtoAS, ExcludeAppsFromFiltering> excludeAppsFromFilteringMapper, IMapper<ProtoAS, ExcludeIpRangesFromFiltering> excludeIpRangesFromFilteringMapper, IMapper<ProtoAS, TcpKeepaliveForOutgoingSockets> tcpKeepaliveForOutgoingSocketsMapper, IMapper<ProtoAS, DnsFallbackSettings> dnsFallbackSettingsMapper, IMapper<ProtoAS, BlockingModeForDnsRules> blockingModeForDnsRulesMapper, IMapper<ProtoAS, FilterSecureDns> filterSecureDnsMapper)
		{
			m_ExcludeAppsFromFilteringMapper = excludeAppsFromFilteringMapper;
			m_ExcludeIpRangesFromFilteringMapper = excludeIpRangesFromFilteringMapper;
			m_TcpKeepaliveForOutgoingSocketsMapper = tcpKeepaliveForOutgoingSocketsMapper;
			m_DnsFallbackSettingsMapper = dnsFallbackSettingsMapper;
			m_BlockingModeForDnsRulesMapper = blockingModeForDnsRulesMapper;
			m_FilterSecureDnsMapper = filterSecureDnsMapper;
		}

		/// <summary>
		/// Each call gets the entire message, and each group mapper selects its own sub-message
		/// from it. The six assignments are independent of each other.
		/// </summary>
		protected override void MapInternal(ProtoAS source, WindowsAdvancedSettings target)
		{
			// The UI group becomes whatever the single-argument Map returns for the message.
			target.ExcludeAppsFromFiltering = m_ExcludeAppsFromFilteringMapper.Map(source);
			target.ExcludeIpRangesFromFiltering = m_ExcludeIpRangesFromFilteringMapper.Map(source);
			target.TcpKeepaliveForOutgoingSockets = m_TcpKeepaliveForOutgoingSocketsMapper.Map(source);
			target.DnsFallback = m_DnsFallbackSettingsMapper.Map(source);
			target.BlockingModeForDnsRules = m_BlockingModeForDnsRulesMapper.Map(source);
			target.FilterSecureDns = m_FilterSecureDnsMapper.Map(source);
		}

		/// <summary>
		/// Reverse direction: every group mapper writes into the same target message. Each one
		/// touches only its own sub-message, so the calls do not overwrite one another.
		/// </summary>
		protected override void MapInternal(WindowsAdvancedSettings source, ProtoAS target)
		{
			// The two-argument Map fills the given target and does not return a new message.
			m_ExcludeAppsFromFilteringMapper.Map(source.ExcludeAppsFromFiltering, target);
			m_ExcludeIpRangesFromFilteringMapper.Map(source.ExcludeIpRangesFromFiltering, target);
			m_TcpKeepaliveForOutgoingSocketsMapper.Map(source.TcpKeepaliveForOutgoingSockets, target);
			m_DnsFallbackSettingsMapper.Map(source.DnsFallback, target);
			m_BlockingModeForDnsRulesMapper.Map(source.BlockingModeForDnsRules, target);
			// Last group. After this call all six sub-messages of the target have been created or
			// updated.
			m_FilterSecureDnsMapper.Map(source.FilterSecureDns, target);
		}
	}

	#endregion
}
