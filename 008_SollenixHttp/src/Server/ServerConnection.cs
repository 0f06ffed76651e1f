using System;
using System.IO;
using System.Net.Sockets;
using Sollenix.Commons.Lang;
using Sollenix.Http.Protocol;

namespace Sollenix.Http.Server
{
    /// <summary>
    /// One client connection of an <see cref="HttpServer"/>: reads the incoming request and holds
    /// the response that is written back over the same stream.
    /// </summary>
    public class ServerConnection : IDisposable
    {
        private readonly ConnectionData m_ConnectionData;
        private readonly MemoryStream m_ReadBytes = new MemoryStream();

        protected internal ServerConnection(ConnectionData connectionData)
        {
            m_ConnectionData = connectionData;
        }

        public HttpRequest Request { get; private set; }

        public HttpResponse Response { get; private set; }

        /// <summary>
        /// False when the incoming bytes were not a valid HTTP request (or the client went away).
        /// </summary>
        public bool IsValid { get; private set; }

        /// <summary>
        /// Bytes read from the client so far (all of them when the request could not be parsed).
        /// </summary>
        public byte[] BytesRead
        {
            get { return m_ReadBytes.ToArray(); }
        }

        public TcpClient LocalClient
        {
            get { return m_ConnectionData.LocalClient; }
        }

        public TcpClient RemoteClient
        {
            get { return m_ConnectionData.RemoteClient; }
        }

        public Stream Stream
        {
            get { return m_ConnectionData.Stream; }
        }

        /// <summary>
        /// Reads the request line and headers; the body stays on the stream for the handler.
        /// </summary>
        internal void ReadIncomingRequest()
        {
            try
            {
                Request = new HttpRequest(new RecordingStream(Stream, m_ReadBytes));
                IsValid = true;
                Response = new HttpResponse(Stream, Request.Version);
            }
            catch (Exception ex)
            {
                Logger.Verbose("Cannot read incoming request: {0}", ex.Message);
                IsValid = false;
                Response = new HttpResponse(Stream, HttpVersion.HTTP_VERSION_1_1);
            }
        }

        public void Dispose()
        {
            try
            {
                Stream.Dispose();
                LocalClient.Close();
            }
            catch (Exception ex)
            {
                Logger.Verbose("Error closing server connection: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Keeps a copy of what is read through it.
        /// </summary>
        private class RecordingStream : Stream
        {
            private readonly Stream m_Inner;
            private readonly MemoryStream m_Copy;

            public RecordingStream(Stream inner, MemoryStream copy)
            {
                m_Inner = inner;
                m_Copy = copy;
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                var read = m_Inner.Read(buffer, offset, count);
                m_Copy.Write(buffer, offset, read);
                return read;
            }

            public override int ReadByte()
            {
                var b = m_Inner.ReadByte();
                if (b >= 0)
                {
                    m_Copy.WriteByte((byte)b);
                }
                return b;
            }

            public override bool CanRead { get { return true; } }
            public override bool CanSeek { get { return false; } }
            public override bool CanWrite { get { return m_Inner.CanWrite; } }
            public override long Length { get { throw new NotSupportedException(); } }
            public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
            public override void Flush() { m_Inner.Flush(); }
            public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
            public override void SetLength(long value) { throw new NotSupportedException(); }
            public override void Write(byte[] buffer, int offset, int count) { m_Inner.Write(buffer, offset, count); }
        }
    }
}
