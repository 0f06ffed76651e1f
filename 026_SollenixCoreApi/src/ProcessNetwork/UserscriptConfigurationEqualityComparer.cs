/*
 * Compares userscript configurations by their metadata and source text, and hashes them. The
 * metadata goes to a comparer passed into the constructor.
 */
using System.Collections.Generic;
using SolleNix.Utils.ClassComparison;
using SolleNix.Utils.HashUtils;
using Sollenix.Core.Api.ProxyServer.Configs;
using Sollenix.Core.Api.Userscripts;

namespace Sollenix.CoreApi.ProcessNetwork
{
	[SupportedVersionHash(159226387)]
	class UserscriptConfigurationEqualityComparer : AdapterEqualityComparerBase<UserscriptConfiguration>
	{
		readonly IEqualityComparer<UserscriptMeta> userscriptMetaEqualityComparer;

		public UserscriptConfigurationEqualityComparer(IEqualityComparer<UserscriptMeta> userscriptMetaEqualityComparer)
		{
			this.userscriptMetaEqualityComparer = userscriptMetaEqualityComparer;
		}

		protected override bool EqualsInner(UserscriptConfiguration first, UserscriptConfiguration second)
		{
			// The metadata comparer runs first. The source string, which can be long, is compared
			// only when the metadata matches.
			return this.userscriptMetaEqualityComparer.Equals(first.Meta, second.Meta)
					&& string.Equals(first.Source, second.Source);
		}

		public override int GetHashCode(UserscriptConfiguration obj)
		{
			unchecked
			{
				// A null Meta adds 0 without calling the injected comparer. The source's string
				// hash is then folded in with multiply-by-397 and XOR.
				var hashCode = (obj.Meta != null ? this.userscriptMetaEqualityComparer.GetHashCode(obj.Meta) : 0);
				return (hashCode*397) ^ (obj.Source != null ? obj.Source.GetHashCode() : 0);
			}
		}
	}
}
