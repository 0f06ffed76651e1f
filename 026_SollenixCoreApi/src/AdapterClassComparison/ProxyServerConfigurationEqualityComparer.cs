/*
 * Decides when two proxy server configurations count as equal and computes a matching hash for
 * them. The nested filtering, HTTPS filtering and keep-alive settings are handed to comparers
 * passed into the constructor, so each part is judged by its own comparer's rules. The
 * three-argument Equals can leave the filtering configuration out of the comparison. EqualsInner
 * always includes it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using SolleNix.Utils.Base.Collections;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.ClassComparison;
using SolleNix.Utils.HashUtils;
using Sollenix.Core.Api.ProxyServer.Configs;

namespace Sollenix.CoreApi.AdapterClassComparison
{
	[SupportedVersionHash(1051594107)]
	public class ProxyServerConfigurationEqualityComparer : AdapterEqualityComparerBase<ProxyServerConfiguration>
	{
		/// <summary>
		/// Each nested comparer handles both equality and hashing of its own part, so its Equals
		/// and GetHashCode feed straight into the results here.
		/// </summary>
		readonly IEqualityComparer<FilteringConfiguration> filteringConfigurationComparer;
		readonly IEqualityComparer<HttpsFilteringConfiguration> httpsFilteringConfigurationComparer;
		readonly IEqualityComparer<KeepAliveSettings> keepAliveSettingsComparer;

		public ProxyServerConfigurationEqualityComparer(
			IEqualityComparer<FilteringConfiguration> filteringConfigurationEqualityComparer, 
			IEqualityComparer<HttpsFilteringConfiguration> httpsFilteringConfigurationComparer, 
			IEqualityComparer<KeepAliveSettings> keepAliveSettingsComparer)
		{
			this.filteringConfigurationComparer = filteringConfigurationEqualityComparer;
			this.httpsFilteringConfigurationComparer = httpsFilteringConfigurationComparer;
			this.keepAliveSettingsComparer = keepAliveSettingsComparer;
		}

		/// <summary>
		/// Folds the fields into one int: the running value is multiplied by 397 and the next field
		/// is XORed in, and a null nested object adds 0. HttpDowngradeAppNames takes no part in the
		/// hash.
		/// </summary>
		public override int GetHashCode(ProxyServerConfiguration obj)
		{
			// unchecked lets the repeated multiplications wrap around on overflow instead of
			// throwing in a checked build.
			unchecked
			{
				var hashCode = obj.ListenPort;
				hashCode = ((hashCode * 397) ^ obj.NumThreads);
				hashCode = ((hashCode * 397) ^ obj.LocalApiServerPort);
				hashCode = ((hashCode * 397) ^ obj.ManualProxyPort);
				hashCode = ((hashCode * 397) ^ (obj.FilteringConfiguration != null ? filteringConfigurationComparer.GetHashCode(obj.FilteringConfiguration) : 0));
				hashCode = ((hashCode * 397) ^ (obj.HttpsFilteringConfiguration != null ? httpsFilteringConfigurationComparer.GetHashCode(obj.HttpsFilteringConfiguration) : 0));
				hashCode = ((hashCode * 397) ^ (obj.KeepAliveSettings != null ? keepAliveSettingsComparer.GetHashCode(obj.KeepAliveSettings) : 0));
				hashCode = ((hashCode * 397) ^ obj.FilterDnsTransparently.GetHashCode());
				hashCode = ((hashCode * 397) ^ obj.LocalDnsProxyTcpPort.GetHashCode());
				hashCode = ((hashCode * 397) ^ (obj.ListenAddress.GetHashCode()));
				return hashCode;
			}
		}

		/// <summary>
		/// Compares two configurations field by field; includeFilteringConfiguration decides
		/// whether FilteringConfiguration is compared as well.
		/// </summary>
		public bool Equals(ProxyServerConfiguration first, ProxyServerConfiguration second, bool includeFilteringConfiguration)
		{
			// The nested conditional settles the short cases first. Both null gives true, one null
			// gives false, the same reference gives true, and different runtime types give false.
			// Only then are the fields compared, stopping at the first mismatch.
			// HttpDowngradeAppNames is turned into arrays before CollectionsEquals, so it must not
			// be null on either side.
			var result = ReferenceEquals(first, null) && ReferenceEquals(second, null)
						 ? true
						 : ReferenceEquals(first, null) || ReferenceEquals(second, null)
						   ? false
						   : ReferenceEquals(first, second)
							 ? true
							 : first.GetType() != second.GetType()
							   ? false
							   : (first.ListenPort == second.ListenPort)
								 && (first.NumThreads == second.NumThreads)
								 && (first.LocalApiServerPort == second.LocalApiServerPort)
								 && (first.ManualProxyPort == second.ManualProxyPort)
								 && (first.HttpDowngradeAppNames.ToArray().CollectionsEquals(second.HttpDowngradeAppNames.ToArray()))
								 && (keepAliveSettingsComparer.Equals(first.KeepAliveSettings, second.KeepAliveSettings))
								 && (httpsFilteringConfigurationComparer.Equals(first.HttpsFilteringConfiguration, second.HttpsFilteringConfiguration))
								 && (first.FilterDnsTransparently == second.FilterDnsTransparently)
								 && (first.LocalDnsProxyTcpPort == second.LocalDnsProxyTcpPort)
								 && StringUtils.Equals(first.ListenAddress, second.ListenAddress);

			// The filtering configuration is compared last and only when asked for, so any earlier
			// mismatch returns without comparing it.
			if (!result || !includeFilteringConfiguration)
				return result;

			result &= filteringConfigurationComparer.Equals(first.FilteringConfiguration, second.FilteringConfiguration);

			return result;
		}

		protected override bool EqualsInner(ProxyServerConfiguration first, ProxyServerConfiguration second)
		{
			// Standard equality always includes the filtering configuration.
			return Equals(first, second, true);
		}
	}
}
