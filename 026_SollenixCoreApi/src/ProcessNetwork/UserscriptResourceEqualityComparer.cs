/*
 * Compares userscript resource entries by name, URL, type and content, and hashes those four
 * strings.
 */
using SolleNix.Utils.ClassComparison;
using SolleNix.Utils.HashUtils;
using Sollenix.Core.Api.Userscripts;

namespace Sollenix.CoreApi.ProcessNetwork
{
	[SupportedVersionHash(516971567)]
	class UserscriptResourceEqualityComparer : AdapterEqualityComparerBase<UserscriptResource>
	{
		protected override bool EqualsInner(UserscriptResource first, UserscriptResource second)
		{
			// Static string.Equals treats two nulls as equal and compares ordinally. The content
			// is checked last, after the shorter fields.
			return string.Equals(first.Name, second.Name)
					&& string.Equals(first.Url, second.Url)
					&& string.Equals(first.Type, second.Type)
					&& string.Equals(first.Content, second.Content);
		}

		public override int GetHashCode(UserscriptResource obj)
		{
			unchecked
			{
				// Each string is folded in with multiply-by-397 and XOR in the same order as the
				// comparison, and a null string adds 0.
				var hashCode = (obj.Name != null ? obj.Name.GetHashCode() : 0);
				hashCode = (hashCode*397) ^ (obj.Url != null ? obj.Url.GetHashCode() : 0);
				hashCode = (hashCode*397) ^ (obj.Type != null ? obj.Type.GetHashCode() : 0);
				return (hashCode*397) ^ (obj.Content != null ? obj.Content.GetHashCode() : 0);
			}
		}
	}
}
