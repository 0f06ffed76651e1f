using System;
using System.Collections.Generic;
using System.Linq;
using SolleNix.Utils.Collections;
using SolleNix.Utils.HashUtils;
using Sollenix.Core.Api.Driver;
using Sollenix.Core.Api.ProxyServer.Configs;
using Sollenix.Core.Api.Userscripts;

namespace Sollenix.CoreApi.AdapterClassComparison
{
	/// <summary>
	///     Provides methods for comparing <see cref="DriverConfiguration" /> objects
	/// </summary>
	/// <remarks>
	///     SupportedVersionHash attribute is needed here because we use custom EqualsInner method (it knows
	///     about all custom data classes). If you explicitly change something in DataModel classes.
	///     You should run False-Ad-Evaluation tests to ensure that the results have not changed.
	///     If you do not change DataModel classes, then you need to increase SupportedVersionHash attributes value
	///     by one: [SupportedVersionHash(1)] -> [SupportedVersionHash(2)]
	/// </remarks>
	[SupportedVersionHash(537535598)]
	internal class DriverConfigurationEqualityComparer : AdapterEqualityComparerBase<DriverConfiguration>
	{
		/// <summary>
		/// Used only for the FilteredApplications collection, so how two applications are matched
		/// is up to the injected comparer.
		/// </summary>
		private readonly IEqualityComparer<FilteredApplication> m_FilteredApplicationEqualityComparer;


		/// <summary>
		/// The comparer passed in is stored as given and decides equality of FilteredApplications
		/// elements.
		/// </summary>
		public DriverConfigurationEqualityComparer(
			IEqualityComparer<FilteredApplication> filteredApplicationEqualityComparer)
		{
			m_FilteredApplicationEqualityComparer = filteredApplicationEqualityComparer;
		}


		/// <inheritdoc />
		protected override bool EqualsInner(DriverConfiguration first, DriverConfiguration second)
		{
			// All ten fields must match. Any field added to DriverConfiguration needs a clause
			// here and a matching term in GetHashCode, or a change to that field would count as no
			// change.
			return
				first.IsEnabled == second.IsEnabled &&
				first.DriverMode == second.DriverMode &&
				first.IsWfpDriverEnabled == second.IsWfpDriverEnabled &&
				first.FilterLocalhost == second.FilterLocalhost &&
				first.ExcludePrivateNetwork == second.ExcludePrivateNetwork &&
				first.IsLocalApiRedirected == second.IsLocalApiRedirected &&
				object.Equals(first.DnsProxyPorts, second.DnsProxyPorts) &&
				first.DnsProxyProcessId == second.DnsProxyProcessId &&
				CollectionUtils.CollectionsEquals(
					first.FilteredApplications, second.FilteredApplications, m_FilteredApplicationEqualityComparer) &&
				CollectionUtils.CollectionsEquals(
					first.LocalApiHostIpAddresses, second.LocalApiHostIpAddresses, null);
		}


		/// <inheritdoc />
		public override int GetHashCode(DriverConfiguration obj)
		{
			// ReSharper disable NonReadonlyMemberInGetHashCode
			unchecked
			{
				// true.GetHashCode() is 1 and false is 0. With IsEnabled true the seed is 1, and
				// the next step gives 1 * 397 ^ DriverMode's hash.
				int hashCode = obj.IsEnabled.GetHashCode();
				hashCode = (hashCode * 397) ^ obj.DriverMode.GetHashCode();
				// Only the count is mixed in, not the elements. Two configurations with the same
				// number of applications but different entries get the same hash here and are told
				// apart only by EqualsInner.
				hashCode = (hashCode * 397) ^ (obj.FilteredApplications != null ? obj.FilteredApplications.Count : 0);
				hashCode = (hashCode * 397) ^ obj.IsWfpDriverEnabled.GetHashCode();
				hashCode = (hashCode * 397) ^ obj.FilterLocalhost.GetHashCode();
				hashCode = (hashCode * 397) ^ obj.ExcludePrivateNetwork.GetHashCode();
				hashCode = (hashCode * 397) ^ obj.IsLocalApiRedirected.GetHashCode();
				// DnsProxyPorts is hashed with its own GetHashCode because EqualsInner compares it
				// with object.Equals. The two must stay paired, or equal values could get
				// different hashes.
				hashCode = (hashCode * 397) ^ (obj.DnsProxyPorts != null ? obj.DnsProxyPorts.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ obj.DnsProxyProcessId.GetHashCode();
				// Counts only, as with FilteredApplications. A null list and an empty list both
				// add 0.
				hashCode = (hashCode * 397) ^
					(obj.LocalApiHostIpAddresses != null ? obj.LocalApiHostIpAddresses.Count : 0);
				return hashCode;
			}
			// ReSharper restore NonReadonlyMemberInGetHashCode
		}
	}


