/*
 * Wraps a readable stream so the start of its data can be looked at before it is consumed. Peek
 * pulls bytes from the inner stream into a private buffer, m_Peeked, without moving the read mark
 * m_PeekedStart. Read hands out the buffered tail first and goes to the inner stream only once
 * that tail is used up. Peek and Read may be called in any order, and disposing this wrapper
 * disposes the inner stream.
 */
using System;
using System.IO;

namespace Sollenix.Commons.IO
{
    /// <summary>
    /// Read-only stream that lets the filters sniff the start of a body: <see cref="Peek"/> returns the next
    /// bytes without consuming them, and the following reads return the same bytes again.
    /// </summary>
    public class PeekingStream : Stream
    {
        private readonly Stream m_Stream;
        /// <summary>
        /// Bytes already taken from the inner stream. Those before m_PeekedStart have been returned
        /// by Read; the rest are still owed to the caller.
        /// </summary>
        private byte[] m_Peeked = new byte[0];
        private int m_PeekedStart;

        public PeekingStream(Stream stream)
        {
            m_Stream = stream ?? throw new ArgumentNullException(nameof(stream));
        }

        private int PeekedCount => m_Peeked.Length - m_PeekedStart;

        /// <summary>
        /// Copies up to <paramref name="count"/> of the next bytes, fewer only when the stream ends; returns how many.
        /// </summary>
        public int Peek(byte[] buffer, int offset, int count)
        {
            // A new array is built only when the buffered tail is too short. The tail moves to the
            // front of it and the gap is filled from the inner stream: for example, 2 buffered
            // bytes and a count of 8 read up to 6 more.
            if (PeekedCount < count)
            {
                var more = new byte[count];
                Array.Copy(m_Peeked, m_PeekedStart, more, 0, PeekedCount);
                int filled = PeekedCount + IoUtils.Read(m_Stream, more, PeekedCount, count - PeekedCount);
                // Trimming to filled keeps PeekedCount exact when the inner stream ended early.
                m_Peeked = IoUtils.ResizeByteArray(more, filled);
                m_PeekedStart = 0;
            }

            int copied = Math.Min(count, PeekedCount);
            Array.Copy(m_Peeked, m_PeekedStart, buffer, offset, copied);
            return copied;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (PeekedCount > 0)
            {
                // Only buffered bytes are served in this call, even when count is larger: after a
                // Peek of 4, a Read of 10 returns 4, and the next Read goes to the inner stream.
                int copied = Math.Min(count, PeekedCount);
                Array.Copy(m_Peeked, m_PeekedStart, buffer, offset, copied);
                m_PeekedStart += copied;
                return copied;
            }

            return m_Stream.Read(buffer, offset, count);
        }

        public override bool CanRead => true;

        public override bool CanSeek => false;

        public override bool CanWrite => false;

        public override long Length => throw new NotSupportedException();

        public override long Position
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_Stream.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
