/*
 * Keeps at most Size of the newest items in a queue guarded by one lock. Enqueue adds an item and
 * then trims from the front, and DequeueAll hands back every item, oldest first, while swapping in
 * an empty queue.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace SolleNix.Utils.Collections
{
    ///<summary>
    /// Fixed-size Queue implementation (FIFO).
    ///</summary>
    public class FixedSizedQueue<T>
    {
        private readonly object _locker = new object();
        private Queue<T> _queue = new Queue<T>();

        public int Size { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FixedSizedQueue(int size)
        {
            Size = size;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Enqueue(T obj)
        {
            lock (_locker)
            {
                _queue.Enqueue(obj);
                // Example: with Size 3 holding a, b, c, enqueueing d drops a. With Size 0, every
                // item is dropped at once.
                while (_queue.Count > Size)
                {
                    _queue.Dequeue();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<T> DequeueAll()
        {
            List<T> result;
            lock (_locker)
            {
                result = _queue.ToList();
                _queue = new Queue<T>();
            }
            return result;
        }
    }
}
