using System.Collections.Concurrent;

namespace Sollenix.Service.FilterListManager.Cache
{
    /// <summary>
    /// The structure to cache values
    /// </summary>
    public class FilterManagerCache<TKey, TValue> : IFilterManagerCache<TKey, TValue>
    {
        /// <summary>
        /// Thread-safe for concurrent access; no eviction, so entries stay until deleted.
        /// </summary>
        private readonly ConcurrentDictionary<TKey, TValue> _internalCache = new ConcurrentDictionary<TKey, TValue>();

        /// <summary>
        /// Returns value from cache by key
        /// </summary>
        public bool TryGetValue(TKey key, out TValue value)
        {
            return _internalCache.TryGetValue(key, out value);
        }

        /// <summary>
        /// Inserts or updates an element in the cache
        /// </summary>
        public void AddOrUpdate(TKey key, TValue value)
        {
            // The indexer overwrites an existing value, with no merge or comparison.
            _internalCache[key] = value;
        }

        /// <summary>
        /// Deletes value from cache
        /// </summary>
        public bool Delete(TKey key)
        {
            TValue value;
            // Returns false when the key is absent; the removed value is discarded.
            return _internalCache.TryRemove(key, out value);
        }

        /// <summary>
        /// Removes all values from cache
        /// </summary>
        public void DeleteAll()
        {
            _internalCache.Clear();
        }
    }
}