	/// <summary>
	///     Provides methods for comparing <see cref="FilterConfiguration" /> objects
	/// </summary>
	/// <remarks>
	///     SupportedVersionHash attribute is needed here because we use custom EqualsInner method (it knows
	///     about all custom data classes). If you explicitly change something in DataModel classes.
	///     You should run False-Ad-Evaluation tests to ensure that the results have not changed.
	///     If you do not change DataModel classes, then you need to increase SupportedVersionHash attributes value
	///     by one: [SupportedVersionHash(1)] -> [SupportedVersionHash(2)]
	/// </remarks>
	[SupportedVersionHash(1549306644)]
	internal class FilterConfigurationEqualityComparer : AdapterEqualityComparerBase<FilterConfiguration>
	{
		/// <inheritdoc />
		protected override bool EqualsInner(FilterConfiguration first, FilterConfiguration second)
		{
			// The rules are compared element by element, but GetHashCode below mixes in only their
			// number, so rule edits that keep the count collide in the hash.
			return first.FilterId == second.FilterId &&
				CollectionUtils.CollectionsEquals(first.Rules, second.Rules) &&
				first.IsTrusted == second.IsTrusted &&
				first.IsStrictBlocked == second.IsStrictBlocked;
		}


		/// <inheritdoc />
		public override int GetHashCode(FilterConfiguration obj)
		{
			unchecked
			{
				// FilterId is hashed with its own GetHashCode, which pairs with the == comparison
				// in EqualsInner.
				var hashCode = obj.FilterId.GetHashCode();
				// Rules is read without a null check, unlike the collections in the other
				// comparers, so this hash relies on Rules being set.
				hashCode = (hashCode * 397) ^ obj.Rules.Count;
				hashCode = (hashCode * 397) ^ obj.IsTrusted.GetHashCode();
				hashCode = (hashCode * 397) ^ obj.IsStrictBlocked.GetHashCode();
				return hashCode;
			}
		}
	}


	/// <summary>
	///     Provides methods for comparing <see cref="FilteringConfiguration" /> objects
	/// </summary>
	/// <remarks>
	///     SupportedVersionHash attribute is needed here because we use custom EqualsInner method (it knows
	///     about all custom data classes). If you explicitly change something in DataModel classes.
	///     You should run False-Ad-Evaluation tests to ensure that the results have not changed.
	///     If you do not change DataModel classes, then you need to increase SupportedVersionHash attributes value
	///     by one: [SupportedVersionHash(1)] -> [SupportedVersionHash(2)]
	/// </remarks>
	[SupportedVersionHash(-1170649243)]
	internal class FilteringConfigurationEqualityComparer : AdapterEqualityComparerBase<FilteringConfiguration>
	{
		private readonly IEqualityComparer<ClickedLinksInterceptionConfiguration> m_InterceptionConfigurationEqualityComparer;
		private readonly IEqualityComparer<HarConfiguration> m_HarConfigurationEqualityComparer;
		/// <summary>
		/// Also used in EqualsInner for every element of FiltersConfigurations. The hash uses only
		/// the list count, so this comparer's GetHashCode is never called from here.
		/// </summary>
		private readonly IEqualityComparer<FilterConfiguration> m_FilterConfigurationEqualityComparer;
		private readonly IEqualityComparer<UserscriptConfiguration> m_UserscriptConfigurationEqualityComparer;
		private readonly IEqualityComparer<SafeBrowsingConfiguration> m_SbConfigurationEqualityComparer;
		private readonly IEqualityComparer<StealthModeConfiguration> m_StealthModeConfigurationEqualityComparer;
		private readonly IEqualityComparer<ParentalControlConfiguration> m_ParentalControlConfigurationEqualityComparer;


		/// <summary>
		/// Each nested section's comparer is injected rather than created here, so EqualsInner and
		/// GetHashCode use one shared rule per section.
		/// </summary>
		public FilteringConfigurationEqualityComparer(
			IEqualityComparer<ClickedLinksInterceptionConfiguration> interceptionConfigurationEqualityComparer,
			IEqualityComparer<HarConfiguration> harConfigurationEqualityComparer,
			IEqualityComparer<FilterConfiguration> filterConfigurationEqualityComparer,
			IEqualityComparer<UserscriptConfiguration> userscriptConfigurationEqualityComparer,
			IEqualityComparer<SafeBrowsingConfiguration> sbConfigurationEqualityComparer,
			IEqualityComparer<StealthModeConfiguration> stealthModeConfigurationEqualityComparer,
			IEqualityComparer<ParentalControlConfiguration> parentalControlConfigurationEqualityComparer)
		{
			m_InterceptionConfigurationEqualityComparer = interceptionConfigurationEqualityComparer;
			m_HarConfigurationEqualityComparer = harConfigurationEqualityComparer;
			m_FilterConfigurationEqualityComparer = filterConfigurationEqualityComparer;
			m_UserscriptConfigurationEqualityComparer = userscriptConfigurationEqualityComparer;
			m_SbConfigurationEqualityComparer = sbConfigurationEqualityComparer;
			m_StealthModeConfigurationEqualityComparer = stealthModeConfigurationEqualityComparer;
			m_ParentalControlConfigurationEqualityComparer = parentalControlConfigurationEqualityComparer;
		}

