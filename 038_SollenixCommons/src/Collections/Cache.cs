using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Sollenix.Commons.Collections
{
    /// <summary>
    /// Simple cache container
    /// </summary>
    /// <typeparam name="TKey"></typeparam>
    /// <typeparam name="TValue"></typeparam>
    public class Cache<TKey, TValue>
        where TKey : IComparable<TKey>
    {
        private const int DEFAULT_MAX_ITEMS = 300;
        /// <summary>
        /// Created lazily together with m_ItemsStore on the first Add, so both stay null until then
        /// and every member checks for null first.
        /// </summary>
        private Queue<TKey> m_ArrivalOrder;
        private Dictionary<TKey, TValue> m_ItemsStore;
        private int m_MaxItems = DEFAULT_MAX_ITEMS;

        /// <summary>
        /// Constructor
        /// </summary>
        public Cache()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="maxItems">max items in the cache</param>
        public Cache(int maxItems)
        {
            // No range check here: with maxItems of zero or less, every Add after the first evicts
            // the front key before storing, so the cache keeps at most one item.
            m_MaxItems = maxItems;
        }

        /// <summary>
        /// Collection of all keys in the storage
        /// </summary>
        /// <returns></returns>
        public IEnumerable<TKey> Keys
        {
            get
            {
                if (m_ItemsStore == null)
                    return null;
                return m_ItemsStore.Keys;
            }
        }

        /// <summary>
        /// Get or set max items that cache could contain
        /// </summary>
        /// <returns></returns>
        public int MaxItems
        {
            get { return m_MaxItems; }
            // Lowering this does not evict at once; each later Add removes only one entry, so the
            // count shrinks by at most one per Add.
            set { m_MaxItems = value; }
        }

        /// <summary>
        /// Returns item by key
        /// </summary>
        /// <param name="k">Key that will be searched in the cache</param>
        /// <returns></returns>
        public TValue this[TKey k]
        {
            // The indexer goes straight to the dictionary, so a missing key throws
            // KeyNotFoundException, and before the first Add it throws NullReferenceException.
            [MethodImpl(MethodImplOptions.Synchronized)]
            get { return GetValue(k); }
        }

        /// <summary>
        /// Implicit conversion to the Dictionary
        /// </summary>
        /// <param name="dict"></param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static implicit operator Dictionary<TKey, TValue>(Cache<TKey, TValue> dict)
        {
            // Returns the live inner dictionary, not a copy, so changes made through it skip the
            // arrival queue; before the first Add the result is null.
            return dict.m_ItemsStore;
        }

        /// <summary>
        /// Add item to the cache
        /// </summary>
        /// <param name="k">Key</param>
        /// <param name="v">Value</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Add(TKey k, TValue v)
        {
            // An existing key is removed first, so re-adding it puts it at the back of the queue
            // and the capacity check below does not count it twice.
            if (ContainsKey(k))
                Remove(k);

            // Only one entry is evicted, which keeps the count at m_MaxItems as long as items are
            // only added through this method. For example, with a limit of 3 and keys A, B, C,
            // adding D evicts A.
            if (m_ItemsStore != null && m_ItemsStore.Count >= m_MaxItems)
                PurgeSpace();

            StoreItem(k, v);
        }

        /// <summary>
        /// Clear cache
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Clear()
        {
            if (m_ArrivalOrder != null)
                m_ArrivalOrder.Clear();

            if (m_ItemsStore != null)
                m_ItemsStore.Clear();
        }

        /// <summary>
        /// Checks if key exists int he cache
        /// </summary>
        /// <param name="k">Key</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool ContainsKey(TKey k)
        {
            return m_ItemsStore != null && m_ItemsStore.ContainsKey(k);
        }

        /// <summary>
        /// Removes key from teh cache
        /// </summary>
        /// <param name="k">Key</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Remove(TKey k)
        {
            if (!ContainsKey(k))
                return;

            RemoveKeyFromQueue(k);
            m_ItemsStore.Remove(k);
        }

        /// <summary>
        /// Safely returns cache item
        /// </summary>
        /// <param name="k">Key</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TValue TryGetValue(TKey k)
        {
            if (m_ItemsStore == null || !m_ItemsStore.ContainsKey(k))
                return default(TValue);

            // Moving the key to the back on each read is what makes eviction least-recently-used
            // rather than first-in-first-out.
            Touch(k);

            return m_ItemsStore[k];
        }

        private TValue GetValue(TKey k)
        {
            Touch(k);

            return m_ItemsStore[k];
        }

        private void PurgeSpace()
        {
            if (m_ItemsStore == null || m_ArrivalOrder == null || m_ItemsStore.Count == 0)
                return;

            // The queue front is the least recently used key; this relies on the queue and the
            // dictionary holding the same keys.
            TKey oldest_key = m_ArrivalOrder.Dequeue();
            m_ItemsStore.Remove(oldest_key);
        }

        private void RemoveKeyFromQueue(TKey k)
        {
            // Removing from the middle costs one full pass, so each read of a key that is not at
            // the front takes time that grows with the cache size.
            if (!m_ArrivalOrder.Contains(k))
                return;
            //check if it's at the top
            if (m_ArrivalOrder.Peek().CompareTo(k) == 0)
            {
                m_ArrivalOrder.Dequeue();
            }
            else
            {
                Queue<TKey> k2 = new Queue<TKey>();

                //move all items to new queue excluding the one that will be deleted
                TKey temp;
                while (m_ArrivalOrder.Count > 0)
                {
                    temp = m_ArrivalOrder.Dequeue();
                    // Keys are matched with CompareTo, not the dictionary's equality, so both must
                    // agree for removals to stay in sync.
                    if (temp.CompareTo(k) != 0)
                        k2.Enqueue(temp);
                }

                //change previous queue with the new one that has removed key
                m_ArrivalOrder = k2;
            }
        }

        private void StoreItem(TKey k, TValue v)
        {
            //if init
            if (m_ItemsStore == null)
            {
                m_ItemsStore = new Dictionary<TKey, TValue>();
                m_ArrivalOrder = new Queue<TKey>();
            }

            m_ArrivalOrder.Enqueue(k);
            // Dictionary.Add throws on a duplicate key; Add prevents this by removing the key
            // before it gets here.
            m_ItemsStore.Add(k, v);
        }

        private void Touch(TKey k)
        {
            RemoveKeyFromQueue(k);
            m_ArrivalOrder.Enqueue(k);
        }
    }
}
