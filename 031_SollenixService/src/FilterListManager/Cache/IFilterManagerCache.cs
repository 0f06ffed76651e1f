namespace Sollenix.Service.FilterListManager.Cache
{
    /// <summary>
    /// Filter manager cache service interface
    /// </summary>
    public interface IFilterManagerCache<TKey, TValue>
    {
        /// <summary>
        /// Try to get a value from a cache by a unique key
        /// </summary>
        /// <param name="key">key to get value</param>
        /// <param name="value">requsted value</param>
        /// <returns>true - object is found, false otherwise</returns>
        bool TryGetValue(TKey key, out TValue value);

        /// <summary>
        /// Add or update value in a cache
        /// </summary>
        /// <param name="key">key of a value to add or update</param>
        /// <param name="value">value to add or update</param>
        void AddOrUpdate(TKey key, TValue value);

        /// <summary>
        /// Deletes value from a cache
        /// </summary>
        /// <param name="key">key of a value to delete</param>
        /// <returns>true - operation completed successfully, false - otherwise</returns>
        bool Delete(TKey key);

        /// <summary>
        /// Deletes all values from a cache
        /// </summary>
        void DeleteAll();
    }
}
