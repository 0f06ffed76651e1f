/*
 * Compares safe browsing settings by two flags, whether it is enabled and whether anonymous
 * statistics are sent, and hashes those flags.
 */
using SolleNix.Utils.ClassComparison;
using SolleNix.Utils.HashUtils;
using Sollenix.Core.Api.ProxyServer.Configs;

namespace Sollenix.CoreApi.ProcessNetwork
{
	[SupportedVersionHash(-2043010703)]
	class SafeBrowsingConfigurationEqualityComparer : AdapterEqualityComparerBase<SafeBrowsingConfiguration>
	{
		protected override bool EqualsInner(SafeBrowsingConfiguration first, SafeBrowsingConfiguration second)
		{
			return (first.SafebrowsingEnabled == second.SafebrowsingEnabled
					&& (first.SendAnonymousStatistics == second.SendAnonymousStatistics));
		}

		public override int GetHashCode(SafeBrowsingConfiguration obj)
		{
			unchecked
			{
				// Booleans hash to 1 for true and 0 for false. For example, enabled with
				// statistics off gives (1*397)^0 = 397.
				return ((obj.SafebrowsingEnabled.GetHashCode() * 397) ^ obj.SendAnonymousStatistics.GetHashCode());
			}
		}
	}
}
