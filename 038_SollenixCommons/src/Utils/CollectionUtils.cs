using System.Collections.Generic;

namespace Sollenix.Commons.Utils
{
    /// <summary>
    /// Collection helpers of the filter's rule tables: dictionaries of lists keyed by a lookup value.
    /// </summary>
    public static class CollectionUtils
    {
        public static bool IsNullOrEmpty<T>(this ICollection<T> collection)
        {
            return collection == null || collection.Count == 0;
        }

        /// <summary>
        /// Adds the value to the list under the key, creating the list when the key is new.
        /// </summary>
        public static void AddItemToDictionaryList<TKey, TValue>(IDictionary<TKey, List<TValue>> dictionary, TKey key, TValue value)
        {
            List<TValue> list;
            if (!dictionary.TryGetValue(key, out list))
            {
                list = new List<TValue>();
                dictionary[key] = list;
            }

            list.Add(value);
        }

        /// <summary>
        /// Removes the value from the list under the key; a list left empty goes with its key.
        /// </summary>
        public static void RemoveValueFromDictionaryList<TKey, TValue>(IDictionary<TKey, List<TValue>> dictionary, TKey key, TValue value)
        {
            List<TValue> list;
            if (dictionary.TryGetValue(key, out list) && list.Remove(value) && list.Count == 0)
            {
                dictionary.Remove(key);
            }
        }

        /// <summary>
        /// The list under the key, or null.
        /// </summary>
        public static List<TValue> GetValueFromDictionaryList<TKey, TValue>(IDictionary<TKey, List<TValue>> dictionary, TKey key)
        {
            List<TValue> list;
            return key != null && dictionary.TryGetValue(key, out list) ? list : null;
        }

        /// <summary>
        /// The value under the key, or the type's default when the dictionary or key is missing.
        /// </summary>
        public static TValue SafeGetValue<TKey, TValue>(IDictionary<TKey, TValue> dictionary, TKey key)
        {
            TValue value;
            return dictionary != null && key != null && dictionary.TryGetValue(key, out value) ? value : default(TValue);
        }

        public static string Join<T>(List<T> list, string delimiter)
        {
            return Lang.CollectionUtils.Join(list, delimiter);
        }
    }
}
