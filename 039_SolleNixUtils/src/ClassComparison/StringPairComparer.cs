using System.Collections.Generic;

namespace SolleNix.Utils.ClassComparison
{
    /// <summary>
    /// Compares string pairs (such as a userscript's translations) by key and value, ordinally.
    /// </summary>
    public class StringPairComparer : IEqualityComparer<KeyValuePair<string, string>>
    {
        public bool Equals(KeyValuePair<string, string> first, KeyValuePair<string, string> second)
        {
            return string.Equals(first.Key, second.Key) && string.Equals(first.Value, second.Value);
        }

        public int GetHashCode(KeyValuePair<string, string> obj)
        {
            return ((obj.Key != null ? obj.Key.GetHashCode() : 0) * 397) ^ (obj.Value != null ? obj.Value.GetHashCode() : 0);
        }
    }
}
