/*
 * Compares parental control configurations on their flags, password and user, whitelist and
 * blacklist collections, and hashes those fields. The collections enter the hash only by their
 * counts.
 */
using System;
using System.Security.Cryptography;
using SolleNix.Utils.ClassComparison;
using SolleNix.Utils.HashUtils;
using SolleNix.Utils.Base.Collections;
using Sollenix.Core.Api.ProxyServer.Configs;

namespace Sollenix.CoreApi.ProcessNetwork
{
	[SupportedVersionHash(-457310265)]
	class ParentalControlConfigurationEqualityComparer : AdapterEqualityComparerBase<ParentalControlConfiguration>
	{
		/// <summary>
		/// Both arguments are read without null checks. The password uses the static string.Equals,
		/// so two null passwords match. The collection fields go through CollectionsEquals.
		/// </summary>
		protected override bool EqualsInner(ParentalControlConfiguration first, ParentalControlConfiguration second)
		{
			return (first.IsEnabled == second.IsEnabled)
				   && (first.IsSafeSearchEnabled == second.IsSafeSearchEnabled)
				   && (first.ManagedUsers.CollectionsEquals(second.ManagedUsers))
				   && (first.BlockExecutablesDownload == second.BlockExecutablesDownload)
				   && (first.BlockAdultWebsites == second.BlockAdultWebsites)
				   && (string.Equals(first.Password, second.Password))
				   && (first.Whitelist.CollectionsEquals(second.Whitelist))
				   && (first.Blacklist.CollectionsEquals(second.Blacklist));
		}

		/// <summary>
		/// Folds every compared field into the hash with multiply-by-397 and XOR. Null strings and
		/// collections add 0. A collection adds its Count, so two configurations with equally long
		/// but different user lists share a hash.
		/// </summary>
		public override int GetHashCode(ParentalControlConfiguration obj)
		{
			unchecked
			{
				var hashCode = obj.IsEnabled.GetHashCode();
				hashCode = ((hashCode*397) ^ obj.IsSafeSearchEnabled.GetHashCode());
				hashCode = ((hashCode*397) ^ (obj.ManagedUsers != null ? obj.ManagedUsers.Count : 0));
				hashCode = ((hashCode*397) ^ obj.BlockExecutablesDownload.GetHashCode());
				hashCode = ((hashCode*397) ^ (obj.Password != null ? obj.Password.GetHashCode() : 0));
				hashCode = ((hashCode*397) ^ (obj.Whitelist != null ? obj.Whitelist.Count : 0));
				hashCode = ((hashCode*397) ^ (obj.Blacklist != null ? obj.Blacklist.Count : 0));
				hashCode = ((hashCode*397) ^ obj.BlockAdultWebsites.GetHashCode());
				return hashCode;
			}
		}
	}
}
