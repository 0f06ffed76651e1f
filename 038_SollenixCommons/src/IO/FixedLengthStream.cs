using System;
using System.IO;

namespace Sollenix.Commons.IO
{
    /// <summary>
    /// The body of an HTTP message that has a Content-Length: reads end after that many bytes of
    /// the connection stream. A negative length (no Content-Length) reads until the stream ends.
    /// Writes go to the connection stream as they are.
    /// </summary>
    public class FixedLengthStream : Stream
    {
        private readonly Stream m_Stream;
        private long m_Remaining;

        public FixedLengthStream(Stream stream, long length)
        {
            m_Stream = stream ?? throw new ArgumentNullException(nameof(stream));
            m_Remaining = length;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (m_Remaining == 0 || count == 0)
            {
                return 0;
            }

            int toRead = m_Remaining < 0 ? count : (int)Math.Min(count, m_Remaining);
            int read = m_Stream.Read(buffer, offset, toRead);
            if (read > 0 && m_Remaining > 0)
            {
                m_Remaining -= read;
            }

            return read;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            m_Stream.Write(buffer, offset, count);
        }

        public override void Flush()
        {
            m_Stream.Flush();
        }

        public override bool CanRead => m_Stream.CanRead;

        public override bool CanSeek => false;

        public override bool CanWrite => m_Stream.CanWrite;

        public override long Length => throw new NotSupportedException();

        public override long Position
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }
    }
}
