using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net;
using Sollenix.Commons.IO;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Network;

namespace Sollenix.Http.Protocol
{
    /// <summary>
    /// Base class for http request and http response classes
    /// </summary>
    public abstract class HttpBase
    {
        #region Protected fields

        /// <summary>
        /// Status line of HTTP request or response
        /// </summary>
        protected HttpBaseStatusLine HttpStatusLine { get; set; }

        #endregion

        #region Private fields

        /// <summary>
        /// Underlying stream
        /// </summary>
        private readonly Stream m_ConnectionStream;

        /// <summary>
        /// Thread sync object
        /// </summary>
        private readonly object m_SyncRoot = new object();

        /// <summary>
        /// Content stream
        /// </summary>
        private Stream m_DecodingStream;

        /// <summary>
        /// Decompressed content stream
        /// </summary>
        private Stream m_DecompressedStream;

        #endregion


        #region Abstract protected methods

        /// <summary>
        /// Parses HTTP status line
        /// </summary>
        /// <returns>Parsed status line</returns>
        protected abstract HttpBaseStatusLine ParseStatusLine(byte[] statusLine);

        /// <summary>
        /// Validates http protocol
        /// </summary>
        protected abstract void ValidateHttpProtocol();

        #endregion


        #region Constructors

        /// <summary>
        /// Creates empty HttpBase object
        /// </summary>
        protected HttpBase()
        {
            Headers = new HttpHeadersCollection();
        }

        /// <summary>
        /// Creates HttpBase object from stream
        /// </summary>
        /// <param name="stream">Stream containing http data</param>
        protected HttpBase(Stream stream)
        {
            m_ConnectionStream = stream;

            // Order matters: the status line, then the header block, are read off the same stream
            // in sequence. Validation runs last because it depends on both.
            ParseStatusLine(stream);

            Headers = new HttpHeadersCollection(stream);

            ValidateHttpProtocol();
        }