		/// <inheritdoc />
		protected override bool EqualsInner(FilteringConfiguration first, FilteringConfiguration second)
		{
			// Nested sections are compared through the injected comparers, so a change inside, for
			// example, stealth mode counts as a change of the whole filtering configuration.
			return first.AdBlockingEnabled == second.AdBlockingEnabled &&
				string.Equals(first.Locale, second.Locale) &&
				first.SollenixHeadersEnabled == second.SollenixHeadersEnabled &&
				m_InterceptionConfigurationEqualityComparer.Equals(
					first.ClickedLinksInterceptionConfiguration, second.ClickedLinksInterceptionConfiguration) &&
				m_HarConfigurationEqualityComparer.Equals(first.HarConfiguration, second.HarConfiguration) &&
				CollectionUtils.CollectionsEquals(
					first.FiltersConfigurations, second.FiltersConfigurations, m_FilterConfigurationEqualityComparer) &&
				CollectionUtils.CollectionsEquals(
					first.UserscriptsConfigurations,
					second.UserscriptsConfigurations,
					m_UserscriptConfigurationEqualityComparer)
				&&
				m_SbConfigurationEqualityComparer.Equals(
					first.SafeBrowsingConfiguration, second.SafeBrowsingConfiguration) &&
				m_StealthModeConfigurationEqualityComparer.Equals(
					first.StealthModeConfiguration, second.StealthModeConfiguration) &&
				m_ParentalControlConfigurationEqualityComparer.Equals(
					first.ParentalControlConfiguration, second.ParentalControlConfiguration);
		}

		/// <inheritdoc />
		public override int GetHashCode(FilteringConfiguration obj)
		{
			unchecked
			{
				var hashCode = obj.AdBlockingEnabled.GetHashCode();
				hashCode = (hashCode * 397) ^ obj.SollenixHeadersEnabled.GetHashCode();
				// Locale is compared with ordinal string.Equals, so locales that differ only in
				// letter case count as different settings.
				hashCode = (hashCode * 397) ^ (obj.Locale != null ? obj.Locale.GetHashCode() : 0);
				// Nested sections hash through the same comparer that EqualsInner uses for them.
				// This keeps equal sections producing equal hashes, and a null section adds 0.
				hashCode = (hashCode * 397) ^
					(obj.ClickedLinksInterceptionConfiguration != null ?
						m_InterceptionConfigurationEqualityComparer.GetHashCode(
							obj.ClickedLinksInterceptionConfiguration) :
						0);
				hashCode = (hashCode * 397) ^
					(obj.HarConfiguration != null ?
						m_HarConfigurationEqualityComparer.GetHashCode(obj.HarConfiguration) :
						0);
				// Both list sections add only their counts. For example, three filters and two
				// userscripts add 3 and then 2 at their steps, whatever the lists contain.
				hashCode = (hashCode * 397) ^ (obj.FiltersConfigurations != null ? obj.FiltersConfigurations.Count : 0);
				hashCode = (hashCode * 397) ^
					(obj.UserscriptsConfigurations != null ? obj.UserscriptsConfigurations.Count : 0);
				hashCode = (hashCode * 397) ^
					(obj.SafeBrowsingConfiguration != null ?
						m_SbConfigurationEqualityComparer.GetHashCode(obj.SafeBrowsingConfiguration) :
						0);
				hashCode = (hashCode * 397) ^
					(obj.StealthModeConfiguration != null ?
						m_StealthModeConfigurationEqualityComparer.GetHashCode(obj.StealthModeConfiguration) :
						0);
				hashCode = (hashCode * 397) ^
					(obj.ParentalControlConfiguration != null ?
						m_ParentalControlConfigurationEqualityComparer.GetHashCode(
							obj.ParentalControlConfiguration) :
						0);
				return hashCode;
			}
		}
	}


	/// <summary>
	///     Provides methods for comparing <see cref="HarConfiguration" /> objects
	/// </summary>
	/// <remarks>
	///     SupportedVersionHash attribute is needed here because we use custom EqualsInner method (it knows
	///     about all custom data classes). If you explicitly change something in DataModel classes.
	///     You should run False-Ad-Evaluation tests to ensure that the results have not changed.
	///     If you do not change DataModel classes, then you need to increase SupportedVersionHash attributes value
	///     by one: [SupportedVersionHash(1)] -> [SupportedVersionHash(2)]
	/// </remarks>
	[SupportedVersionHash(1144177185)]
	internal class HarConfigurationEqualityComparer : AdapterEqualityComparerBase<HarConfiguration>
	{
		/// <inheritdoc />
		protected override bool EqualsInner(HarConfiguration first, HarConfiguration second)
		{
			// A worked hash for this type: writer enabled with a null location gives 1 * 397 ^ 0 =
			// 397.
			return first.HarWriterEnabled == second.HarWriterEnabled && string.Equals(first.HarLocation, second.HarLocation);
		}


