using System;
using System.IO;
using System.Threading;

namespace Sollenix.Commons.IO
{
    /// <summary>
    /// Represents a <see cref="Stream"/> that blocks on reads until enough data is available.
    /// </summary>
    public class ReadBlockingStream : Stream
    {
        private bool m_IsClosed;
        private readonly ManualResetEvent m_ReadIsBlocked = new ManualResetEvent(false);
        private byte[] m_Buffer = new byte[0];
        protected readonly object SyncRoot = new object();

        /// <summary>
        /// The number of bytes that have been written.
        /// </summary>
        public long BytesWritten { get; private set; }

        /// <summary>
        /// The number of bytes that have been read so far.
        /// </summary>
        public long BytesRead { get; private set; }

        /// <summary>
        /// Whether the <see cref="ReadBlockingStream"/> has been closed.
        /// </summary>
        public bool IsClosed
        {
            get
            {
                lock (SyncRoot) return m_IsClosed;
            }
        }

        /// <summary>
        /// Whether attempting to read the <see cref="ReadBlockingStream"/> would currently result in blocking (or <see cref="IsClosed"/> is <code>true</code>).
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                lock (SyncRoot) return Available == 0;
            }
        }

        /// <summary>
        /// Whether attempting to read the <see cref="ReadBlockingStream"/> would currently result in blocking or returning all data.
        /// </summary>
        public bool IsClosedAndEmpty
        {
            get
            {
                lock (SyncRoot) return IsClosed && IsEmpty;
            }
        }

        /// <summary>
        /// The number of bytes available for reading.
        /// </summary>
        public int Available
        {
            get
            {
                lock (SyncRoot) return m_Buffer.Length;
            }
        }

        /// <summary>
        /// Blocks until a read operation would block or the <see cref="ReadBlockingStream"/> has been closed.
        /// </summary>
        public void WaitUntilReadIsBlocked()
        {
            try
            {
                lock (SyncRoot)
                {
                    // Returns at once when closed, since a closed stream never blocks a read.
                    if (m_IsClosed)
                        return;
                }
                // The wait is done outside the lock so it cannot hold up Read, Write or Close.
                // Exceptions from the wait, such as after the event is disposed, are swallowed.
                m_ReadIsBlocked.WaitOne();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads a sequence of bytes from the current <see cref="ReadBlockingStream"/>. Blocks until enough data is available.
        /// </summary>
        /// <param name="buffer">An array of bytes. This method copies <paramref name="count"/> bytes from <see cref="ReadBlockingStream"/> to <paramref name="buffer"/>.</param>
        /// <param name="offset">The zero-based byte offset in <paramref name="buffer"/> at which to begin storing the data read from the current <see cref="ReadBlockingStream"/>.</param>
        /// <param name="count">An integer. The maximum number of bytes to be read from the current <see cref="ReadBlockingStream"/>.</param>
        /// <returns>The number of bytes written to the <paramref name="buffer"/>. This can be <code>0</code> if the <see cref="ReadBlockingStream"/> has been closed.</returns>
        /// <exception cref="ArgumentNullException">buffer is <code>null</code>.</exception>
        /// <exception cref="ArgumentOutOfRangeException">offset or count is less than 0.</exception>
        /// <exception cref="ArgumentException">offset subtracted from the buffer length is less than count.</exception>
        public override int Read(byte[] buffer, int offset, int count)
        {
            lock (SyncRoot)
            {
                // Reads wait on the monitor while the buffer is empty; before each wait the event
                // is set so WaitUntilReadIsBlocked callers learn a reader is stalled. Monitor.Wait
                // releases SyncRoot, letting Write and Close get in.
                while (IsEmpty && !IsClosed)
                {
                    m_ReadIsBlocked.Set();
                    Monitor.Wait(SyncRoot);
                }

                // After Close, data already written is still handed out; 0 is returned only once
                // the buffer is drained, which callers can treat as end of stream.
                if (IsClosedAndEmpty) return 0;

                // Returns at most what is buffered, so a read can come back short without blocking
                // again. Example: 10 bytes buffered, count 16, gives 10.
                int bytesToCopy = count > m_Buffer.Length ? m_Buffer.Length : count;
                Buffer.BlockCopy(m_Buffer, 0, buffer, offset, bytesToCopy);

                // Every read reallocates the remainder, so the cost grows with the amount
                // buffered; the buffer stays exactly the unread bytes, and Available relies on
                // that.
                byte[] remainingBuffer = new byte[m_Buffer.Length - bytesToCopy];
                Buffer.BlockCopy(m_Buffer, bytesToCopy, remainingBuffer, 0, remainingBuffer.Length);
                m_Buffer = remainingBuffer;

                BytesRead += bytesToCopy;

                return bytesToCopy;
            }
        }

        /// <summary>
        /// Writes a sequence of bytes to the current <see cref="ReadBlockingStream"/>.
        /// </summary>
        /// <param name="buffer">An array of bytes. This method copies <paramref name="count"/> bytes from <paramref name="buffer"/> to the current stream.</param>
        /// <param name="offset">The zero-based byte offset in <paramref name="buffer"/> at which to begin writing the bytes.</param>
        /// <param name="count">An integer. The maximum number of bytes to be read into the current <see cref="ReadBlockingStream"/>.</param>
        /// <exception cref="ArgumentNullException">buffer is <code>null</code>.</exception>
        /// <exception cref="ArgumentOutOfRangeException">offset or count is less than 0.</exception>
        /// <exception cref="ArgumentException">offset subtracted from the buffer length is less than count.</exception>
        /// <exception cref="ObjectDisposedException">The <see cref="ReadBlockingStream"/> is closed.</exception>
        public override void Write(byte[] buffer, int offset, int count)
        {
            lock (SyncRoot)
            {
                // Each write copies the whole unread buffer into a new array sized old length plus
                // count. Example: 4 buffered plus a write of 6 gives a 10-byte array.
                byte[] joinedBuffer = new byte[m_Buffer.Length + count];
                Buffer.BlockCopy(m_Buffer, 0, joinedBuffer, 0, m_Buffer.Length);
                Buffer.BlockCopy(buffer, offset, joinedBuffer, m_Buffer.Length, count);
                m_Buffer = joinedBuffer;

                BytesWritten += count;

                // PulseAll wakes every blocked reader; each rechecks the loop condition under the
                // lock, so extra wakeups are harmless.
                Monitor.PulseAll(SyncRoot);
                // Reset happens under the same lock as the append, so the event never says a read
                // would block while data is waiting.
                m_ReadIsBlocked.Reset();
            }
        }

        /// <summary>
        /// Closes the current <see cref="ReadBlockingStream"/> so no more bytes can be read or written to it.
        /// </summary>
        public override void Close()
        {
            lock (SyncRoot)
            {
                // Close does not stop later writes; they still append and wake readers.
                m_IsClosed = true;
                // Setting the event releases WaitUntilReadIsBlocked callers, and PulseAll lets
                // blocked readers see the closed flag and leave the loop.
                m_ReadIsBlocked.Set();
                Monitor.PulseAll(SyncRoot);
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="ReadBlockingStream"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Close runs first so blocked readers and waiters are released before the event is
            // disposed.
            Close();

            lock (SyncRoot)
            {
                if (disposing)
                    m_ReadIsBlocked.Dispose();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the current stream supports reading.
        /// </summary>
        /// <returns>true if the stream supports reading; otherwise, false.</returns>
        public override bool CanRead
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether the current stream supports seeking.
        /// </summary>
        /// <returns>true if the stream supports seeking; otherwise, false.</returns>
        public override bool CanSeek
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether the current stream supports writing.
        /// </summary>
        /// <returns>true if the stream supports writing; otherwise, false.</returns>
        public override bool CanWrite
        {
            get { return true; }
        }

        /// <summary>
        /// This operation is not supported.
        /// </summary>
        /// <returns>This operation is not supported.</returns>
        /// <exception cref="NotImplementedException">This operation is not supported.</exception>
        public override long Length
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// This operation is not supported.
        /// </summary>
        /// <returns>This operation is not supported.</returns>
        /// <exception cref="NotImplementedException">This operation is not supported.</exception>
        public override long Position
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// This operation does nothing.
        /// </summary>
        public override void Flush()
        {
        }

        /// <summary>
        /// This operation is not supported.
        /// </summary>
        /// <returns>This operation is not supported.</returns>
        /// <exception cref="NotImplementedException">This operation is not supported.</exception>
        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This operation is not supported.
        /// </summary>
        /// <param name="value">This parameter is not used.</param>
        /// <exception cref="NotImplementedException">This operation is not supported.</exception>
        public override void SetLength(long value)
        {
            throw new NotImplementedException();
        }
    }
}