        /// <summary>
        /// Reads and parses the status line, skipping a few leading empty lines
        /// </summary>
        private void ParseStatusLine(Stream stream)
        {
            var line = stream.ReadLineBytes();
            var tries = 0;
            // Up to five blank or whitespace lines are skipped (tries 0 through 3 plus the first
            // read) before the next line is parsed as the status line. This tolerates stray CRLFs
            // left between pipelined messages.
            while(line.IsEmptyOrWhitespace() && tries <= 3)
            {
                line = stream.ReadLineBytes();
                tries++;
            }

            try
            {
                HttpStatusLine = ParseStatusLine(line);
            }
            catch(ProtocolViolationException)
            {
                throw;
            }
            catch(Exception ex)
            {
                Logger.Error("Error parsing status line: {0}", ex);
                throw new ProtocolViolationException("Error parsing status line");
            }
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Gets HTTP status line
        /// like
        /// GET / HTTP/1.1
        /// or
        /// HTTP/1.1 200 OK
        /// </summary>
        public string StatusLine
        {
            get { return HttpStatusLine.ToString(); }
        }

        /// <summary>
        /// Gets HTTP headers recieved in response/request
        /// </summary>
        /// <remarks>Every header can be sent multiple times.
        /// Therefore, it's returning a list of strings, not just a StringDictionary</remarks>
        public HttpHeadersCollection Headers { get; protected set; }

        /// <summary>
        /// Gets HTTP protocol version
        /// </summary>
        public string Version
        {
            get { return HttpStatusLine.Version; }
            protected set { HttpStatusLine.Version = value; }
        }

        /// <summary>
        /// HTTP protocol version of the status line ("HTTP/1.1"), settable by whoever copies a message.
        /// </summary>
        public string HttpVersion
        {
            get { return Version; }
            set { Version = value; }
        }

        /// <summary>
        /// Undecoded http data stream
        /// </summary>
        public Stream ConnectionStream
        {
            get { return m_ConnectionStream; }
        }

        /// <summary>
        /// Content stream
        /// By default it's a stream that just reads body bytes from http packet
        /// </summary>
        public Stream DecodingStream
        {
            get
            {
                // The decoding stream is created lazily, once, under the lock. Every caller
                // therefore shares a single reader over the connection, and no two readers race
                // for the body bytes.
                lock (m_SyncRoot)
                {
                    if (m_DecodingStream != null)
                    {
                        return m_DecodingStream;
                    }

                    // Chunked transfer encoding takes precedence over Content-Length. Without a
                    // Content-Length header, ContentLength is -1 and is passed to
                    // FixedLengthStream as such.
                    if (IsChunked)
                    {
                        m_DecodingStream = new ChunkedStream(ConnectionStream);
                    }
                    else
                    {
                        m_DecodingStream = new FixedLengthStream(ConnectionStream, ContentLength);
                    }

                    return m_DecodingStream;
                }
            }
        }

        /// <summary>
        /// Decoded stream in the case if we need to work with http body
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

                    // The result is built on top of DecodingStream, so transfer decoding is always
                    // undone before content decoding.
                    m_DecompressedStream = DecodingStream;

                    // We have to handle different types of content encodings (refer to #71)
                    var contentEncoding = ContentEncoding;
                    // Substring checks on Content-Encoding: "x-gzip" also counts as gzip. A value
                    // listing both encodings gets both wrappers, with gzip innermost.
                    var isGzip = contentEncoding != null && contentEncoding.Contains(HttpMimeUtils.GZIP_ENCODING);
                    var isDeflate = contentEncoding != null && contentEncoding.Contains(HttpMimeUtils.DEFLATE_ENCODING);

                    // Wrap the stream in GzipStream if necessary
                    // Important note: usually web servers send gzip files as they are,
                    // and ask browser to unzip them with header like this: Content-Encoding: gzip
                    // But sometime it's not true: http://stackoverflow.com/questions/3306277/double-gzipping
                    // This is why we are checking gzip magic number after the stream is unzipped:
                    // http://en.wikipedia.org/wiki/Gzip#Binary
                    if (isGzip)
                    {
                        // Peeking the two magic bytes leaves them in the stream. GZipStream then
                        // still sees the complete header, and a body that is labeled gzip but is
                        // not actually gzipped is passed through as is.
                        var peekingStream = m_DecompressedStream as PeekingStream ?? new PeekingStream(m_DecompressedStream);
                        var buffer = new byte[2];
                        peekingStream.Peek(buffer, 0, buffer.Length);
                        // 0x1f 0x8b is the fixed gzip magic number that starts every gzip member.
                        if (buffer[0] == 0x1f && buffer[1] == 0x8b)
                        {
                            // false means disposing the GZipStream also disposes the peeking
                            // stream and the connection stream underneath it.
                            m_DecompressedStream = new GZipStream(peekingStream, CompressionMode.Decompress, false);
                        }
                        else
                        {
                            m_DecompressedStream = peekingStream;
                        }
                    }

                    // Wrap the stream in a DeflateStream if necessary
                    if (isDeflate)
                    {
                        m_DecompressedStream = new DeflateStream(m_DecompressedStream, CompressionMode.Decompress, false);
                    }

                    return m_DecompressedStream;
                }
            }
        }

        /// <summary>
        /// Gets or sets "Connection" header value of HTTP header
        /// </summary>
        public string Connection
        {
            get { return Headers.GetHeader("Connection"); }
            set { Headers.SetHeader("Connection", value); }
        }

        /// <summary>
        /// Gets or sets "Keep-Alive" header value of HTTP header
        /// </summary>
        public string KeepAlive
        {
            get { return Headers.GetHeader("Keep-Alive"); }
            set { Headers.SetHeader("Keep-Alive", value); }
        }

        /// <summary>
        /// Gets or sets "Proxy-Connection" value of HTTP header
        /// </summary>
        public string ProxyConnection
        {
            get { return Headers.GetHeader("Proxy-Connection"); }
            set { Headers.SetHeader("Proxy-Connection", value); }
        }

        /// <summary>
        /// Gets or sets "Content-Length" header value of HTTP header
        /// </summary>
        public long ContentLength
        {
            get { return Headers.GetHeaderLong("Content-Length"); }
            set { Headers.SetHeader("Content-Length", value.ToString(CultureInfo.InvariantCulture)); }
        }

        /// <summary>
        /// Gets or sets "Content-Type" header value of HTTP header
        /// </summary>
        public string ContentType
        {
            get { return Headers.GetHeader("Content-Type"); }
            set { Headers.SetHeader("Content-Type", value); }
        }

        /// <summary>
        /// Gets or sets "Last-Modified" header value of HTTP header
        /// </summary>
        public string LastModified
        {
            get { return Headers.GetHeader("Last-Modified"); }
            set { Headers.SetHeader("Last-Modified", value); }
        }

        /// <summary>
        /// Gets or sets "Transfer-Encoding" header value of HTTP header
        /// </summary>
        public string TransferEncoding
        {
            get { return Headers.GetHeader("Transfer-Encoding"); }
            set { Headers.SetHeader("Transfer-Encoding", value); }
        }
        /// <summary>
        /// Gets "Transfer-Encoding" header value of HTTP header
        /// </summary>
        public bool IsChunked
        {
            get
            {
                var transferEncoding = TransferEncoding;
                // The match is case-insensitive and accepts any list that contains chunked, for
                // example "gzip, chunked".
                return transferEncoding != null && transferEncoding.IndexOf("chunked", StringComparison.InvariantCultureIgnoreCase) >= 0;
            }

            set
            {
                // The header is only overwritten when it is not already chunked, so an existing
                // "gzip, chunked" value is kept.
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
        /// Gets "Keep-Alive" header value of HTTP header
        /// </summary>
        public bool IsKeepAlive
        {
            get
            {
                var connection = Connection;
                // With no Connection header, HTTP/1.1 defaults to a persistent connection and
                // HTTP/1.0 does not.
                return (connection == null && Version != "HTTP/1.0") ||
                       (connection != null && connection.StartsWith("keep-alive", StringComparison.InvariantCultureIgnoreCase));
            }
            set
            {
                // This also runs when keep-alive is only implied by HTTP/1.1, so the Connection
                // header gets written explicitly.
                if (value && (!IsKeepAlive || !Headers.ContainsKey("Connection")))
                {
                    Connection = "keep-alive";
                    KeepAlive = "timeout=1, max=1";
                    // The version is raised to 1.1, because a 1.0 peer without a Connection header
                    // would otherwise treat the connection as non-persistent.
                    if (Version == "HTTP/1.0")
                    {
                        Version = "HTTP/1.1";
                    }
                }
                else if (!value)
                {
                    Connection = "close";
                    KeepAlive = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets "Accept-Encoding" header value of HTTP header
        /// </summary>
        public string AcceptEncoding
        {
            get { return Headers.GetHeader("Accept-Encoding"); }
            set { Headers.SetHeader("Accept-Encoding", value); }
        }

        /// <summary>
        /// Gets or sets "If-Modified-Since" header value of HTTP header
        /// </summary>
        public string IfModifiedSince
        {
            get { return Headers.GetHeader("If-Modified-Since"); }
            set { Headers.SetHeader("If-Modified-Since", value); }
        }

        /// <summary>
        /// Gets or sets "Expect" header value of HTTP header
        /// </summary>
        public string Expect
        {
            get { return Headers.GetHeader("Expect"); }
            set { Headers.SetHeader("Expect", value); }
        }

        /// <summary>
        /// Gets or sets "Referer" header value of HTTP header
        /// </summary>
        public string Referer
        {
            get { return Headers.GetHeader("Referer"); }
            set { Headers.SetHeader("Referer", value); }
        }

        /// <summary>
        /// Gets or sets "Host" header value of HTTP header
        /// </summary>
        public string Host
        {
            get { return Headers.GetHeader("Host"); }
            set { Headers.SetHeader("Host", value); }
        }

        /// <summary>
        /// Gets or sets "User-Agent" header value of HTTP header
        /// </summary>
        public string UserAgent
        {
            get { return Headers.GetHeader("User-Agent"); }
            set { Headers.SetHeader("User-Agent", value); }
        }

        /// <summary>
        /// Gets or sets "Accept" header value of HTTP header
        /// </summary>
        public string Accept
        {
            get { return Headers.GetHeader("Accept"); }
            set { Headers.SetHeader("Accept", value); }
        }

        /// <summary>
        /// Gets or sets "Proxy-Authorization" header value of HTTP header
        /// </summary>
        public string ProxyAuthorization
        {
            get { return Headers.GetHeader("Proxy-Authorization"); }
            set { Headers.SetHeader("Proxy-Authorization", value); }
        }

        /// <summary>
        /// Gets or sets "X-Requested-With" header value of HTTP header
        /// </summary>
        public string XRequestedWith
        {
            get { return Headers.GetHeader("X-Requested-With"); }
            set { Headers.SetHeader("X-Requested-With", value); }
        }

        /// <summary>
        /// Gets or sets "Cookie" header value of HTTP header
        /// </summary>
        public string Cookie
        {
            get { return Headers.GetHeader("Cookie"); }
            set { Headers.SetHeader("Cookie", value); }
        }

        /// <summary>
        /// Gets or sets "Content-Encoding" header value of HTTP header
        /// </summary>
        public string ContentEncoding
        {
            get { return Headers.GetHeader("Content-Encoding"); }
            set { Headers.SetHeader("Content-Encoding", value); }
        }

        /// <summary>
        /// Gets or sets "Date" header value of HTTP header
        /// </summary>
        public DateTime Date
        {
            get { return Headers.GetHeaderDate("Date"); }
            set { Headers.SetHeaderDate("Date", value); }
        }

        /// <summary>
        /// Gets or sets "Expires" header value of HTTP header
        /// </summary>
        public DateTime Expires
        {
            get { return Headers.GetHeaderDate("Expires"); }
            set { Headers.SetHeaderDate("Expires", value); }
        }

        /// <summary>
        /// Gets or sets "Cache-Control" header value of HTTP header
        /// </summary>
        public string CacheControl
        {
            get { return Headers.GetHeader("Cache-Control"); }
            set { Headers.SetHeader("Cache-Control", value); }
        }

        /// <summary>
        /// Gets or sets "Pragma" header value of HTTP header
        /// </summary>
        public string Pragma
        {
            get { return Headers.GetHeader("Pragma"); }
            set { Headers.SetHeader("Pragma", value); }
        }

        /// <summary>
        /// Gets or sets "Content-Language" header value of HTTP header
        /// </summary>
        public string ContentLanguage
        {
            get { return Headers.GetHeader("Content-Language"); }
            set { Headers.SetHeader("Content-Language", value); }
        }

        /// <summary>
        /// Gets or sets "Content-Disposition" header value of HTTP header
        /// Usually file name in case "Content-Disposition: attachment; filename=xxx.exe"
        /// </summary>
        public string ContentDisposition
        {
            get { return Headers.GetHeader("Content-Disposition"); }
            set { Headers.SetHeader("Content-Disposition", value); }
        }

        /// <summary>
        /// Gets or sets "Set-Cookie" header valie of HTTP header
        /// </summary>
        public string SetCookie
        {
            get { return Headers.GetHeader("Set-Cookie"); }
            set { Headers.SetHeader("Set-Cookie", value); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Gets whole http payload in flat text
        /// </summary>
        /// <returns>Flat text payload</returns>
        public override string ToString()
        {
            var data = ToByteArray();
            var encoding = HttpUtils.DefaultHttpEncoding;
            return encoding.GetString(data);
        }

        private byte[] ToByteArray()
        {
            var headers = Headers.ToByteArray();
            var statusLine = HttpStatusLine.ToByteArray();

            // Layout: status line, CRLF, then the header block. The header block already ends with
            // the blank CRLF line, so the body can follow directly.
            var result = new byte[statusLine.Length + headers.Length + 2];

            Buffer.BlockCopy(statusLine, 0, result, 0, statusLine.Length);
            result[statusLine.Length] = (byte)'\r';
            result[statusLine.Length + 1] = (byte)'\n';
            Buffer.BlockCopy(headers, 0, result, statusLine.Length + 2, headers.Length);

            return result;
        }

        /// <summary>
        /// Writes http payload to output stream
        /// </summary>
        public virtual void WriteTo(Stream output)
        {
            // Only the status line and headers are written. The body has to be copied separately
            // by the caller.
            output.Write(ToByteArray());
        }
        #endregion
    }
}