		/// <inheritdoc />
		public override int GetHashCode(HarConfiguration obj)
		{
			return obj.HarWriterEnabled.GetHashCode() * 397 ^ (obj.HarLocation != null ? obj.HarLocation.GetHashCode() : 0);
		}
	}


	/// <summary>
	///     Provides methods for comparing <see cref="HttpsFilteringConfiguration" /> objects
	/// </summary>
	/// <remarks>
	///     SupportedVersionHash attribute is needed here because we use custom EqualsInner method (it knows
	///     about all custom data classes). If you explicitly change something in DataModel classes.
	///     You should run False-Ad-Evaluation tests to ensure that the results have not changed.
	///     If you do not change DataModel classes, then you need to increase SupportedVersionHash attributes value
	///     by one: [SupportedVersionHash(1)] -> [SupportedVersionHash(2)]
	/// </remarks>
	[SupportedVersionHash(1291266780)]
	internal class HttpsFilteringConfigurationEqualityComparer : AdapterEqualityComparerBase<HttpsFilteringConfiguration>
	{
		/// <inheritdoc />
		protected override bool EqualsInner(HttpsFilteringConfiguration first, HttpsFilteringConfiguration second)
		{
			// The root certificate and its key are byte collections compared in full, so swapping
			// in a new certificate of the same length is still seen as a change.
			return first.Enabled == second.Enabled &&
				first.FilterEvCertificates == second.FilterEvCertificates &&
				first.FilterSecureDns == second.FilterSecureDns &&
				CollectionUtils.CollectionsEquals(
					first.AlwaysFilterEvDomains, second.AlwaysFilterEvDomains) &&
				first.Mode == second.Mode &&
				CollectionUtils.CollectionsEquals(first.Whitelist, second.Whitelist) &&
				CollectionUtils.CollectionsEquals(first.Blacklist, second.Blacklist) &&
				first.UseTls13 == second.UseTls13 &&
				string.Equals(first.CertificatesCache, second.CertificatesCache) &&
				CollectionUtils.CollectionsEquals(first.RootCertificate, second.RootCertificate) &&
				CollectionUtils.CollectionsEquals(first.RootCertificateKey, second.RootCertificateKey);
		}


		/// <inheritdoc />
		public override int GetHashCode(HttpsFilteringConfiguration obj)
		{
			unchecked
			{
				// As in the other comparers, each step multiplies by 397 and XORs inside
				// unchecked, so wrap-around on overflow is expected and never throws.
				var hashCode = obj.Enabled.GetHashCode();
				hashCode = (hashCode * 397) ^ obj.FilterEvCertificates.GetHashCode();
				hashCode = (hashCode * 397) ^ obj.FilterSecureDns.GetHashCode();
				hashCode = (hashCode * 397) ^
					(obj.AlwaysFilterEvDomains != null ? obj.AlwaysFilterEvDomains.Count : 0);
				// Mode is mixed in as its integer value. Reordering or renumbering the enum
				// changes hash values but not equality.
				hashCode = (hashCode * 397) ^ (int)obj.Mode;
				hashCode = (hashCode * 397) ^ (obj.Whitelist != null ? obj.Whitelist.Count : 0);
				hashCode = (hashCode * 397) ^ (obj.Blacklist != null ? obj.Blacklist.Count : 0);
				hashCode = (hashCode * 397) ^ obj.UseTls13.GetHashCode();
				hashCode = (hashCode * 397) ^ (obj.CertificatesCache != null ? obj.CertificatesCache.GetHashCode() : 0);
				// Only the lengths of the certificate bytes are hashed. Certificates of equal size
				// land on the same hash step, and EqualsInner makes the final call.
				hashCode = (hashCode * 397) ^ (obj.RootCertificate != null ? obj.RootCertificate.Length : 0);
				hashCode = (hashCode * 397) ^ (obj.RootCertificateKey != null ? obj.RootCertificateKey.Length : 0);
				return hashCode;
			}
		}
	}


	/// <summary>
	///     Provides methods for comparing <see cref="ParentalControlConfiguration" /> objects
	/// </summary>
	/// <remarks>
	///     SupportedVersionHash attribute is needed here because we use custom EqualsInner method (it knows
	///     about all custom data classes). If you explicitly change something in DataModel classes.
	///     You should run False-Ad-Evaluation tests to ensure that the results have not changed.
	///     If you do not change DataModel classes, then you need to increase SupportedVersionHash attributes value
	///     by one: [SupportedVersionHash(1)] -> [SupportedVersionHash(2)]
	/// </remarks>
	[SupportedVersionHash(-54963423)]
	internal class ParentalControlConfigurationEqualityComparer : AdapterEqualityComparerBase<ParentalControlConfiguration>
	{
		/// <inheritdoc />
		protected override bool EqualsInner(ParentalControlConfiguration first, ParentalControlConfiguration second)
		{
			// The password is part of the snapshot, so changing only the password makes the two
			// configurations unequal and causes the settings to be reapplied.
			return
				first.IsEnabled == second.IsEnabled &&
				first.IsSafeSearchEnabled == second.IsSafeSearchEnabled &&
				CollectionUtils.CollectionsEquals(first.ManagedUsers, second.ManagedUsers) &&
				first.BlockExecutablesDownload == second.BlockExecutablesDownload &&
				string.Equals(first.Password, second.Password) &&
				CollectionUtils.CollectionsEquals(first.Whitelist, second.Whitelist) &&
				CollectionUtils.CollectionsEquals(first.Blacklist, second.Blacklist);
		}


