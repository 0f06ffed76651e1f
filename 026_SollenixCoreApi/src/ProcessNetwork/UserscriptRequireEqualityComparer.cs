/*
 * Compares userscript require entries by URL and content, and hashes them.
 */
using SolleNix.Utils.ClassComparison;
using SolleNix.Utils.HashUtils;
using Sollenix.Core.Api.Userscripts;

namespace Sollenix.CoreApi.ProcessNetwork
{
	[SupportedVersionHash(-1127240220)]
	class UserscriptRequireEqualityComparer : AdapterEqualityComparerBase<UserscriptRequire>
	{
		protected override bool EqualsInner(UserscriptRequire first, UserscriptRequire second)
		{
			return string.Equals(first.Url, second.Url)
					&& string.Equals(first.Content, second.Content);
		}

		public override int GetHashCode(UserscriptRequire obj)
		{
			unchecked
			{
				// Each null string adds 0, so an entry with both Url and Content null hashes to 0.
				var hashCode = (obj.Url != null ? obj.Url.GetHashCode() : 0);
				return (hashCode*397) ^ (obj.Content != null ? obj.Content.GetHashCode() : 0);
			}
		}
	}
}
