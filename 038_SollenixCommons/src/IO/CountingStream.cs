using System;
using System.IO;

namespace Sollenix.Commons.IO
{
    /// <summary>
    /// Pass-through stream that counts the bytes read and written, for the proxy's traffic statistics.
    /// With a length it ends after that many bytes, so a body of known Content-Length can be read to its end
    /// on a connection that stays open; a negative length means no limit.
    /// </summary>
    public class CountingStream : Stream
    {
        private readonly Stream m_Stream;
        private readonly long m_Length;

        public CountingStream(Stream stream) : this(stream, -1)
        {
        }

        public CountingStream(Stream stream, long length)
        {
            m_Stream = stream ?? throw new ArgumentNullException(nameof(stream));
            m_Length = length;
        }

        public long BytesRead { get; private set; }

        public long BytesWritten { get; private set; }

        public override bool CanRead => m_Stream.CanRead;

        public override bool CanSeek => false;

        public override bool CanWrite => m_Stream.CanWrite;

        public override bool CanTimeout => m_Stream.CanTimeout;

        public override int ReadTimeout
        {
            get => m_Stream.ReadTimeout;
            set => m_Stream.ReadTimeout = value;
        }

        public override int WriteTimeout
        {
            get => m_Stream.WriteTimeout;
            set => m_Stream.WriteTimeout = value;
        }

        public override long Length => throw new NotSupportedException();

        public override long Position
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (m_Length >= 0)
            {
                count = (int)Math.Min(count, m_Length - BytesRead);
                if (count <= 0)
                {
                    return 0;
                }
            }

            int read = m_Stream.Read(buffer, offset, count);
            BytesRead += read;
            return read;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            m_Stream.Write(buffer, offset, count);
            BytesWritten += count;
        }

        public override void Flush()
        {
            m_Stream.Flush();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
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
