/*
 * Builds complete HTTP/1.1 responses with their own status line, headers and body bytes. Each
 * constructor sets the status line and Content, fills default headers and then switches caching
 * off. Static factories cover plain 200, custom status, 302 redirect and 500 error cases.
 * WriteResponseTo calls WriteTo and then writes Content either raw or through a ChunkedStream.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Sollenix.Commons.IO;
using Sollenix.Commons.Network;
using Sollenix.Commons.Utils;
using Sollenix.Http.Protocol;

namespace Sollenix.Filter.Http
{
    public sealed class HttpBlockedResponse : HttpResponse
    {
        public HttpBlockedResponse(int statusCode, string statusDescription, string content)
            : this(statusCode, statusDescription, "text/html; charset=utf-8", content == null ? null : Encoding.UTF8.GetBytes(content))
        {

        }

        public HttpBlockedResponse(int statusCode, string statusDescription, string contentType, byte[] content)
        {
            HttpStatusLine = new HttpResponseLine(statusCode, statusDescription, "HTTP/1.1");

            Content = content;
            // Content must be assigned before this call, because SetDefaultHeaders reads its
            // length for ContentLength.
            SetDefaultHeaders(statusCode, contentType);
            // As a result, every new response starts with no-cache headers until a caller enables
            // caching.
            IsCacheEnabled = false;
        }

        public bool IsCacheEnabled
        {
            // Caching counts as enabled whenever CacheControl is anything other than exactly
            // no-cache.
            get { return CacheControl != "no-cache"; }
            set
            {
                if (value)
                {
                    // 60 * 60 * 24 * 30 = 2592000 seconds, so Expires and max-age both point
                    // thirty days ahead.
                    var expireDate = DateTime.Now.AddSeconds(60 * 60 * 24 * 30);

                    CacheControl = "public, max-age=" + 60 * 60 * 24 * 30;
                    Pragma = null;
                    Expires = expireDate;
                    LastModified = "Wed, 01 Jan 2010 01:00:00 GMT";
                }
                else
                {
                    CacheControl = "no-cache";
                    Pragma = "no-cache";
                    Expires = new DateTime(2001, 1, 1);
                    LastModified = null;
                }
            }
        }

        public byte[] Content { get; private set; }

        private void SetDefaultHeaders(int statusCode, string contentType)
        {
            // ContentLength is set only for status codes that StatusCode.HasEntityBody accepts;
            // for other codes it is left untouched.
            if (Sollenix.Http.Protocol.StatusCode.HasEntityBody(statusCode))
            {
                ContentLength = Content == null ? 0 : Content.Length;
            }

            ContentType = contentType;
            IsKeepAlive = true;
            // Chunking starts off, so the chunked branch in WriteResponseTo runs only if a caller
            // sets IsChunked afterwards.
            IsChunked = false;
            Date = DateTime.Now;
        }

        /// <summary>
        /// Writes this http response to specified output
        /// </summary>
        /// <param name="output"></param>
        public void WriteResponseTo(Stream output)
        {
            WriteTo(output);

            if (IsChunked)
            {
                using (var chunkedOutput = new ChunkedStream(output))
                {
                    IoUtils.Write(chunkedOutput, Content);
                }
            }
            else if (ContentLength > 0)
            {
                // The body is written only when ContentLength is positive, so null or empty
                // Content sends the headers alone.
                IoUtils.Write(output, Content);
            }
        }

        public static HttpBlockedResponse CreateResponse(byte[] content, string contentType)
        {
            return new HttpBlockedResponse(200, "OK", contentType, content);
        }

        public static HttpBlockedResponse CreateResponse(string content = null, bool isKeepAlive = true)
        {
            return new HttpBlockedResponse(200, "OK", content) { IsKeepAlive = isKeepAlive };
        }

        public static HttpBlockedResponse CreateResponse(int statusCode, string statusDescription, string content)
        {
            return new HttpBlockedResponse(statusCode, statusDescription, content);
        }

        public static HttpBlockedResponse CreateResponse(int statusCode, string statusDescription, byte[] content, string contentType)
        {
            return new HttpBlockedResponse(statusCode, statusDescription, contentType, content);
        }

        public static HttpBlockedResponse CreateEmptyResponse()
        {
            return new HttpBlockedResponse(200, "OK", (string)null);
        }

        public static HttpBlockedResponse CreateRedirectResponse(string location)
        {
            // An invalid location produces null instead of a response, so callers must check the
            // result.
            if (!ValidationUtils.IsValidUrl(location))
            {
                Logger.Verbose("Cannot create redirect response for invalid redirect-url: {0} ", location);
                return null;
            }

            // The 302 response carries no body; the target is placed only in the Location header.
            var result = CreateResponse(302, "Found", (string)null);
            result.Headers.SetHeader("Location", location);
            return result;
        }

        public static HttpBlockedResponse CreateErrorResponse(string message)
        {
            return new HttpBlockedResponse(500, "Internal Server Error", message);
        }
    }
}
