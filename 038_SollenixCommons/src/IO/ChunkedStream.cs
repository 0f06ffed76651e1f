using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Sollenix.Commons.IO
{
    /// <summary>
    /// HTTP "Transfer-Encoding: chunked" over another stream. Reading decodes a chunked body and ends after
    /// the last chunk and its trailers; writing sends each write as one chunk, and disposing a stream that
    /// was written to (or never read) sends the last chunk. The inner stream, usually the connection, stays open.
    /// </summary>
    public class ChunkedStream : Stream
    {
        private static readonly Encoding ASCII = Encoding.ASCII;

        private readonly Stream m_Stream;
        private long m_ChunkRemaining;
        private bool m_ReadStarted;
        private bool m_ReadEnded;
        private bool m_Disposed;

        public ChunkedStream(Stream stream)
        {
            m_Stream = stream ?? throw new ArgumentNullException(nameof(stream));
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            m_ReadStarted = true;
            if (m_ReadEnded || count == 0)
            {
                return 0;
            }

            if (m_ChunkRemaining == 0 && !StartChunk())
            {
                return 0;
            }

            int read = m_Stream.Read(buffer, offset, (int)Math.Min(count, m_ChunkRemaining));
            if (read <= 0)
            {
                throw new EndOfStreamException("Chunked body ended inside a chunk");
            }

            m_ChunkRemaining -= read;
            if (m_ChunkRemaining == 0)
            {
                // The CR LF that closes the chunk's data.
                m_Stream.ReadLine();
            }

            return read;
        }

        /// <summary>
        /// Reads the next chunk's size line; false after the last (zero) chunk and its trailers.
        /// </summary>
        private bool StartChunk()
        {
            string line = m_Stream.ReadLine();
            if (line == null)
            {
                throw new EndOfStreamException("Chunked body ended before its last chunk");
            }

            int extension = line.IndexOf(';');
            string size = (extension >= 0 ? line.Substring(0, extension) : line).Trim();
            if (!long.TryParse(size, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out m_ChunkRemaining) || m_ChunkRemaining < 0)
            {
                throw new IOException("Invalid chunk size line: " + line);
            }

            if (m_ChunkRemaining > 0)
            {
                return true;
            }

            // Trailer headers up to the empty line.
            string trailer;
            do
            {
                trailer = m_Stream.ReadLine();
            }
            while (!string.IsNullOrEmpty(trailer));

            m_ReadEnded = true;
            return false;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (count == 0)
            {
                // A zero-length chunk would end the body.
                return;
            }

            IoUtils.Write(m_Stream, ASCII.GetBytes(count.ToString("X", CultureInfo.InvariantCulture) + "\r\n"));
            m_Stream.Write(buffer, offset, count);
            IoUtils.Write(m_Stream, ASCII.GetBytes("\r\n"));
        }

        public override void Flush()
        {
            m_Stream.Flush();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !m_Disposed)
            {
                m_Disposed = true;
                if (!m_ReadStarted && m_Stream.CanWrite)
                {
                    IoUtils.Write(m_Stream, ASCII.GetBytes("0\r\n\r\n"));
                    m_Stream.Flush();
                }
            }

            base.Dispose(disposing);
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
