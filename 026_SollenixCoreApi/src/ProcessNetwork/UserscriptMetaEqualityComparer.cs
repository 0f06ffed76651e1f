/*
 * Compares userscript metadata and hashes it. Text fields use the static string.Equals. The name
 * and description translations are copied to lists and compared pair by pair. Require and resource
 * lists use comparers passed into the constructor, and other lists use CollectionsEquals with
 * default element equality. The hash mixes string fields by value but every collection only by its
 * count.
 */
using System.Collections.Generic;
using System.Linq;
using SolleNix.Utils.Base.Collections;
using SolleNix.Utils.ClassComparison;
using SolleNix.Utils.Collections;
using SolleNix.Utils.HashUtils;
using Sollenix.Core.Api.Userscripts;

namespace Sollenix.CoreApi.ProcessNetwork
{
	[SupportedVersionHash(1007458856)]
	class UserscriptMetaEqualityComparer : AdapterEqualityComparerBase<UserscriptMeta>
	{
		/// <summary>
		/// Element comparers for the Require and Resource lists; they are used only in EqualsInner,
		/// since the hash uses the counts of those lists.
		/// </summary>
		IEqualityComparer<UserscriptRequire> requireEqualityComparer;
		IEqualityComparer<UserscriptResource> resourceEqualityComparer;
		public UserscriptMetaEqualityComparer(
			IEqualityComparer<UserscriptRequire> requireEqualityComparer,
			IEqualityComparer<UserscriptResource> resourceEqualityComparer)
		{
			this.requireEqualityComparer = requireEqualityComparer;
			this.resourceEqualityComparer = resourceEqualityComparer;
		}

		/// <summary>
		/// Both arguments are read without null checks. The fields are compared in declaration
		/// order and stop at the first difference.
		/// </summary>
		protected override bool EqualsInner(UserscriptMeta first, UserscriptMeta second)
		{
			// The translations are turned into lists with the null-conditional operator, so a null
			// collection passes null on to CollectionsEquals instead of throwing. A new
			// StringPairComparer is created for each comparison.
			return string.Equals(first.Namespace, second.Namespace)
					&& string.Equals(first.Name, second.Name)
					&& ((first.NameTranslations?.ToList())
						.CollectionsEquals(second.NameTranslations?.ToList(), new StringPairComparer()))
					&& string.Equals(first.Description, second.Description)
					&& ((first.DescriptionTranslations?.ToList())
						.CollectionsEquals(second.DescriptionTranslations?.ToList(), new StringPairComparer()))
					&& string.Equals(first.Version, second.Version)
					&& string.Equals(first.Author, second.Author)
					&& string.Equals(first.HomepageUrl, second.HomepageUrl)
					&& string.Equals(first.IconUrl, second.IconUrl)
					&& string.Equals(first.DownloadUrl, second.DownloadUrl)
					&& string.Equals(first.UpdateUrl, second.UpdateUrl)
					&& string.Equals(first.SupportUrl, second.SupportUrl)
					&& first.Include.CollectionsEquals(second.Include)
					&& first.Match.CollectionsEquals(second.Match)
					&& first.Exclude.CollectionsEquals(second.Exclude)
					&& first.Require.CollectionsEquals(second.Require, this.requireEqualityComparer)
					&& first.Resource.CollectionsEquals(second.Resource, this.resourceEqualityComparer)
					&& first.Connect.CollectionsEquals(second.Connect)
					&& string.Equals(first.RunAt, second.RunAt)
					&& first.Grant.CollectionsEquals(second.Grant)
					&& first.NoFrames == second.NoFrames
					&& first.IsStyle == second.IsStyle
					&& first.UnsafeCspRequired == second.UnsafeCspRequired
					&& first.MetaJson == second.MetaJson;
		}

		/// <summary>
		/// Folds each field with multiply-by-397 and XOR. Strings add their hash, collections add
		/// their Count, and any null adds 0. For example, a Namespace and Name both null start the
		/// value at 0, and a NameTranslations of 2 entries then gives (0*397)^2 = 2.
		/// </summary>
		public override int GetHashCode(UserscriptMeta obj)
		{
			unchecked
			{
				var hashCode = (obj.Namespace != null ? obj.Namespace.GetHashCode() : 0);
				hashCode = ((hashCode*397) ^ (obj.Name != null ? obj.Name.GetHashCode() : 0));
				// Only the number of translations is mixed in, not their text.
				hashCode = ((hashCode * 397) ^ (obj.NameTranslations != null ? obj.NameTranslations.Count : 0));
				hashCode = ((hashCode*397) ^ (obj.Description != null ? obj.Description.GetHashCode() : 0));
				hashCode = ((hashCode * 397) ^ (obj.DescriptionTranslations != null ? obj.DescriptionTranslations.Count : 0));
				hashCode = ((hashCode*397) ^ (obj.Version != null ? obj.Version.GetHashCode() : 0));
				hashCode = ((hashCode*397) ^ (obj.Author != null ? obj.Author.GetHashCode() : 0));
				hashCode = ((hashCode*397) ^ (obj.HomepageUrl != null ? obj.HomepageUrl.GetHashCode() : 0));
				hashCode = ((hashCode*397) ^ (obj.IconUrl != null ? obj.IconUrl.GetHashCode() : 0));
				hashCode = ((hashCode*397) ^ (obj.DownloadUrl != null ? obj.DownloadUrl.GetHashCode() : 0));
				hashCode = ((hashCode*397) ^ (obj.UpdateUrl != null ? obj.UpdateUrl.GetHashCode() : 0));
				hashCode = ((hashCode * 397) ^ (obj.SupportUrl != null ? obj.SupportUrl.GetHashCode() : 0));
				hashCode = ((hashCode*397) ^ (obj.Include != null ? obj.Include.Count : 0));
				hashCode = ((hashCode*397) ^ (obj.Match != null ? obj.Match.Count : 0));
				hashCode = ((hashCode*397) ^ (obj.Exclude != null ? obj.Exclude.Count : 0));
				hashCode = ((hashCode*397) ^ (obj.Require != null ? obj.Require.Count : 0));
				hashCode = ((hashCode*397) ^ (obj.Resource != null ? obj.Resource.Count : 0));
				hashCode = ((hashCode*397) ^ (obj.Connect != null ? obj.Connect.Count : 0));
				hashCode = ((hashCode*397) ^ (obj.RunAt != null ? obj.RunAt.GetHashCode() : 0));
				hashCode = ((hashCode*397) ^ (obj.Grant != null ? obj.Grant.Count : 0));
				hashCode = ((hashCode*397) ^ obj.NoFrames.GetHashCode());
				hashCode = ((hashCode*397) ^ obj.IsStyle.GetHashCode());
				hashCode = ((hashCode*397) ^ obj.UnsafeCspRequired.GetHashCode());
				hashCode = ((hashCode*397) ^ (obj.MetaJson != null ? obj.MetaJson.GetHashCode() : 0));
				return hashCode;
			}
		}
	}
}
