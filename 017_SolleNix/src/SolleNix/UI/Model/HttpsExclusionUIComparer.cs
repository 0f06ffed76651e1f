/*
 * Compares HttpsExclusionUI items by Domain and IsDeleted together, so same-domain entries count
 * as equal only when their deletion flags match.
 */
#region

using System.Collections.Generic;

#endregion

namespace Sollenix.UI.Model {
    public class HttpsExclusionUIComparer : IEqualityComparer<HttpsExclusionUI> {
        public bool Equals(HttpsExclusionUI x, HttpsExclusionUI y) {
            return x.Domain == y.Domain && x.IsDeleted == y.IsDeleted;
        }

        public int GetHashCode(HttpsExclusionUI obj) {
            return (obj.Domain != null ? obj.Domain.GetHashCode() : 0) ^ obj.IsDeleted.GetHashCode();
        }
    }
}
