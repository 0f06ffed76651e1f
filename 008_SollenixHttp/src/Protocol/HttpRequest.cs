using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Sollenix.Commons.IO;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Network;

namespace Sollenix.Http.Protocol
{
    /// <summary>
    /// class is responsible for parsing and representing a http request.
    /// </summary>
    public class HttpRequest : HttpBase
    {
        private String m_RequestUrl;

        private String m_RelativeUri;

        private Uri m_RequestUri;

        private Commons.Network.UserAgent m_UserAgent;

        private Dictionary<String, String> m_Parameters;

        /// <summary>
        /// Builds an outgoing HTTP/1.1 request whose request line carries only the path and query,
        /// with the Host header taken from the URI's DNS-safe host.
        /// </summary>
        public HttpRequest(String method, Uri requestUri)
        {
            HttpStatusLine = new HttpRequestLine(method, requestUri.PathAndQuery, Protocol.HttpVersion.HTTP_VERSION_1_1);
            Host = requestUri.DnsSafeHost;
        }

        public HttpRequest(Stream stream)
            : base(stream)
        {
        }

        private HttpRequestLine RequestLine
        {
            get
            {
                return (HttpRequestLine)HttpStatusLine;
            }
        }

        /// <summary>
        /// A short name for a action to be performed on a resource (GET/POST/etc).
        /// Describes an intention of a Web client.
        /// </summary>
        public String Method
        {
            get
            {
                return RequestLine.Method;
            }
        }

        /// <summary>
        /// URI as it was in the request.
        /// </summary>
        public String RawUri
        {
            get
            {
                return RequestLine.RawUri;
            }
            set
            {
                RequestLine.RawUri = value;
            }
        }

        /// <summary>
        /// The request's URL without its scheme: host and path for a relative request line
        /// (<b>www.example.com/test?a=b</b>), else the URI as it was in the request (an absolute
        /// URL, or <b>host:port</b> of a CONNECT).
        /// </summary>
        public String RawUrl
        {
            get
            {
                return RawUri.StartsWith("/") ? Host + RawUri : RawUri;
            }
        }

        /// <summary>
        /// "Origin" header value.
        /// </summary>
        public String Origin
        {
            get
            {
                return Headers.GetHeader("Origin");
            }
        }

        /// <summary>
        /// The relative URI is <b>/test?a=b</b> from <b>http://www.example.com/test?a=b</b>
        /// </summary>
        public String RelativeUri
        {
            get
            {
                // Cached after the first read, so a later change to RawUri does not refresh this
                // value.
                return m_RelativeUri ??
                    (m_RelativeUri = UrlUtils.GetRelativeUri(RawUri));
            }
        }

