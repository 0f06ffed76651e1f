namespace SolleNix.Utils.Collections
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Collection checks as the network filter's callers write them (extension form).
    /// </summary>
    public static class CollectionUtils
    {
        /// <summary>
        /// Whether the strings hold the element; compared case-insensitively unless caseSensitive.
        /// A null collection holds nothing.
        /// </summary>
        public static bool ContainsString(this IEnumerable<string> collection, string element, bool caseSensitive)
        {
            if (collection == null)
                return false;

            var comparison = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            return collection.Any(item => string.Equals(item, element, comparison));
        }

        /// <summary>
        /// SolleNix.Utils.Common.StringUtils.ContainsIgnoreCase in extension form.
        /// </summary>
        public static bool ContainsIgnoreCase(this string source, string toCheck) => SolleNix.Utils.Common.StringUtils.ContainsIgnoreCase(source, toCheck);
    }
}