		/// <inheritdoc />
		public override int GetHashCode(ParentalControlConfiguration obj)
		{
			unchecked
			{
				// The three collections add only their counts. For example, two managed users add
				// 2 at their step, whoever the users are.
				var hashCode = obj.IsEnabled.GetHashCode();
				hashCode = (hashCode * 397) ^ obj.IsSafeSearchEnabled.GetHashCode();
				hashCode = (hashCode * 397) ^ (obj.ManagedUsers != null ? obj.ManagedUsers.Count : 0);
				hashCode = (hashCode * 397) ^ obj.BlockExecutablesDownload.GetHashCode();
				// This uses the same ordinal string hash as the string.Equals in EqualsInner, so
				// equal passwords always hash equally.
				hashCode = (hashCode * 397) ^ (obj.Password != null ? obj.Password.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (obj.Whitelist != null ? obj.Whitelist.Count : 0);
				hashCode = (hashCode * 397) ^ (obj.Blacklist != null ? obj.Blacklist.Count : 0);
				return hashCode;
			}
		}
	}


	/// <summary>
	///     Provides methods for comparing <see cref="SafeBrowsingConfiguration" /> objects
	/// </summary>
	/// <remarks>
	///     SupportedVersionHash attribute is needed here because we use custom EqualsInner method (it knows
	///     about all custom data classes). If you explicitly change something in DataModel classes.
	///     You should run False-Ad-Evaluation tests to ensure that the results have not changed.
	///     If you do not change DataModel classes, then you need to increase SupportedVersionHash attributes value
	///     by one: [SupportedVersionHash(1)] -> [SupportedVersionHash(2)]
	/// </remarks>
	[SupportedVersionHash(2)]
	internal class SafeBrowsingConfigurationEqualityComparer : AdapterEqualityComparerBase<SafeBrowsingConfiguration>
	{
		/// <inheritdoc />
		protected override bool EqualsInner(SafeBrowsingConfiguration first, SafeBrowsingConfiguration second)
		{
			return
				first.SafebrowsingEnabled == second.SafebrowsingEnabled &&
				first.SendAnonymousStatistics == second.SendAnonymousStatistics;
		}


		/// <inheritdoc />
		public override int GetHashCode(SafeBrowsingConfiguration obj)
		{
			// With both flags true: 1 * 397 ^ 1 = 396. With both false the hash is 0.
			return obj.SafebrowsingEnabled.GetHashCode() * 397 ^ obj.SendAnonymousStatistics.GetHashCode();
		}
	}


	/// <summary>
	///     Provides methods for comparing <see cref="StealthModeConfiguration" /> objects
	/// </summary>
	/// <remarks>
	///     SupportedVersionHash attribute is needed here because we use custom EqualsInner method (it knows
	///     about all custom data classes). If you explicitly change something in DataModel classes.
	///     You should run False-Ad-Evaluation tests to ensure that the results have not changed.
	///     If you do not change DataModel classes, then you need to increase SupportedVersionHash attributes value
	///     by one: [SupportedVersionHash(1)] -> [SupportedVersionHash(2)]
	/// </remarks>
	[SupportedVersionHash(1144177205)]
	internal class StealthModeConfigurationEqualityComparer : AdapterEqualityComparerBase<StealthModeConfiguration>
	{
		/// <inheritdoc />
		protected override bool EqualsInner(StealthModeConfiguration first, StealthModeConfiguration second)
		{
			// The Min fields are compared as plain values next to their on/off flags, so changing
			// a minimum counts as a change even while its flag is off.
			return first.IsEnabled == second.IsEnabled &&
				first.BlockThirdPartyCookies == second.BlockThirdPartyCookies &&
				first.BlockThirdPartyCookiesMin == second.BlockThirdPartyCookiesMin &&
				first.BlockFirstPartyCookies == second.BlockFirstPartyCookies &&
				first.BlockFirstPartyCookiesMin == second.BlockFirstPartyCookiesMin &&
				first.DisableThirdPartyCache == second.DisableThirdPartyCache &&
				first.RemoveXClientDataHeader == second.RemoveXClientDataHeader &&
				first.SendDoNotTrackSignals == second.SendDoNotTrackSignals &&
				first.HideIp == second.HideIp &&
				string.Equals(first.CustomIp, second.CustomIp) &&
				first.BlockThirdPartyAuthorization == second.BlockThirdPartyAuthorization &&
				first.HideSearchQueries == second.HideSearchQueries &&
				first.RemoveReferrerFromThirdPartyRequests == second.RemoveReferrerFromThirdPartyRequests &&
				string.Equals(first.CustomReferrer, second.CustomReferrer) &&
				first.HideUserAgent == second.HideUserAgent &&
				string.Equals(first.CustomUserAgent, second.CustomUserAgent) &&
				first.BlockWebRtc == second.BlockWebRtc &&
				first.BlockBrowserPushApi == second.BlockBrowserPushApi &&
				first.BlockBrowserLocationApi == second.BlockBrowserLocationApi &&
				first.BlockBrowserFlash == second.BlockBrowserFlash &&
				first.BlockBrowserJava == second.BlockBrowserJava &&
				first.HideTlsSni == second.HideTlsSni;
		}


