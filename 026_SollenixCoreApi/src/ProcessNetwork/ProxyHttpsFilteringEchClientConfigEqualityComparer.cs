/*
 * Compares ECH client settings by their enabled flag and local DNS proxy TCP port, and hashes the
 * same two fields.
 */
using SolleNix.Utils.ClassComparison;
using SolleNix.Utils.HashUtils;
using Sollenix.Core.Api.ProxyServer.Configs;

namespace Sollenix.CoreApi.ProcessNetwork
{
	[SupportedVersionHash(909979159)]
	class ProxyHttpsFilteringEchClientConfigEqualityComparer : AdapterEqualityComparerBase<ProxyHttpsFilteringEchClientConfig>
	{
		public override int GetHashCode(ProxyHttpsFilteringEchClientConfig obj)
		{
			unchecked
			{
				// The port is XORed in directly as an int. For example, Enabled true (hash 1) and
				// port 5353 give 397^5353 = 5476.
				return (obj.Enabled.GetHashCode()*397) ^ obj.LocalDnsProxyTcpPort;
			}
		}

		protected override bool EqualsInner(ProxyHttpsFilteringEchClientConfig first, ProxyHttpsFilteringEchClientConfig second)
		{
			return (first.Enabled == second.Enabled) && (first.LocalDnsProxyTcpPort == second.LocalDnsProxyTcpPort);
		}
	}
}
