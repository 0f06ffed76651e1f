/*
 * Compares secure DNS settings by their enabled flag and local DNS proxy TCP port, and hashes
 * those two fields.
 */
using SolleNix.Utils.ClassComparison;
using SolleNix.Utils.HashUtils;
using Sollenix.Core.Api.ProxyServer.Configs;

namespace Sollenix.CoreApi.ProcessNetwork
{
	[SupportedVersionHash(909979159)]
	class ProxyHttpsFilteringSecureDnsConfigEqualityComparer : AdapterEqualityComparerBase<ProxyHttpsFilteringSecureDnsConfig>
	{
		public override int GetHashCode(ProxyHttpsFilteringSecureDnsConfig obj)
		{
			unchecked
			{
				// A disabled config hashes to just its port. For example, Enabled false and port
				// 853 give (0*397)^853 = 853.
				return (obj.Enabled.GetHashCode() * 397) ^ obj.LocalDnsProxyTcpPort;
			}
		}

		protected override bool EqualsInner(ProxyHttpsFilteringSecureDnsConfig first,
											ProxyHttpsFilteringSecureDnsConfig second)
		{
			return (first.Enabled == second.Enabled) && (first.LocalDnsProxyTcpPort == second.LocalDnsProxyTcpPort);
		}
	}
}