		/// <inheritdoc />
		public override int GetHashCode(StealthModeConfiguration obj)
		{
			// There is no unchecked block here. The result therefore depends on the project's
			// overflow-checking setting once the running product grows past int range.
			var hashCode = obj.IsEnabled.GetHashCode();
			hashCode = (hashCode * 397) ^ obj.BlockThirdPartyCookies.GetHashCode();
			// The Min fields are mixed in directly as integers rather than through GetHashCode.
			hashCode = (hashCode * 397) ^ obj.BlockThirdPartyCookiesMin;
			hashCode = (hashCode * 397) ^ obj.BlockFirstPartyCookies.GetHashCode();
			hashCode = (hashCode * 397) ^ obj.BlockFirstPartyCookiesMin;
			hashCode = (hashCode * 397) ^ obj.DisableThirdPartyCache.GetHashCode();
			hashCode = (hashCode * 397) ^ obj.RemoveXClientDataHeader.GetHashCode();
			hashCode = (hashCode * 397) ^ obj.SendDoNotTrackSignals.GetHashCode();
			hashCode = (hashCode * 397) ^ obj.HideIp.GetHashCode();
			// A null CustomIp adds 0, just as string.Equals treats two nulls as equal, so the two
			// methods stay consistent.
			hashCode = (hashCode * 397) ^ (obj.CustomIp != null ? obj.CustomIp.GetHashCode() : 0);
			hashCode = (hashCode * 397) ^ obj.BlockThirdPartyAuthorization.GetHashCode();
			hashCode = (hashCode * 397) ^ obj.HideSearchQueries.GetHashCode();
			hashCode = (hashCode * 397) ^ obj.RemoveReferrerFromThirdPartyRequests.GetHashCode();
			hashCode = (hashCode * 397) ^ (obj.CustomReferrer != null ? obj.CustomReferrer.GetHashCode() : 0);
			hashCode = (hashCode * 397) ^ obj.HideUserAgent.GetHashCode();
			hashCode = (hashCode * 397) ^ (obj.CustomUserAgent != null ? obj.CustomUserAgent.GetHashCode() : 0);
			hashCode = (hashCode * 397) ^ obj.BlockWebRtc.GetHashCode();
			hashCode = (hashCode * 397) ^ obj.BlockBrowserPushApi.GetHashCode();
			hashCode = (hashCode * 397) ^ obj.BlockBrowserLocationApi.GetHashCode();
			hashCode = (hashCode * 397) ^ obj.BlockBrowserFlash.GetHashCode();
			hashCode = (hashCode * 397) ^ obj.BlockBrowserJava.GetHashCode();
			hashCode = (hashCode * 397) ^ obj.HideTlsSni.GetHashCode();
			return hashCode;
		}
	}


	/// <summary>
	///     Provides methods for comparing <see cref="UserscriptConfiguration" /> objects
	/// </summary>
	/// <remarks>
	///     SupportedVersionHash attribute is needed here because we use custom EqualsInner method (it knows
	///     about all custom data classes). If you explicitly change something in DataModel classes.
	///     You should run False-Ad-Evaluation tests to ensure that the results have not changed.
	///     If you do not change DataModel classes, then you need to increase SupportedVersionHash attributes value
	///     by one: [SupportedVersionHash(1)] -> [SupportedVersionHash(2)]
	/// </remarks>
	[SupportedVersionHash(-1354942893)]
	internal class UserscriptConfigurationEqualityComparer : AdapterEqualityComparerBase<UserscriptConfiguration>
	{
		private readonly IEqualityComparer<UserscriptMeta> m_UserscriptMetaEqualityComparer;


		/// <summary>
		/// The meta comparer is injected so that UserscriptMeta equality is decided in one place
		/// for both Equals and GetHashCode.
		/// </summary>
		public UserscriptConfigurationEqualityComparer(IEqualityComparer<UserscriptMeta> userscriptMetaEqualityComparer)
		{
			m_UserscriptMetaEqualityComparer = userscriptMetaEqualityComparer;
		}


