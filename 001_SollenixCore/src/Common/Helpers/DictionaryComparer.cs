/*
 * Gives string key/value pairs value equality, so two pairs match only when both key and value are
 * equal.
 */
using System;
using System.Collections.Generic;

namespace Sollenix.Core.Common.Helpers
{
    /// <summary>
    /// Represent a comparer for dictionary
    /// </summary>
    internal class DictionaryComparer : IEqualityComparer<KeyValuePair<string, string>>
    {
        public bool Equals(KeyValuePair<string, string> x, KeyValuePair<string, string> y)
        {
            // Equality is ordinal and case-sensitive; a null key or value in x throws.
            return x.Key.Equals(y.Key) && x.Value.Equals(y.Value);
        }

        public int GetHashCode(KeyValuePair<string, string> obj)
        {
            // Concatenation makes ("ab","c") and ("a","bc") hash alike, which only causes
            // collisions because Equals still compares key and value separately.
            string objAsString = $"{obj.Key}{obj.Value}";
            return objAsString.GetHashCode();
        }
    }
}
