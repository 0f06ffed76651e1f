/*
 * Compares key/value pairs by key alone, so pairs with equal keys and different values count as
 * equal and hash alike.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace SolleNix.Utils.Collections
{
    public class DefaultDictionaryEqualityComparerImplementation<TKey, TValue> : IEqualityComparer<KeyValuePair<TKey, TValue>>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(KeyValuePair<TKey, TValue> first, KeyValuePair<TKey, TValue> second)
        {
            // A null key throws NullReferenceException here, since Equals is called on it.
            return first.Key.Equals(second.Key);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetHashCode(KeyValuePair<TKey, TValue> item)
        {
            return item.Key.GetHashCode();
        }
    }
}
