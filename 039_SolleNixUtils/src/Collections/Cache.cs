/*
 * Keeps a key/value store capped at MaxItems and evicts in first-in-first-out order. The
 * dictionary holds the values, and a parallel queue records keys in the order Add stored them.
 * When the cache is full, Add drops the key at the head of the queue before storing the new one.
 * Remove rebuilds the queue from the keys that remain. Most members are marked Synchronized, so
 * they lock on the instance, and because that lock is reentrant AddToCacheIfNeeded can call Add
 * while holding it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace SolleNix.Utils.Collections
{
    public class Cache<TKey, TValue>
        where TKey : IComparable<TKey>
    {
        /// <summary>
        /// Eviction order; Add enqueues here and dequeues the head when the cache is full.
        /// </summary>
        private Queue<TKey> keysQueue = new Queue<TKey>();
        private Dictionary<TKey, TValue> valuesDictionary = new Dictionary<TKey, TValue>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Cache()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Cache(int maxItems)
        {
            MaxItems = maxItems;
        }

        public IEnumerable<TKey> Keys => valuesDictionary.Keys;
        /// <summary>
        /// Zero or negative, the default, means no limit, because Add only evicts when this is
        /// above zero.
        /// </summary>
        public int MaxItems { [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]set; }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
        public static implicit operator Dictionary<TKey, TValue>(Cache<TKey, TValue> dict)
        {
            // Returns the inner dictionary itself, so writes through it bypass the queue and the
            // instance lock.
            return dict.valuesDictionary;
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
        public void Add(TKey k, TValue v)
        {
            // Check to see if the item being added causes memory constraints
            if (MaxItems > 0 && valuesDictionary.Count >= MaxItems)
            {
                // Handle request if empty
                if (keysQueue.Count < 1) return;
                // Example: with MaxItems 3 and a, b, c stored, adding d dequeues a and removes it,
                // so Count stays 3.
                TKey oldest = keysQueue.Dequeue();
                valuesDictionary.Remove(oldest);
            }
            valuesDictionary[k] = v;
            keysQueue.Enqueue(k);
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
        public bool AddToCacheIfNeeded(TKey key, TValue v)
        {
            // An existing key leaves the stored value unchanged and returns false.
            if (valuesDictionary.ContainsKey(key)) return false;
            Add(key, v);
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
        public void Clear()
        {
            valuesDictionary.Clear();
            keysQueue.Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
        public bool ContainsKey(TKey k)
        {
            return valuesDictionary.ContainsKey(k);
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
        public void Remove(TKey k)
        {
            if (valuesDictionary.ContainsKey(k) == false) return;
            valuesDictionary.Remove(k);
            // Rebuilt so the removed key can no longer reach the head and be dequeued; after this,
            // eviction follows the dictionary's enumeration order.
            keysQueue = new Queue<TKey>(valuesDictionary.Keys);
        }

        public TValue this[TKey k]
        {
            // A missing key throws KeyNotFoundException through GetValue, whereas TryGetValue
            // returns default.
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
            get => GetValue(k);
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
        public TValue TryGetValue(TKey k)
        {
            if (valuesDictionary.TryGetValue(k, out TValue val))
                return val;

            return default(TValue);
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
        public bool TryGetValue(TKey k, out TValue value)
        {
            return valuesDictionary.TryGetValue(k, out value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private TValue GetValue(TKey k)
        {
            return valuesDictionary[k];
        }
    }
}
