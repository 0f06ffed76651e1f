using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Sollenix.Commons.IO;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Network;
using IPAddress = System.Net.IPAddress;

namespace Sollenix.Network.Http.Protocol
{
    /// <summary>
    /// Class that represents http request.
    /// </summary>
    public class HttpRequest : HttpBase
    {
        #region private fields
        /// <summary>
        /// Request url
        /// </summary>
        private string m_RequestUrl;

        /// <summary>
        /// Request uri
        /// </summary>
        private Uri m_RequestUri;

        /// <summary>
        /// User agent (lazy loaded)
        /// </summary>
        private UserAgent m_UserAgent;

        /// <summary>
        /// Request parameters (lazy loaded)
        /// </summary>
        private Dictionary<string, string> m_Parameters;
        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor, creates new empty http request
        /// </summary>
        public HttpRequest()
        {
        }

        /// <summary>
        /// Constructs http request from input stream
        /// </summary>
        public HttpRequest(Stream stream)
            : base(stream)
        {
        }

        #endregion

        #region Props

        private HttpRequestLine RequestLine
        {
            get { return (HttpRequestLine)HttpStatusLine; }
        }

        /// <summary>
        /// Request type (GET, CONNECT etc)
        /// </summary>
        public string Method
        {
            get { return RequestLine.Method; }
        }

        /// <summary>
        /// For direct connections, raw uri from the request header
        /// </summary>
        public string RawUri
        {
            get { return RequestLine.RawUri; }
        }

        /// <summary>
        /// Request url
        /// </summary>
        public string RequestUrl
        {
            get
            {
                if (m_RequestUrl != null)
                {
                    return m_RequestUrl;
                }

                // Relative uri, building absolute url from the host header
                if (RawUri.StartsWith("/"))
                {
                    m_RequestUrl = "http://" + Host + RawUri;
                }
                else
                {
                    m_RequestUrl = RawUri;
                }

                if (Method == "CONNECT")
                {
                    m_RequestUrl = "https://" + RawUri;
                }
                
                return m_RequestUrl;
            }
        }

        /// <summary>
        /// GET or POST parameters
        /// </summary>
        public Dictionary<string, string> Parameters
        {
            get
            {
                if (m_Parameters == null)
                {
                    LoadRequestParameters();
                }
                return m_Parameters;
            }
        }

        /// <summary>
        /// Request uri
        /// </summary>
        public Uri RequestUri
        {
            // Building the Uri throws when RequestUrl is not an absolute URI.
            get { return m_RequestUri ?? (m_RequestUri = new Uri(RequestUrl)); }
        }

        /// <summary>
        /// Gets a value indicating whether this is AJAX request
        /// </summary>
        public bool IsAjaxRequest
        {
            get { return XRequestedWith != null && XRequestedWith.ToLowerInvariant().Contains("xmlhttprequest"); }
        }

        /// <summary>
        /// Gets a value indicating whether this is WebSocket request
        /// </summary>
        public bool IsWebSocket
        {
            // This matches any Connection value that contains "upgrade", not only WebSocket
            // upgrades.
            get { return Connection != null && Connection.ToLowerInvariant().Contains("upgrade"); }
        }

        /// <summary>
        /// Gets user agent object
        /// </summary>
        public UserAgent Agent
        {
            get { return m_UserAgent ?? (m_UserAgent = new UserAgent(UserAgent)); }
        }
        #endregion

        #region Implementation
        /// <summary>
        /// Specific implementation of parsing status line for request
        /// </summary>
        protected override HttpBaseStatusLine ParseStatusLine(byte[] statusLine)
        {
            return new HttpRequestLine(statusLine);
        }

        /// <summary>
        /// Validates this request for the proper http protocol
        /// </summary>
        protected override void ValidateHttpProtocol()
        {
            // HTTP protocol tests

            if (string.IsNullOrEmpty(Host))
            {
                throw new ProtocolViolationException(string.Format("Http host is empty for request {0}", StatusLine));
            }

            // Invalid method, maybe causes an exception on a server side
            if (!HttpMethod.IsValidMethod(Method))
            {
                throw new ProtocolViolationException(string.Format("Http request method is invalid {0}", Method));
            }

            // Http version is not supported
            if (!HttpVersion.IsSupportedVersion(Version))
            {
                Logger.Verbose("Http version is not supported for {0}", StatusLine);
                // An unsupported version is rewritten rather than rejected, so the server sees the
                // request as HTTP/1.1.
                Version = "HTTP/1.1";
                Logger.Verbose("Http version has been downgraded for {0}", StatusLine);
            }
        }

        /// <summary>
        /// Loads GET or POST request parameters
        /// </summary>
        private void LoadRequestParameters()
        {
            if (HttpMethod.HasEntityBody(Method))
            {
                // The charset from Content-Type is used for decoding the body, falling back to the
                // default HTTP encoding when there is none.
                Encoding httpContentEncoding = HttpUtils.GetCharsetFromContentType(ContentType)
                                               ?? HttpUtils.DefaultHttpEncoding;
                // Reading this consumes the body from the stream, so the body cannot be forwarded
                // after Parameters has been read.
                string queryString = httpContentEncoding.GetString(IoUtils.ReadToEnd(DecompressedStream, ContentLength));
                LoadRequestParameters(queryString);
            }
            else
            {
                LoadRequestParameters(RequestUri.Query);
            }
        }

        /// <summary>
        /// Loads query parameters from query string
        /// </summary>
        private void LoadRequestParameters(string query)
        {
            m_Parameters = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(query)) return;

            if (query.StartsWith("?")) query = query.Substring(1);
            // Empty pairs are skipped, for example in "a=1&&b".
            foreach (string p in query.Split(new[] {'&'}, StringSplitOptions.RemoveEmptyEntries))
            {
                // The split stops at the first '=', so "a=b=c" gives the key "a" and the value
                // "b=c"; values are not URL-decoded.
                string[] param = p.Split(new[] {'='}, 2);
                string key = param[0];
                string val = param.Length > 1 ? param[1] : string.Empty;
                // A repeated key makes Add throw an ArgumentException.
                m_Parameters.Add(key, val);
            }
        }

        #endregion
    }
}
