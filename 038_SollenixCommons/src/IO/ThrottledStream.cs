/*
 * Wraps a readable stream and slows its reads so that the bytes read since the last rate change
 * don't get ahead of MaximumBytesPerSecond. Read calls Throttle before each inner read, then adds
 * the bytes it got to m_BytesSinceStart. Throttle compares that count with the time on m_Clock and
 * sleeps off any lead. m_Clock is also the lock for the counter, shared by Read, Throttle and the
 * limit setter. Disposing the wrapper disposes the inner stream.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Sollenix.Commons.IO
{
    /// <summary>
    /// Read-only wrapper that keeps the average read rate at or below <see cref="MaximumBytesPerSecond"/>
    /// by sleeping between reads (the downloader's speed limit). Zero or less means no limit; the limit
    /// may be changed while a download runs.
    /// </summary>
    public class ThrottledStream : Stream
    {
        private readonly Stream m_Stream;
        private readonly Stopwatch m_Clock = Stopwatch.StartNew();
        private long m_BytesSinceStart;
        /// <summary>
        /// Read and written through Interlocked so the limit can be changed from another thread
        /// while a read is being throttled.
        /// </summary>
        private long m_MaximumBytesPerSecond;

        public ThrottledStream(Stream stream, long maximumBytesPerSecond)
        {
            m_Stream = stream ?? throw new ArgumentNullException(nameof(stream));
            m_MaximumBytesPerSecond = maximumBytesPerSecond;
        }

        public long MaximumBytesPerSecond
        {
            get => Interlocked.Read(ref m_MaximumBytesPerSecond);
            set
            {
                Interlocked.Exchange(ref m_MaximumBytesPerSecond, value);
                lock (m_Clock)
                {
                    // The new rate counts from now.
                    m_BytesSinceStart = 0;
                    m_Clock.Restart();
                }
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // The wait comes before the read, so it pays for earlier reads; one large read can
            // still briefly exceed the rate.
            Throttle();
            int read = m_Stream.Read(buffer, offset, count);
            lock (m_Clock)
            {
                m_BytesSinceStart += read;
            }

            return read;
        }

        private void Throttle()
        {
            long limit = MaximumBytesPerSecond;
            if (limit <= 0)
            {
                return;
            }

            long wait;
            lock (m_Clock)
            {
                // The milliseconds the counted bytes should have taken at the limit, minus the
                // time gone. For example, 5000 bytes at 1000 per second after 2000 ms give a 3000
                // ms wait. A negative value means reads are behind the limit and no wait is
                // needed.
                wait = m_BytesSinceStart * 1000 / limit - m_Clock.ElapsedMilliseconds;
            }

            if (wait > 0)
            {
                // Thread.Sleep takes an int, so the wait is clamped to int.MaxValue.
                Thread.Sleep((int)Math.Min(wait, int.MaxValue));
            }
        }

        public override bool CanRead => m_Stream.CanRead;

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
