/*
 * Stores items in a list of inner lists so that no single backing list has to hold them all. Add
 * appends to the last chunk and starts a new one whenever the count is a multiple of CHUNK_SIZE.
 * The indexer, IndexOf and the enumerator turn a flat index into a chunk number and an offset by
 * dividing by that size and taking the remainder. m_Count is tracked apart from the chunks, and it
 * is what Count, the indexer's bounds check and enumeration read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Sollenix.Commons.Collections
{
    /// <summary>
    /// Сlass is a replacement for the <see cref="List{T}"/> to prevent <see cref="OutOfMemoryException"/>.
    /// </summary>
    public class ChunkedList<T> : IList<T>
    {
        private const int LARGE_OBJECT_MIN_SIZE = 80000;

        /// <summary>
        /// Number of items per chunk, fixed once for each closed type T. It is the item count whose
        /// estimated size fits in LARGE_OBJECT_MIN_SIZE bytes: 80000 / 4 = 20000 for int, or 80000
        /// / 8 = 10000 for a reference type in a 64-bit process.
        /// </summary>
        private static readonly int CHUNK_SIZE;

        /// <summary>
        /// Container for the list items.
        /// </summary>
        private readonly List<List<T>> m_Chunks = new List<List<T>>();

        private int m_Count;

        static ChunkedList()
        {
            CHUNK_SIZE = 4096;
            CHUNK_SIZE = LARGE_OBJECT_MIN_SIZE/GetSize();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return new ChunkedListEnumerator(this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(T item)
        {
            List<T> chunk;
            // A count that is a multiple of CHUNK_SIZE, including zero for an empty list, means
            // the last chunk is full or there is none, so this item opens a new chunk. With 20000
            // per chunk, the item added at count 20000 becomes chunk 1, offset 0.
            if (m_Count%CHUNK_SIZE == 0)
            {
                chunk = new List<T>();
                m_Chunks.Add(chunk);
            }
            else
            {
                chunk = m_Chunks[m_Chunks.Count - 1];
            }

            chunk.Add(item);
            m_Count++;
        }

        public void Clear()
        {
            m_Count = 0;
            m_Chunks.Clear();
        }

        public bool Contains(T item)
        {
            return m_Chunks.Any(chunk => chunk.Contains(item));
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            foreach (List<T> chunk in m_Chunks)
            {
                chunk.CopyTo(array, arrayIndex);
                arrayIndex += chunk.Count;
            }
        }

        public bool Remove(T item)
        {
            // Any stops at the first chunk whose Remove succeeds, so only the first matching item
            // in flat order is removed and the count drops by one.
            bool remove = m_Chunks.Any(chunk => chunk.Remove(item));

            if (remove)
            {
                m_Count--;
            }

            return remove;
        }

        public int Count
        {
            get { return m_Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public int IndexOf(T item)
        {
            for (int i = 0; i < m_Chunks.Count; i++)
            {
                int index = m_Chunks[i].IndexOf(item);
                if (index >= 0)
                {
                    // The offset is mapped back to a flat index by assuming each earlier chunk
                    // holds CHUNK_SIZE items. With 20000 per chunk, offset 5 in chunk 2 gives
                    // 40005.
                    return i*CHUNK_SIZE + index;
                }
            }

            return -1;
        }

        public void Insert(int index, T item)
        {
            throw new NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        public T this[int index]
        {
            get
            {
                List<T> chunk = GetChunkByElementIndex(index);
                int chunkIndex = index % CHUNK_SIZE;
                return chunk[chunkIndex];
            }
            set
            {
                List<T> chunk = GetChunkByElementIndex(index);
                int chunkIndex = index % CHUNK_SIZE;
                chunk[chunkIndex] = value;
            }
        }

        /// <summary>
        /// Find the chunk for the index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private List<T> GetChunkByElementIndex(int index)
        {
            // Only the upper bound is checked against m_Count. The chunk number is the quotient of
            // the index by CHUNK_SIZE, and callers take the remainder as the offset inside that
            // chunk.
            if (index >= Count)
            {
                throw new ArgumentOutOfRangeException(string.Format("Length is {0}. Index was {1}", Count, index));
            }

            int chunkIndex = index / CHUNK_SIZE;
            return m_Chunks[chunkIndex];
        }

        /// <summary>
        /// List item size in the bytes
        /// </summary>
        /// <returns></returns>
        private static int GetSize()
        {
            Type tType = typeof(T);
            int size;
            if (tType.IsValueType)
            {
                // Value types are measured by their marshalled size: generic ones through a
                // default instance, others through the type. Reference types count one pointer per
                // slot, since the list holds only references.
                size =
                    tType.IsGenericType ?
                        Marshal.SizeOf(default(T)) :
                        Marshal.SizeOf(tType);
            }
            else
            {
                size = IntPtr.Size;
            }

            return size;
        }

        private class ChunkedListEnumerator : IEnumerator<T>
        {
            private readonly ChunkedList<T> m_ChunkedList;
            private int m_Position;
            
            public ChunkedListEnumerator(ChunkedList<T> chunkedList)
            {
                m_ChunkedList = chunkedList;
                m_Position = -1;
            }

            /// <summary>
            /// The list's Count is read on every step, so items added during enumeration are
            /// visited, and there is no check for other changes.
            /// </summary>
            public bool MoveNext()
            {
                if (m_Position >= m_ChunkedList.Count - 1)
                {
                    return false;
                }

                m_Position++;
                return true;
            }

            public void Reset()
            {
                m_Position = -1;
            }

            public T Current
            {
                // Each item is fetched through the indexer, so its bounds check applies if the
                // list has shrunk since MoveNext.
                get { return m_ChunkedList[m_Position]; }
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            public void Dispose()
            {
            }
        }
    }
}