		/// <inheritdoc />
		protected override bool EqualsInner(UserscriptConfiguration first, UserscriptConfiguration second)
		{
			// Meta is delegated to the injected comparer, and Source is compared as the full
			// script text.
			return
				m_UserscriptMetaEqualityComparer.Equals(first.Meta, second.Meta) &&
				string.Equals(first.Source, second.Source);
		}

		/// <inheritdoc />
		public override int GetHashCode(UserscriptConfiguration obj)
		{
			unchecked
			{
				// A null Meta or Source adds 0. For example, a null Meta with a null Source hashes
				// to 0.
				return ((obj.Meta != null ? m_UserscriptMetaEqualityComparer.GetHashCode(obj.Meta) : 0) * 397) ^
					(obj.Source != null ? obj.Source.GetHashCode() : 0);
			}
		}
	}


	/// <summary>
	///     Provides methods for comparing <see cref="UserscriptMeta" /> objects
	/// </summary>
	/// <remarks>
	///     SupportedVersionHash attribute is needed here because we use custom EqualsInner method (it knows
	///     about all custom data classes). If you explicitly change something in DataModel classes.
	///     You should run False-Ad-Evaluation tests to ensure that the results have not changed.
	///     If you do not change DataModel classes, then you need to increase SupportedVersionHash attributes value
	///     by one: [SupportedVersionHash(1)] -> [SupportedVersionHash(2)]
	/// </remarks>
	[SupportedVersionHash(-527988237)]
	internal class UserscriptMetaEqualityComparer : AdapterEqualityComparerBase<UserscriptMeta>
	{
		/// <summary>
		/// These fields are assigned only in the constructor. They serve the Require and Resource
		/// lists in EqualsInner and are not used by GetHashCode, which counts those lists.
		/// </summary>
		private IEqualityComparer<UserscriptRequire> m_RequireEqualityComparer;
		private IEqualityComparer<UserscriptResource> m_ResourceEqualityComparer;


		/// <summary>
		/// The require and resource comparers decide how list elements are matched. They must agree
		/// with UserscriptRequireEqualityComparer and UserscriptResourceEqualityComparer if those
		/// are the ones passed in.
		/// </summary>
		public UserscriptMetaEqualityComparer(
			IEqualityComparer<UserscriptRequire> requireEqualityComparer,
			IEqualityComparer<UserscriptResource> resourceEqualityComparer)
		{
			m_RequireEqualityComparer = requireEqualityComparer;
			m_ResourceEqualityComparer = resourceEqualityComparer;
		}


		/// <inheritdoc />
		protected override bool EqualsInner(UserscriptMeta first, UserscriptMeta second)
		{
			// The translation sequences are copied to lists with ?. so that a null sequence stays
			// null and is passed to CollectionsEquals as null rather than enumerated.
			return string.Equals(first.Namespace, second.Namespace) &&
				string.Equals(first.Name, second.Name) &&
				CollectionUtils.CollectionsEquals(
					first.NameTranslations?.ToList(), second.NameTranslations?.ToList(), new StringPairComparer()) &&
				string.Equals(first.Description, second.Description) &&
				CollectionUtils.CollectionsEquals(
					first.DescriptionTranslations?.ToList(),
					second.DescriptionTranslations?.ToList(),
					new StringPairComparer())
				&& string.Equals(first.Version, second.Version) &&
				string.Equals(first.Author, second.Author) &&
				string.Equals(first.HomepageUrl, second.HomepageUrl) &&
				string.Equals(first.IconUrl, second.IconUrl) &&
				string.Equals(first.DownloadUrl, second.DownloadUrl) &&
				string.Equals(first.UpdateUrl, second.UpdateUrl) &&
				string.Equals(first.SupportUrl, second.SupportUrl) &&
				CollectionUtils.CollectionsEquals(first.Include, second.Include) &&
				CollectionUtils.CollectionsEquals(first.Match, second.Match) &&
				CollectionUtils.CollectionsEquals(first.Exclude, second.Exclude) &&
				CollectionUtils.CollectionsEquals(first.Require, second.Require, m_RequireEqualityComparer) &&
				CollectionUtils.CollectionsEquals(first.Resource, second.Resource, m_ResourceEqualityComparer) &&
				CollectionUtils.CollectionsEquals(first.Connect, second.Connect) &&
				string.Equals(first.RunAt, second.RunAt) &&
				CollectionUtils.CollectionsEquals(first.Grant, second.Grant) &&
				first.NoFrames == second.NoFrames;
		}

