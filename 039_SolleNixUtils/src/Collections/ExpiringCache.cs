using System;
using System.Collections.Generic;

namespace SolleNix.Utils.Collections.ExpiringCache
{
    /// <summary>
    /// A cache whose entries live for a fixed time after they are added: an expired entry is
    /// dropped when it is read, so the caller makes the value again (with its value factory) and
    /// adds it.
    /// </summary>
    public class ExpiringCache<TKey, TValue>
        where TKey : IComparable<TKey>
    {
        private readonly Dictionary<TKey, KeyValuePair<DateTime, TValue>> entries = new Dictionary<TKey, KeyValuePair<DateTime, TValue>>();
        private readonly TimeSpan ttl;

        public ExpiringCache(TimeSpan ttl, Func<TKey, TValue> valueFactory)
        {
            this.ttl = ttl;
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            lock (entries)
            {
                if (entries.TryGetValue(key, out var entry))
                {
                    if (DateTime.UtcNow < entry.Key)
                    {
                        value = entry.Value;
                        return true;
                    }

                    entries.Remove(key);
                }
            }

            value = default(TValue);
            return false;
        }

        public void Add(TKey key, TValue value)
        {
            lock (entries)
            {
                entries[key] = new KeyValuePair<DateTime, TValue>(DateTime.UtcNow + ttl, value);
            }
        }
    }
}
