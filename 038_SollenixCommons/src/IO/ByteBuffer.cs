using System;
using System.IO;
using System.Text;

namespace Sollenix.Commons.IO
{
    /// <summary>
    /// Growable byte array the HTML parsers collect a page in: bytes are appended, read by index and
    /// written or decoded by range.
    /// </summary>
    public class ByteBuffer
    {
        private byte[] m_Buffer = new byte[4096];

        public int Count { get; private set; }

        public byte this[int index]
        {
            get
            {
                if (index < 0 || index >= Count)
                {
                    throw new ArgumentOutOfRangeException(nameof(index));
                }

                return m_Buffer[index];
            }
        }

        public void Add(byte value)
        {
            EnsureCapacity(Count + 1);
            m_Buffer[Count++] = value;
        }

        public void AddRange(byte[] bytes)
        {
            AddRange(bytes, 0, bytes.Length);
        }

        public void AddRange(byte[] bytes, int offset, int count)
        {
            EnsureCapacity(Count + count);
            Buffer.BlockCopy(bytes, offset, m_Buffer, Count, count);
            Count += count;
        }

        public string GetString(Encoding encoding, int index, int count)
        {
            CheckRange(index, count);
            return encoding.GetString(m_Buffer, index, count);
        }

        public void WriteTo(Stream stream, int offset, int count)
        {
            CheckRange(offset, count);
            stream.Write(m_Buffer, offset, count);
        }

        private void CheckRange(int index, int count)
        {
            if (index < 0 || count < 0 || index + count > Count)
            {
                throw new ArgumentOutOfRangeException(nameof(count));
            }
        }

        private void EnsureCapacity(int capacity)
        {
            if (capacity > m_Buffer.Length)
            {
                Array.Resize(ref m_Buffer, Math.Max(capacity, m_Buffer.Length * 2));
            }
        }
    }
}