		/// <inheritdoc />
		public override int GetHashCode(UserscriptMeta obj)
		{
			unchecked
			{
				var hashCode = (obj.Namespace != null ? obj.Namespace.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (obj.Name != null ? obj.Name.GetHashCode() : 0);
				// NameTranslations and DescriptionTranslations add only their Count. For the
				// translations this is the only place they are read without the ToList copy.
				hashCode = (hashCode * 397) ^
					(obj.NameTranslations != null ? obj.NameTranslations.Count : 0);
				hashCode = (hashCode * 397) ^
					(obj.Description != null ? obj.Description.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^
					(obj.DescriptionTranslations != null ? obj.DescriptionTranslations.Count : 0);
				hashCode = (hashCode * 397) ^
					(obj.Version != null ? obj.Version.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^
					(obj.Author != null ? obj.Author.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^
					(obj.HomepageUrl != null ? obj.HomepageUrl.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^
					(obj.IconUrl != null ? obj.IconUrl.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^
					(obj.DownloadUrl != null ? obj.DownloadUrl.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^
					(obj.UpdateUrl != null ? obj.UpdateUrl.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^
					(obj.SupportUrl != null ? obj.SupportUrl.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^
					(obj.Include != null ? obj.Include.Count : 0);
				hashCode = (hashCode * 397) ^
					(obj.Match != null ? obj.Match.Count : 0);
				hashCode = (hashCode * 397) ^
					(obj.Exclude != null ? obj.Exclude.Count : 0);
				hashCode = (hashCode * 397) ^
					(obj.Require != null ? obj.Require.Count : 0);
				hashCode = (hashCode * 397) ^
					(obj.Resource != null ? obj.Resource.Count : 0);
				hashCode = (hashCode * 397) ^
					(obj.Connect != null ? obj.Connect.Count : 0);
				hashCode = (hashCode * 397) ^
					(obj.RunAt != null ? obj.RunAt.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^
					(obj.Grant != null ? obj.Grant.Count : 0);
				// NoFrames is the last step, so it decides only the low part of the final mix. For
				// example, flipping it from false to true XORs the hash with 1.
				hashCode = (hashCode * 397) ^ obj.NoFrames.GetHashCode();
				return hashCode;
			}
		}
	}


	/// <summary>
	///     Provides methods for comparing <see cref="UserscriptRequire" /> objects
	/// </summary>
	/// <remarks>
	///     SupportedVersionHash attribute is needed here because we use custom EqualsInner method (it knows
	///     about all custom data classes). If you explicitly change something in DataModel classes.
	///     You should run False-Ad-Evaluation tests to ensure that the results have not changed.
	///     If you do not change DataModel classes, then you need to increase SupportedVersionHash attributes value
	///     by one: [SupportedVersionHash(1)] -> [SupportedVersionHash(2)]
	/// </remarks>
	[SupportedVersionHash(2)]
	internal class UserscriptRequireEqualityComparer : AdapterEqualityComparerBase<UserscriptRequire>
	{
		/// <inheritdoc />
		protected override bool EqualsInner(UserscriptRequire first, UserscriptRequire second)
		{
			// A require entry matches only if both its URL and its downloaded content match, so
			// refreshed content with the same URL still counts as a change.
			return string.Equals(first.Url, second.Url) && string.Equals(first.Content, second.Content);
		}

		/// <inheritdoc />
		public override int GetHashCode(UserscriptRequire obj)
		{
			// The precedence is (Url hash * 397) ^ Content hash, because multiplication binds
			// tighter than XOR.
			return (obj.Url != null ? obj.Url.GetHashCode() : 0) * 397 ^ (obj.Content != null ? obj.Content.GetHashCode() : 0);
		}
	}


	/// <summary>
	///     Provides methods for comparing <see cref="UserscriptResource" /> objects
	/// </summary>
	/// <remarks>
	///     SupportedVersionHash attribute is needed here because we use custom EqualsInner method (it knows
	///     about all custom data classes). If you explicitly change something in DataModel classes.
	///     You should run False-Ad-Evaluation tests to ensure that the results have not changed.
	///     If you do not change DataModel classes, then you need to increase SupportedVersionHash attributes value
	///     by one: [SupportedVersionHash(1)] -> [SupportedVersionHash(2)]
	/// </remarks>
	[SupportedVersionHash(4)]
	internal class UserscriptResourceEqualityComparer : AdapterEqualityComparerBase<UserscriptResource>
	{
		/// <inheritdoc />
		protected override bool EqualsInner(UserscriptResource first, UserscriptResource second)
		{
			return string.Equals(first.Name, second.Name) &&
				string.Equals(first.Url, second.Url) &&
				string.Equals(first.Type, second.Type) &&
				string.Equals(first.Content, second.Content);
		}

		/// <inheritdoc />
		public override int GetHashCode(UserscriptResource obj)
		{
			// The parentheses chain the four fields left to right in the same times-397-then-XOR
			// pattern used elsewhere. Name lands in the highest position and Content in the last.
			return ((((((obj.Name != null ? obj.Name.GetHashCode() : 0) * 397) ^
				(obj.Url != null ? obj.Url.GetHashCode() : 0)) * 397) ^
				(obj.Type != null ? obj.Type.GetHashCode() : 0)) * 397) ^ (obj.Content != null ? obj.Content.GetHashCode() : 0);
		}
	}
}
