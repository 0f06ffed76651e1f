/*
 * Holds what HTTP requests and responses share: a status line, a header collection and the
 * connection stream the message was read from. The stream constructor reads the status line, then
 * the headers, then lets the subclass validate. Body access is layered lazily: DecodingStream
 * frames the body by chunking or Content-Length, and DecompressedStream adds gzip or deflate
 * decoding on top, each built once and cached. ToByteArray turns the current status line and
 * headers back into bytes for sending.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net;
using Sollenix.Commons.IO;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Network;
using Exception = System.Exception;

namespace Sollenix.Network.Http.Protocol
{
    public abstract class HttpBase
    {
        /// <summary>
        /// Guards the lazy creation of both body streams so concurrent first accesses share one
        /// instance.
        /// </summary>
        private readonly object m_SyncRoot = new object();

        /// <summary>
        /// Null for messages built in memory through the parameterless constructor.
        /// </summary>
        private readonly Stream m_ConnectionStream;

        private Stream m_DecodingStream;

        private Stream m_DecompressedStream;

        protected abstract HttpBaseStatusLine ParseStatusLine(byte[] statusLine);

        protected abstract void ValidateHttpProtocol();

        protected HttpBaseStatusLine HttpStatusLine { get; set; }

        protected HttpBase()
        {
            Headers = new HttpHeadersCollection();
        }

        /// <summary>
        /// ValidateHttpProtocol runs last so it can read the version parsed from the status line.
        /// </summary>
        protected HttpBase(Stream stream)
        {
            m_ConnectionStream = stream;

            ParseStatusLine(stream);
            Headers = new HttpHeadersCollection(stream);
            ValidateHttpProtocol();
        }

        /// <summary>
        /// Skips blank lines before the status line. After the first read up to four more are tried
        /// (attempts 0 to 3), five reads at most, and if all are blank the last one still goes to
        /// the parser.
        /// </summary>
        private void ParseStatusLine(Stream stream)
        {
            byte[] statusLineBytes = stream.ReadLineBytes();

            int attempts = 0;
            while (statusLineBytes.IsEmptyOrWhitespace() && attempts <= 3)
            {
                statusLineBytes = stream.ReadLineBytes();
                attempts++;
            }

            // Protocol violations from the subclass parser pass through unchanged. Any other
            // exception is logged and rethrown as ProtocolViolationException, so callers handle
            // one exception type for a bad status line.
            try
            {
                HttpStatusLine = ParseStatusLine(statusLineBytes);
            }
            catch (ProtocolViolationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                string message = "Error parsing status line: " + ex.FormatException();
                Logger.Error(message);
                throw new ProtocolViolationException(message);
            }
        }

        public string StatusLine
        {
            get
            {
                return HttpStatusLine.ToString();
            }
        }

        public HttpHeadersCollection Headers { get; protected set; }

        public string Version
        {
            get { return HttpStatusLine.Version; }
            protected set { HttpStatusLine.Version = value; }
        }

        public Stream ConnectionStream
        {
            get { return m_ConnectionStream; }
        }

        /// <summary>
        /// Built on first access from the headers as they are then, so later edits to
        /// Transfer-Encoding or Content-Length do not change the cached stream. Chunked bodies are
        /// de-chunked, and others are limited to ContentLength bytes.
        /// </summary>
        public Stream DecodingStream
        {
            get
            {
                lock (m_SyncRoot)
                {
                    if (m_DecodingStream != null)
                    {
                        return m_DecodingStream;
                    }

                    if (IsChunked)
                    {
                        m_DecodingStream = new ChunkedStream(ConnectionStream);
                    }
                    else
                    {
                        m_DecodingStream= new FixedLengthStream(ConnectionStream, ContentLength);
                    }

                    return m_DecodingStream;
                }
            }
        }

        /// <summary>
        /// Content-Encoding is matched by substring, so a value such as "x-gzip" also counts as
        /// gzip.
        /// </summary>
        public Stream DecompressedStream
        {
            get
            {
                lock (m_SyncRoot)
                {
                    if (m_DecompressedStream != null)
                    {
                        return m_DecompressedStream;
                    }

                    m_DecompressedStream = DecodingStream;

                    string contentEncoding = ContentEncoding;
                    bool gzip = contentEncoding != null && contentEncoding.Contains("gzip");
                    bool deflate = contentEncoding != null && contentEncoding.Contains("deflate");
                    // The first two bytes are checked for the gzip magic number. A body labelled
                    // gzip without it is passed on as raw bytes, because GZipStream would reject
                    // it as invalid data.
                    if (gzip)
                    {
                        // Reuses the stream if it is already a PeekingStream, so no second peeking
                        // layer is added.
                        PeekingStream peekingStream = m_DecompressedStream is PeekingStream ? 
                            (PeekingStream)m_DecompressedStream : new PeekingStream(m_DecompressedStream);
                        byte[] signature = new byte[2];
                        peekingStream.Peek(signature, 0, signature.Length);
                        // GZip stream magic: 1f 8b
                        if (signature[0] == 0x1f && signature[1] == 0x8b)
                        {
                            m_DecompressedStream = new GZipStream(peekingStream, CompressionMode.Decompress);
                        }
                        else
                        {
                            m_DecompressedStream = peekingStream;
                        }
                    }
                    // Deflate wraps whatever the gzip step produced, so a header naming both is
                    // decoded as gzip first and then deflate.
                    if (deflate)
                    {
                        m_DecompressedStream = new DeflateStream(m_DecompressedStream, CompressionMode.Decompress);
                    }

                    return m_DecompressedStream;
                }
            }
        }

        public string Connection
        {
            get { return Headers.GetHeader("Connection"); }
            set { Headers.SetHeader("Connection", value); }
        }

        public string ProxyConnection
        {
            get { return Headers.GetHeader("Proxy-Connection"); }
            set { Headers.SetHeader("Proxy-Connection", value); }
        }

        /// <summary>
        /// Written with the invariant culture so the value is plain digits.
        /// </summary>
        public long ContentLength
        {
            get { return Headers.GetHeaderLong("Content-Length"); }
            set { Headers.SetHeader("Content-Length", value.ToString(CultureInfo.InvariantCulture)); }
        }

        public string ContentType
        {
            get { return Headers.GetHeader("Content-Type"); }
            set { Headers.SetHeader("Content-Type", value); }
        }

        public string LastModified
        {
            get { return Headers.GetHeader("Last-Modified"); }
            set { Headers.SetHeader("Last-Modified", value); }
        }

        public string TransferEncoding
        {
            get { return Headers.GetHeader("Transfer-Encoding"); }
            set { Headers.SetHeader("Transfer-Encoding", value); }
        }

        /// <summary>
        /// Matches "chunked" anywhere in Transfer-Encoding, ignoring case. Setting true leaves an
        /// existing value such as "gzip, chunked" untouched, and setting false sets the header to
        /// null.
        /// </summary>
        public bool IsChunked
        {
            get
            {
                string transferEncoding = TransferEncoding;
                return transferEncoding != null && transferEncoding.IndexOf("chunked", StringComparison.InvariantCultureIgnoreCase) >= 0;
            }
            set
            {
                if (value && !IsChunked)
                {
                    TransferEncoding = "chunked";
                }
                if (!value)
                {
                    TransferEncoding = null;
                }
            }
        }

        /// <summary>
        /// Without a Connection header, any version except HTTP/1.0 counts as keep-alive. With the
        /// header, only a value starting with keep-alive (any case) does, so "close" gives false.
        /// Proxy-Connection is not consulted.
        /// </summary>
        public bool IsKeepAlive
        {
            get
            {
                string connectionHeader = Connection;
                return (connectionHeader == null && Version != "HTTP/1.0") ||
                    (connectionHeader != null && connectionHeader.StartsWith("keep-alive", StringComparison.InvariantCultureIgnoreCase));
            }
            set
            {
                // Enabling keep-alive on an HTTP/1.0 message also raises its version to HTTP/1.1.
                if (value && !IsKeepAlive)
                {
                    Connection = "keep-alive";
                    if (Version == "HTTP/1.0")
                    {
                        Version = "HTTP/1.1";
                    }
                }
                else if (!value)
                {
                    Connection = "close";
                }
            }
        }

        public string AcceptEncoding
        {
            get { return Headers.GetHeader("Accept-Encoding"); }
            set { Headers.SetHeader("Accept-Encoding", value); }
        }

        public string IfModifiedSince
        {
            get { return Headers.GetHeader("If-Modified-Since"); }
            set { Headers.SetHeader("If-Modified-Since", value); }
        }

        public string Expect
        {
            get { return Headers.GetHeader("Expect"); }
            set { Headers.SetHeader("Expect", value); }
        }

        public string Referer
        {
            get { return Headers.GetHeader("Referer"); }
            set { Headers.SetHeader("Referer", value); }
        }

        public string Host
        {
            get { return Headers.GetHeader("Host"); }
            set { Headers.SetHeader("Host", value); }
        }

        public string UserAgent
        {
            get { return Headers.GetHeader("User-Agent"); }
            set { Headers.SetHeader("User-Agent", value); }
        }

        public string Accept
        {
            get { return Headers.GetHeader("Accept"); }
            set { Headers.SetHeader("Accept", value); }
        }

        public string ProxyAuthorization
        {
            get { return Headers.GetHeader("Proxy-Authorization"); }
            set { Headers.SetHeader("Proxy-Authorization", value); }
        }

        public string XRequestedWith
        {
            get { return Headers.GetHeader("X-Requested-With"); }
            set { Headers.SetHeader("X-Requested-With", value); }
        }

        public string ContentEncoding
        {
            get { return Headers.GetHeader("Content-Encoding"); }
            set { Headers.SetHeader("Content-Encoding", value); }
        }

        public string Expires
        {
            get { return Headers.GetHeader("Expires"); }
            set { Headers.SetHeader("Expires", value); }
        }

        public string CacheControl
        {
            get { return Headers.GetHeader("Cache-Control"); }
            set { Headers.SetHeader("Cache-Control", value); }
        }

        public string Pragma
        {
            get { return Headers.GetHeader("Pragma"); }
            set { Headers.SetHeader("Pragma", value); }
        }

        public string ContentLanguage
        {
            get { return Headers.GetHeader("Content-Language"); }
            set { Headers.SetHeader("Content-Language", value); }
        }

        public string ContentDisposition
        {
            get { return Headers.GetHeader("Content-Disposition"); }
            set { Headers.SetHeader("Content-Disposition", value); }
        }

        /// <summary>
        /// Decodes only the serialised head, not the body, with the default HTTP encoding.
        /// </summary>
        public override string ToString()
        {
            return HttpUtils.DefaultHttpEncoding.GetString(ToByteArray());
        }

        /// <summary>
        /// The result is the status line bytes, a CRLF, then the header bytes, in one array sized
        /// to their sum plus two.
        /// </summary>
        public byte[] ToByteArray()
        {
            byte[] statusLineBytes = HttpStatusLine.ToByteArray();
            byte[] headerBytes = Headers.ToByteArray();

            byte[] buffer = new byte[statusLineBytes.Length + headerBytes.Length + 2];

            Buffer.BlockCopy(statusLineBytes, 0, buffer, 0, statusLineBytes.Length);

            buffer[statusLineBytes.Length] = (byte)'\r';
            buffer[statusLineBytes.Length + 1] = (byte)'\n';

            Buffer.BlockCopy(headerBytes, 0, buffer, statusLineBytes.Length + 2, headerBytes.Length);

            return buffer;
        }
    }
}
