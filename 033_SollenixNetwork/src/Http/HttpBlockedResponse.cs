/*
 * Builds HTTP responses the proxy sends itself instead of a server reply: block pages, static
 * resources, API results and empty 204 replies. The constructors set an HTTP/1.1 status line,
 * store the body and fill Content-Length and Content-Type. They default to connection close, no
 * chunking and no caching, and the 200 factories switch keep-alive back on. Write serialises the
 * head and then the body to a stream.
 */
using System.IO;
using System.Text;
using Sollenix.Commons.IO;
using Sollenix.Network.Http.Protocol;

namespace Sollenix.Network.Http
{
    public sealed class HttpBlockedResponse : HttpResponse
    {
        /// <summary>
        /// A string body is UTF-8 encoded and sent as HTML, while null content stays null and gives
        /// Content-Length 0.
        /// </summary>
        public HttpBlockedResponse(int statusCode, string statusDescription, string content)
            : this(statusCode, statusDescription, "text/html; charset=utf-8", content == null ? null : Encoding.UTF8.GetBytes(content))
        {
        }

        public HttpBlockedResponse(int statusCode, string statusDescription, string contentType, byte[] content)
        {
            HttpStatusLine = new HttpResponseLine(statusCode, statusDescription, "HTTP/1.1");
            Content = content;
            // Must follow the Content assignment, because the length is taken from Content.
            SetDeaultHeaders(contentType);
            IsCacheEnabled = false;
        }

        public bool IsCacheEnabled
        {
            get
            {
                return CacheControl != "no-cache";
            }
            set
            {
                if (value)
                {
                    CacheControl = "max-age=86400";
                    Pragma = null;
                    Expires = null;
                    LastModified = "Wed, 01 Jan 2010 01:00:00 GMT";
                }
                else
                {
                    CacheControl = "no-cache";
                    Pragma = "no-cache";
                    Expires = "Mon, 1 Jan 2001 10:00:00 GMT";
                    LastModified = null;
                }
            }
        }

        public byte[] Content { get; private set; }

        private void SetDeaultHeaders(string contentType)
        {
            ContentLength = Content == null ? 0 : Content.Length;
            ContentType = contentType;
            IsKeepAlive = false;
            IsChunked = false;
        }

        /// <summary>
        /// Writes the head, then the body: through a ChunkedStream when chunked, otherwise only
        /// when ContentLength is positive. A bodiless 204 or 304 therefore writes just the head.
        /// </summary>
        public void Write(Stream stream)
        {
            stream.Write(ToByteArray());
            if (IsChunked)
            {
                using (ChunkedStream chunkedStream = new ChunkedStream(stream))
                {
                    chunkedStream.Write(Content);
                }
            }
            else if (ContentLength > 0)
            {
                stream.Write(Content);
            }
        }

        public static HttpBlockedResponse CreateResponse(byte[] content, string contentType)
        {
            // The constructor left Connection at "close", so the keep-alive setter sees false and
            // replaces the header with keep-alive.
            return new HttpBlockedResponse(200, "OK", contentType, content)
            {
                IsKeepAlive = true
            };
        }

        public static HttpBlockedResponse CreateResponse(string content)
        {
            return new HttpBlockedResponse(200, "OK", content)
            {
                IsKeepAlive = true
            };
        }

        public static HttpBlockedResponse CreateEmptyResponse()
        {
            return new HttpBlockedResponse(204, "No Content", null);
        }
    }
}
