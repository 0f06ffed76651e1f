namespace SolleNix.Utils.Base.Collections
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Collection helpers the service and its settings models call.
    /// </summary>
    public static class CollectionUtils
    {
        public static bool IsNullOrEmpty<T>(IEnumerable<T> collection)
        {
            return collection == null || !collection.Any();
        }

        /// <summary>
        /// True when both are null, or both hold equal items in the same order.
        /// </summary>
        public static bool CollectionsEquals<T>(this IEnumerable<T> first, IEnumerable<T> second, IEqualityComparer<T> comparer = null)
        {
            if (first == null || second == null)
            {
                return first == null && second == null;
            }

            return first.SequenceEqual(second, comparer ?? EqualityComparer<T>.Default);
        }

        public static string Join<T>(IEnumerable<T> items, string separator)
        {
            return items == null ? null : string.Join(separator, items);
        }

        /// <summary>
        /// The items of both, in order, repeats kept.
        /// </summary>
        public static List<T> JoinCollections<T>(IEnumerable<T> first, IEnumerable<T> second)
        {
            return (first ?? Enumerable.Empty<T>()).Concat(second ?? Enumerable.Empty<T>()).ToList();
        }

        /// <summary>
        /// The distinct items of both, first ones first; null when both are null.
        /// </summary>
        public static List<T> UnionCollections<T>(IEnumerable<T> first, IEnumerable<T> second)
        {
            if (first == null && second == null)
            {
                return null;
            }

            return (first ?? Enumerable.Empty<T>()).Union(second ?? Enumerable.Empty<T>()).ToList();
        }
    }
}
