/*
 * Compares stealth mode configurations and hashes them. The many flags, the minimum values and the
 * custom IP, referrer and user agent strings are compared directly. The nested anti-DPI
 * configuration goes to a comparer passed into the constructor, which is used for both its
 * equality and its hash.
 */
using System.Collections.Generic;
using SolleNix.Utils.ClassComparison;
using SolleNix.Utils.HashUtils;
using Sollenix.Core.Api.ProxyServer.Configs;

namespace Sollenix.CoreApi.ProcessNetwork
{
	[SupportedVersionHash(-71478713)]
	class StealthModeConfigurationEqualityComparer : AdapterEqualityComparerBase<StealthModeConfiguration>
	{
		/// <summary>
		/// Comparer for the nested anti-DPI settings; its result decides the last step of both
		/// EqualsInner and GetHashCode.
		/// </summary>
		readonly IEqualityComparer<AntiDpiConfiguration> antiDpiConfigurationComparer;

		public StealthModeConfigurationEqualityComparer(IEqualityComparer<AntiDpiConfiguration> antiDpiConfigurationEqualityComparer)
		{
			this.antiDpiConfigurationComparer = antiDpiConfigurationEqualityComparer;
		}

		/// <summary>
		/// Both arguments are read without null checks. The fields are compared in declaration
		/// order and stop at the first mismatch, so the anti-DPI comparer is only reached when
		/// everything else matches.
		/// </summary>
		protected override bool EqualsInner(StealthModeConfiguration first, StealthModeConfiguration second)
		{
			// Custom strings use the static string.Equals, so null matches null and the comparison
			// is ordinal and case-sensitive.
			return ((first.IsEnabled == second.IsEnabled)
					&& (first.BlockThirdPartyCookies == second.BlockThirdPartyCookies)
					&& (first.BlockThirdPartyCookiesMin == second.BlockThirdPartyCookiesMin)
					&& (first.BlockFirstPartyCookies == second.BlockFirstPartyCookies)
					&& (first.BlockFirstPartyCookiesMin == second.BlockFirstPartyCookiesMin)
					&& (first.DisableThirdPartyCache == second.DisableThirdPartyCache)
					&& (first.RemoveXClientDataHeader == second.RemoveXClientDataHeader)
					&& (first.SendDoNotTrackSignals == second.SendDoNotTrackSignals)
					&& (first.HideIp == second.HideIp)
					&& (string.Equals(first.CustomIp, second.CustomIp))
					&& (first.BlockThirdPartyAuthorization == second.BlockThirdPartyAuthorization)
					&& (first.HideSearchQueries == second.HideSearchQueries)
					&& (first.RemoveReferrerFromThirdPartyRequests == second.RemoveReferrerFromThirdPartyRequests)
					&& (string.Equals(first.CustomReferrer, second.CustomReferrer))
					&& (first.HideUserAgent == second.HideUserAgent)
					&& (string.Equals(first.CustomUserAgent, second.CustomUserAgent))
					&& (first.PreventWebRtcIpLeak == second.PreventWebRtcIpLeak)
					&& (first.BlockBrowserPushApi == second.BlockBrowserPushApi)
					&& (first.BlockBrowserLocationApi == second.BlockBrowserLocationApi)
					&& (first.BlockBrowserFlash == second.BlockBrowserFlash)
					&& (first.BlockBrowserJava == second.BlockBrowserJava)
					&& (antiDpiConfigurationComparer.Equals(first.AntiDpiConfiguration, second.AntiDpiConfiguration)));
		}

		/// <summary>
		/// Mixes every field compared in EqualsInner into the hash in the same order, using
		/// multiply-by-397 and XOR.
		/// </summary>
		public override int GetHashCode(StealthModeConfiguration obj)
		{
			unchecked
			{
				var hashCode = obj.IsEnabled.GetHashCode();
				hashCode = ((hashCode*397) ^ obj.BlockThirdPartyCookies.GetHashCode());
				// The Min values are XORed in as raw ints, not through GetHashCode.
				hashCode = ((hashCode*397) ^ obj.BlockThirdPartyCookiesMin);
				hashCode = ((hashCode*397) ^ obj.BlockFirstPartyCookies.GetHashCode());
				hashCode = ((hashCode*397) ^ obj.BlockFirstPartyCookiesMin);
				hashCode = ((hashCode*397) ^ obj.DisableThirdPartyCache.GetHashCode());
				hashCode = ((hashCode*397) ^ obj.RemoveXClientDataHeader.GetHashCode());
				hashCode = ((hashCode*397) ^ obj.SendDoNotTrackSignals.GetHashCode());
				hashCode = ((hashCode*397) ^ obj.HideIp.GetHashCode());
				// A null custom string adds 0, so null and a string whose hash is 0 mix in the
				// same way.
				hashCode = ((hashCode*397) ^ (obj.CustomIp != null ? obj.CustomIp.GetHashCode() : 0));
				hashCode = ((hashCode*397) ^ obj.BlockThirdPartyAuthorization.GetHashCode());
				hashCode = ((hashCode*397) ^ obj.HideSearchQueries.GetHashCode());
				hashCode = ((hashCode*397) ^ obj.RemoveReferrerFromThirdPartyRequests.GetHashCode());
				hashCode = ((hashCode*397) ^ (obj.CustomReferrer != null ? obj.CustomReferrer.GetHashCode() : 0));
				hashCode = ((hashCode*397) ^ obj.HideUserAgent.GetHashCode());
				hashCode = ((hashCode*397) ^ (obj.CustomUserAgent != null ? obj.CustomUserAgent.GetHashCode() : 0));
				hashCode = ((hashCode*397) ^ obj.PreventWebRtcIpLeak.GetHashCode());
				hashCode = ((hashCode*397) ^ obj.BlockBrowserPushApi.GetHashCode());
				hashCode = ((hashCode*397) ^ obj.BlockBrowserLocationApi.GetHashCode());
				hashCode = ((hashCode*397) ^ obj.BlockBrowserFlash.GetHashCode());
				hashCode = ((hashCode*397) ^ obj.BlockBrowserJava.GetHashCode());
				// A null anti-DPI configuration adds 0 rather than reaching the injected comparer.
				hashCode = ((hashCode * 397) ^ (obj.AntiDpiConfiguration != null ? antiDpiConfigurationComparer.GetHashCode(obj.AntiDpiConfiguration) : 0));

				return hashCode;
			}
		}
	}
}
