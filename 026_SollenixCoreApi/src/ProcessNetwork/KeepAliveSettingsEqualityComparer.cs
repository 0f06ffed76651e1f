/*
 * Compares keep-alive settings by their enabled flag, idle time and timeout, and hashes the same
 * three fields.
 */
using SolleNix.Utils.ClassComparison;
using SolleNix.Utils.HashUtils;
using Sollenix.Core.Api.ProxyServer.Configs;

namespace Sollenix.CoreApi.ProcessNetwork
{
	[SupportedVersionHash(105745068)]
	class KeepAliveSettingsEqualityComparer : AdapterEqualityComparerBase<KeepAliveSettings>
	{
		protected override bool EqualsInner(KeepAliveSettings first, KeepAliveSettings second)
		{
			return (first.Enabled == second.Enabled)
				   && (first.IdleTimeSeconds == second.IdleTimeSeconds)
				   && (first.TimeoutSeconds == second.TimeoutSeconds);
		}

		public override int GetHashCode(KeepAliveSettings obj)
		{
			unchecked
			{
				// Example with int fields: Enabled true hashes to 1, IdleTimeSeconds 60,
				// TimeoutSeconds 10. (1*397)^60 = 433, 433*397 = 171901, and 171901^10 = 171895.
				return (((((obj.Enabled.GetHashCode()*397) ^ obj.IdleTimeSeconds.GetHashCode())*397) ^
						obj.TimeoutSeconds.GetHashCode()));
			}
		}
	}
}
