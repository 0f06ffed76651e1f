/*
 * Adds a read-through lookup on top of ExpiringCache. A cached value is returned while it is
 * present; otherwise the stored factory computes the value, and the result is added to the cache.
 */
using System;
using SolleNix.Utils.Collections.ExpiringCache;

namespace Sollenix.Service.Statistic.Implementations
{
    public abstract class BaseCacheService<TKey, TValue> : ExpiringCache<TKey, TValue>
        where TKey : IComparable<TKey>
    {
        /// <summary>
        /// Kept so that GetValue can compute misses itself.
        /// </summary>
        private readonly Func<TKey, TValue> valueFactory;

        protected BaseCacheService(TimeSpan cacheTtl, Func<TKey, TValue> valueFactory) : base(cacheTtl, valueFactory)
        {
            this.valueFactory = valueFactory;
        }

        protected TValue GetValue(TKey key)
        {
            if (TryGetValue(key, out var value))
            {
                return value;
            }

            var newValue = this.valueFactory(key);
            Add(key, newValue);
            
            return newValue;
        }
    }
}