        /// <summary>
        /// Url of the request.
        /// </summary>
        public String RequestUrl
        {
            get
            {
                // The URL is cached on first use; setting RawUri or Host afterwards leaves it
                // unchanged.
                if (m_RequestUrl != null)
                {
                    return m_RequestUrl;
                }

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
        /// HTTP request parameters parsed either from query string or from request content.
        /// </summary>
        public Dictionary<String, String> Parameters
        {
            get
            {
                // Parsed once on first access. For a request with a body this reads the
                // decompressed body stream to its end, so the body cannot be read again
                // afterwards.
                if (m_Parameters == null)
                {
                    LoadRequestParameters();
                }
                return m_Parameters;
            }
        }

        public Uri RequestUri
        {
            get
            {
                // Throws UriFormatException when RequestUrl is not a valid absolute URI.
                return m_RequestUri ??
                    (m_RequestUri = new Uri(RequestUrl));
            }
        }

        /// <summary>
        /// Flag showing that this request is for the frame.
        /// </summary>
        public Boolean IsSubdocument
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Flag showing that this request is for a SWF object.
        /// </summary>
        public Boolean IsObjectSubrequest
        {
            get
            {
                String referer = Referer;
                Boolean isObject = referer != null && referer.EndsWith(".swf");
                // A referer ending in ".swf" or a request for the Flash cross-domain policy file
                // counts as an object subrequest.
                return isObject || "/crossdomain.xml".Equals(RawUri);
            }
        }

        /// <summary>
        /// Flag showing that this request is an AJAX request (XMLHttpRequest).
        /// </summary>
        public Boolean IsAjaxRequest
        {
            get
            {
                return XRequestedWith != null && XRequestedWith.ToLowerInvariant()
                    .Contains("xmlhttprequest");
            }
        }

        /// <summary>
        /// For POST requests some browsers send Expect: 100-continue header.
        /// </summary>
        public Boolean IsExpectContinue
        {
            get
            {
                // The Connection header is checked here, not the Expect header.
                return Connection != null && Connection.ToLowerInvariant().Contains("100-continue");
            }
        }

        /// <summary>
        /// Flag showing that this request is used for initiation of the WebSocket protocol.
        /// </summary>
        public Boolean IsWebSocket
        {
            get
            {
                return Connection != null && Connection.ToLowerInvariant().Contains("upgrade");
            }
        }

        /// <summary>
        /// Returns the parsed user-agent representation.
        /// </summary>
        public Commons.Network.UserAgent Agent
        {
            get
            {
                return m_UserAgent ??
                    (m_UserAgent = new Commons.Network.UserAgent(UserAgent));
            }
        }

        #region soft

        /// <summary>
        /// True only for methods that may carry a body and that also declare a positive length, use
        /// chunked encoding, or are not keep-alive, where the body then runs until the connection
        /// closes.
        /// </summary>
        public Boolean HasEntityBody
        {
            get
            {
                if (!HttpMethod.HasEntityBody(Method))
                {
                    return false;
                }

                if (ContentLength > 0 || IsChunked || !IsKeepAlive)
                {
                    return true;
                }

                return false;
            }
        }

        protected override HttpBaseStatusLine ParseStatusLine(Byte[] statusLine)
        {
            return new HttpRequestLine(statusLine);
        }

        /// <summary>
        /// A missing Host or an unknown method rejects the request, whereas an unsupported version
        /// is rewritten to HTTP/1.1 and parsing continues.
        /// </summary>
        protected override void ValidateHttpProtocol()
        {
            if (String.IsNullOrEmpty(Host))
            {
                throw new ProtocolViolationException(String.Format("Http host is empty for request {0}", StatusLine));
            }
            if (!HttpMethod.IsValidMethod(Method))
            {
                throw new ProtocolViolationException(String.Format("Http request method is invalid {0}", Method));
            }
            if (!Protocol.HttpVersion.IsSupportedVersion(Version))
            {
                Logger.Verbose("Http version is not supported for {0}", StatusLine);
                Version = Protocol.HttpVersion.HTTP_VERSION_1_1;
                Logger.Verbose("Http version has been downgraded for {0}", StatusLine);
            }
        }

        private void LoadRequestParameters()
        {
            if (HasEntityBody)
            {
                //Load parameters for the entity body of the request
                System.Text.Encoding encoding = HttpUtils.GetCharsetFromContentType(ContentType) ?? HttpUtils.DefaultHttpEncoding;
                String requestBodyStr = encoding.GetString(IoUtils.ReadToEnd(DecompressedStream, ContentLength));
                LoadRequestParameters(requestBodyStr);
            }
            else
            {
                //Load parameters from query string
                LoadRequestParameters(RequestUri.Query);
            }
        }

        private void LoadRequestParameters(String query)
        {
            m_Parameters = new Dictionary<String, String>();
            if (String.IsNullOrEmpty(query))
            {
                return;
            }

            if (query.StartsWith("?"))
            {
                query = query.Substring(1);
            }

            // Empty pairs from "a=1&&b=2" are dropped. Each pair is split on the first '=' only,
            // so "k=a=b" yields the value "a=b".
            String[] paramsPairs = query.Split(new Char[] { '&' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (String pair in paramsPairs)
            {
                String[] pairArr = pair.Split(new Char[] { '=' }, 2);

                String key = pairArr[0];
                String value = pairArr.Length > 1 ? pairArr[1] : String.Empty;

                // A key with no '=' or an empty value maps to an empty string. Keys themselves are
                // not unescaped.
                if (!String.IsNullOrEmpty(value))
                {
                    value = Uri.UnescapeDataString(value);
                }

                // When a key repeats, the last value wins. "a=1&a=2" keeps "2" and logs a warning.
                if (m_Parameters.ContainsKey(key))
                {
                    Logger.Warn("Duplicate parameter {0} for request {1}", key, RequestUrl);
                }

                m_Parameters[key] = value;
            }
        }

        #endregion
    }
}
