/*
 * Compares per-application trust settings by application name and the list of added trusted
 * entries, and hashes them.
 */
using SolleNix.Utils.Base.Collections;
using SolleNix.Utils.ClassComparison;
using SolleNix.Utils.HashUtils;
using Sollenix.Core.Api.ProxyServer.Configs;

namespace Sollenix.CoreApi.ProcessNetwork
{
	[SupportedVersionHash(1491505584)]
	class PerAppTrustConfigurationEqualityComparer : AdapterEqualityComparerBase<PerAppTrustConfiguration>
	{
		public override int GetHashCode(PerAppTrustConfiguration obj)
		{
			unchecked
			{
				// The name's string hash is multiplied by 397 and XORed with the entry count. For
				// example, a null name with 3 entries gives (0*397)^3 = 3.
				return ((obj.AppName != null ? obj.AppName.GetHashCode() : 0)*397) ^
						(obj.AddTrusted != null ? obj.AddTrusted.Count : 0);
			}
		}

		protected override bool EqualsInner(PerAppTrustConfiguration first, PerAppTrustConfiguration second)
		{
			return string.Equals(first.AppName, second.AppName)
					&& first.AddTrusted.CollectionsEquals(second.AddTrusted);
		}
	}
}
