/*
 * Compares HTTPS filtering configurations and hashes them. Flags, the mode and the certificate
 * cache path are compared directly. Lists and the certificate byte arrays go through
 * CollectionsEquals. The ECH client, secure DNS and per-app trust parts go to comparers injected
 * through the constructor. The hash covers collections and arrays only by their size, so it stays
 * cheap for large certificates and lists.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using SolleNix.Utils.ClassComparison;
using SolleNix.Utils.HashUtils;
using SolleNix.Utils.Base.Collections;
using Sollenix.Core.Api.ProxyServer.Configs;

namespace Sollenix.CoreApi.ProcessNetwork
{
	[SupportedVersionHash(1846819913)]
	class HttpsFilteringConfigurationEqualityComparer : AdapterEqualityComparerBase<HttpsFilteringConfiguration>
	{
		/// <summary>
		/// Comparers for the nested parts; the per-app trust comparer is applied to each element of
		/// PerAppTrustConfigurations, not to the list as a whole.
		/// </summary>
		readonly IEqualityComparer<ProxyHttpsFilteringEchClientConfig> proxyHttpsFilteringEchClientConfigComparer;
		readonly IEqualityComparer<ProxyHttpsFilteringSecureDnsConfig> proxyHttpsFilteringSecureDnsConfigComparer;
		readonly IEqualityComparer<PerAppTrustConfiguration> perAppTrustConfigurationComparer;

		public HttpsFilteringConfigurationEqualityComparer(
			IEqualityComparer<ProxyHttpsFilteringEchClientConfig> proxyHttpsFilteringEchClientConfigComparer,
			IEqualityComparer<ProxyHttpsFilteringSecureDnsConfig> proxyHttpsFilteringSecureDnsConfigComparer,
			IEqualityComparer<PerAppTrustConfiguration> perAppTrustConfigurationComparer)
		{
			this.proxyHttpsFilteringEchClientConfigComparer = proxyHttpsFilteringEchClientConfigComparer;
			this.proxyHttpsFilteringSecureDnsConfigComparer = proxyHttpsFilteringSecureDnsConfigComparer;
			this.perAppTrustConfigurationComparer = perAppTrustConfigurationComparer;
		}

		/// <summary>
		/// Both arguments are read here without null checks. The fields are compared in order and
		/// stop at the first difference.
		/// </summary>
		protected override bool EqualsInner(HttpsFilteringConfiguration first, HttpsFilteringConfiguration second)
		{
			// string.Equals is the static overload, so two null cache paths are equal and the
			// comparison is ordinal. The per-app trust list passes its element comparer to
			// CollectionsEquals.
			var result = (first.Enabled == second.Enabled)
						 && (first.FilterEvCertificates == second.FilterEvCertificates)
						 && (proxyHttpsFilteringSecureDnsConfigComparer.Equals(first.FilteringSecureDnsConfig, second.FilteringSecureDnsConfig))
						 && (first.AlwaysFilterEvDomains.CollectionsEquals(second.AlwaysFilterEvDomains))
						 && (first.Mode == second.Mode)
						 && (first.Whitelist.CollectionsEquals(second.Whitelist))
						 && (first.Blacklist.CollectionsEquals(second.Blacklist))
						 && (first.UseTls13 == second.UseTls13)
						 && (proxyHttpsFilteringEchClientConfigComparer.Equals(first.EchClientConfig, second.EchClientConfig))
						 && (first.OcspCheckEnabled == second.OcspCheckEnabled)
						 && (first.EnforceCertificateTransparency == second.EnforceCertificateTransparency)
						 && (first.Http3FilteringEnabled == second.Http3FilteringEnabled)
						 && ((string.Equals(first.CertificatesCache, second.CertificatesCache)))
						 && (first.RootCertificate.CollectionsEquals(second.RootCertificate))
						 && (first.RootCertificateKey.CollectionsEquals(second.RootCertificateKey))
						 && (first.PerAppTrustConfigurations.CollectionsEquals(second.PerAppTrustConfigurations, perAppTrustConfigurationComparer));
			return result;
		}

		/// <summary>
		/// Uses the same multiply-by-397-and-XOR folding as the other comparers here, with 0 for
		/// any null part. Http3FilteringEnabled is compared in EqualsInner but not hashed, so
		/// instances differing only there share a hash.
		/// </summary>
		public override int GetHashCode(HttpsFilteringConfiguration obj)
		{
			unchecked
			{
				var hashCode = obj.Enabled.GetHashCode();
				hashCode = ((hashCode * 397) ^ obj.FilterEvCertificates.GetHashCode());
				hashCode = ((hashCode * 397) ^ (obj.EchClientConfig != null ? proxyHttpsFilteringEchClientConfigComparer.GetHashCode(obj.EchClientConfig) : 0));
				// Only the number of domains is mixed in, so lists with different contents but the
				// same count hash alike.
				hashCode = ((hashCode * 397) ^ (obj.AlwaysFilterEvDomains != null ? obj.AlwaysFilterEvDomains.Count : 0));
				// The enum Mode is cast to its int value before XORing.
				hashCode = ((hashCode * 397) ^ (int)obj.Mode);
				hashCode = ((hashCode * 397) ^ (obj.Whitelist != null ? obj.Whitelist.Count : 0));
				hashCode = ((hashCode * 397) ^ (obj.Blacklist != null ? obj.Blacklist.Count : 0));
				hashCode = ((hashCode * 397) ^ obj.UseTls13.GetHashCode());
				hashCode = ((hashCode * 397) ^ (obj.FilteringSecureDnsConfig != null ? proxyHttpsFilteringSecureDnsConfigComparer.GetHashCode(obj.FilteringSecureDnsConfig) : 0));
				hashCode = ((hashCode * 397) ^ obj.EnforceCertificateTransparency.GetHashCode());
				hashCode = ((hashCode * 397) ^ obj.OcspCheckEnabled.GetHashCode());
				hashCode = ((hashCode * 397) ^ (obj.CertificatesCache != null ? obj.CertificatesCache.GetHashCode() : 0));
				// For the certificate and its key only the array Length is used; the bytes
				// themselves are never read for hashing.
				hashCode = ((hashCode * 397) ^ (obj.RootCertificate != null ? obj.RootCertificate.Length : 0));
				hashCode = ((hashCode * 397) ^ (obj.RootCertificateKey != null ? obj.RootCertificateKey.Length : 0));
				// Per-app trust entries also contribute only their count, so the injected element
				// comparer's hash is not used here.
				hashCode = ((hashCode * 397) ^ (obj.PerAppTrustConfigurations != null ? obj.PerAppTrustConfigurations.Count : 0));
				return hashCode;
			}
		}
	}
}
