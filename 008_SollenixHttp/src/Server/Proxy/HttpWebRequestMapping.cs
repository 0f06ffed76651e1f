/*
 * Builds a System.Net HttpWebRequest from the library's parsed HttpRequest so the proxy can
 * forward it upstream. CreateWebRequest turns off redirects, write buffering and decompression,
 * then picks the protocol version and timeouts. It copies the headers, restricted ones through
 * typed properties and the rest through the generic collection, with Range and Expect handled
 * last. For methods with a body, it uploads the body before returning, so the caller gets a
 * request ready for GetResponse. HOSTS_HTTP_1_0 is static state shared by every request.
 * AddHttpOverridenHost fills it, and SetHttpProtocolVersion reads it on each CreateWebRequest.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Sollenix.Commons.IO;
using Sollenix.Commons.Lang;
using Sollenix.Http.Common;
using Sollenix.Http.Protocol;

namespace Sollenix.Http.Server.Proxy
{
    /// <summary>
    /// Maps HttpRequest to System HttpWebRequest
    /// </summary>
    public class HttpWebRequestMapping
    {
        /// <summary> Request timeout </summary>
        private const int REQUEST_TIMEOUT = 300000;

        /// <summary> Timeout of request with long body (e.g. pdf file uploading) </summary>
        private const int REQUEST_WITH_BODY_TIMEOUT = 60 * 60 * 1000;

        /// <summary>
        /// Restricted http headers. Do not copy them from request to response.
        /// </summary>
        private static readonly List<string> RESTRICTED_HEADERS = new List<string>
                                                                  {
                                                                      "Accept".ToLower(),
                                                                      "Connection".ToLower(),
                                                                      "Proxy-Connection".ToLower(),
                                                                      "Content-Length".ToLower(),
                                                                      "Content-Type".ToLower(),
                                                                      "Expect".ToLower(),
                                                                      "Date".ToLower(),
                                                                      "Host".ToLower(),
                                                                      "If-Modified-Since".ToLower(),
                                                                      "Range".ToLower(),
                                                                      "Referer".ToLower(),
                                                                      "Transfer-Encoding".ToLower(),
                                                                      "User-Agent".ToLower(),
                                                                      "If-Unmodified-Since".ToLower(),
                                                                      "TE".ToLower(),
                                                                      "Content-Transfer-Encoding".ToLower()
                                                                  };

        /// <summary>
        /// Hosts whose later requests are sent as HTTP/1.0; entries are exact host strings matched
        /// against RequestUri.Host.
        /// </summary>
        private static readonly List<string> HOSTS_HTTP_1_0 = new List<string>();

        /// <summary>
        /// Adds a host once, since duplicates are skipped by Contains; the match is case-sensitive,
        /// so "Example.com" and "example.com" are separate entries.
        /// </summary>
        public static void AddHttpOverridenHost(string host)
        {
            // force use of HTTP 1.0
            if (!HOSTS_HTTP_1_0.Contains(host))
            {
                HOSTS_HTTP_1_0.Add(host);
            }
        }

        /// <summary>
        /// Creates HttpWebRequest from specified HttpRequest
        /// </summary>
        /// <param name="srcRequest">HttpRequest</param>
        /// <returns>System HttpWebRequest</returns>
        public static HttpWebRequest CreateWebRequest(HttpRequest srcRequest, IWebProxy webProxy, ProxyRequestStatistics proxyRequestStatistics)
        {
            // WebRequest.Create gives an HttpWebRequest only for http and https URIs; for any
            // other scheme the cast yields null and the HttpException below is thrown.
            var webRequest = WebRequest.Create(srcRequest.RequestUri) as HttpWebRequest;
            if (webRequest == null)
            {
                throw new HttpException(string.Format("Wrong request url (cannot create HttpWebRequest): {0}", srcRequest.RequestUrl));
            }

            // Redirects are not followed, so a 3xx goes back to the client unchanged; without
            // write buffering the body streams straight to the server instead of being held in
            // memory.
            webRequest.AllowAutoRedirect = false;
            webRequest.AllowWriteStreamBuffering = false;
            // No decompression, so compressed bytes pass through as-is and still match the
            // Content-Encoding header forwarded to the client.
            webRequest.AutomaticDecompression = DecompressionMethods.None;
            // Keep-alive is used only when the client asked for it and the method is GET; a POST
            // with keep-alive gets false.
            webRequest.KeepAlive = srcRequest.KeepAlive && srcRequest.Method == "GET";
            webRequest.Pipelined = false;
            webRequest.Proxy = webProxy;
            webRequest.PreAuthenticate = true;
            webRequest.SendChunked = false;
            webRequest.Method = srcRequest.Method;

            // Optimize server connections
            SetHttpProtocolVersion(webRequest);

            // Methods with a body get 3,600,000 ms (one hour) for reads and writes; all others get
            // 300,000 ms (five minutes).
            webRequest.ReadWriteTimeout = HttpMethod.HasEntityBody(srcRequest.Method) ? REQUEST_WITH_BODY_TIMEOUT : REQUEST_TIMEOUT;

            // Headers must be set before GetRequestStream below, because HttpWebRequest rejects
            // header changes once the request stream has been obtained.
            CopyRequestHeaders(srcRequest, webRequest);

            // Counted after the headers are copied, so the estimate includes them.
            proxyRequestStatistics.BytesSent += CalculateWebRequestSize(webRequest);

            // Writing request body to the remote stream
            if (HttpMethod.HasEntityBody(srcRequest.Method))
            {
                webRequest.Timeout = REQUEST_WITH_BODY_TIMEOUT;
                // Obtaining the request stream opens the connection and sends the headers, so
                // CreateWebRequest blocks until the whole body is uploaded.
                var respStream = webRequest.GetRequestStream();
                respStream.WriteTimeout = REQUEST_WITH_BODY_TIMEOUT;
                respStream.ReadTimeout = REQUEST_WITH_BODY_TIMEOUT;

                // A non-negative ContentLength copies exactly that many bytes; a negative one
                // means the length is unknown.
                if (srcRequest.ContentLength >= 0)
                {
                    proxyRequestStatistics.BytesSent += IoUtils.Copy(srcRequest.RequestStream, respStream, srcRequest.ContentLength);
                }
                else
                {
                    // Chunked transfer encoding
                    var inputStream = srcRequest.TransferEncoding != null && srcRequest.TransferEncoding.Contains("chunked") ? new ChunkedStream(srcRequest.RequestStream) : srcRequest.RequestStream;
                    // Passing -1 copies until the input ends; a chunked body is first unwrapped by
                    // ChunkedStream so only the payload bytes are forwarded.
                    proxyRequestStatistics.BytesSent += IoUtils.Copy(inputStream, respStream, -1);
                }
            }

            return webRequest;
        }

        /// <summary>
        /// Copies HttpRequest headers to the System HttpWebRequest 
        /// </summary>
        /// <param name="srcRequest">HttpRequest</param>
        /// <param name="webRequest">System HttpWebRequest</param>
        public static void CopyRequestHeaders(HttpRequest srcRequest, HttpWebRequest webRequest)
        {
            // These headers are in RESTRICTED_HEADERS and go through typed properties, because
            // HttpWebRequest.Headers.Add rejects them.
            if (srcRequest.Accept != null)
            {
                webRequest.Accept = srcRequest.Accept;
            }

            if (srcRequest.Referer != null)
            {
                webRequest.Referer = srcRequest.Referer;
            }

            if (srcRequest.UserAgent != null && srcRequest.UserAgent.Value != null)
            {
                webRequest.UserAgent = srcRequest.UserAgent.Value;
            }

            if (srcRequest.ContentLength >= 0)
            {
                webRequest.ContentLength = srcRequest.ContentLength;
            }

            if (srcRequest.ContentType != null)
            {
                webRequest.ContentType = srcRequest.ContentType;
            }

            // DateTime.MinValue is treated as "header absent".
            if (srcRequest.IfModifiedSince != DateTime.MinValue)
            {
                webRequest.IfModifiedSince = srcRequest.IfModifiedSince;
            }

            foreach (var headerPair in srcRequest.Headers)
            {
                // RESTRICTED_HEADERS holds lowercase names, so this check relies on the
                // collection's keys being lowercase.
                if (!RESTRICTED_HEADERS.Contains(headerPair.Key))
                {
                    try
                    {
                        // A header that is refused is logged and skipped, so one bad header does
                        // not abort the whole request.
                        webRequest.Headers.Add(headerPair.Value.HeaderName, headerPair.Value.Value);
                    }
                    catch (Exception ex)
                    {
                        Logger.Warn("Cannot add header {0} with value {1} to WebHeadersCollection: {2}", headerPair.Value.HeaderName, headerPair.Value.Value, StringUtils.FormatException(ex));
                    }
                }
            }

            // Range and Expect have their own APIs and need parsing, so they are handled after the
            // generic copy.
            CopyRangeHeader(srcRequest, webRequest);
            CopyExpectHeader(srcRequest, webRequest);
        }

        /// <summary>
        /// Calculates request size in bytes
        /// </summary>
        /// <param name="request">Web request</param>
        /// <returns>Request size in bytes</returns>
        private static long CalculateWebRequestSize(HttpWebRequest request)
        {
            // Rough size: method, path and query, and serialized headers; the host, version and
            // separators are not counted. "GET" and "/a?b=1" add 3 + 6 bytes to the header block.
            return request.Method.Length + request.RequestUri.PathAndQuery.Length + request.Headers.ToByteArray().Length;
        }

        private static void SetHttpProtocolVersion(HttpWebRequest webRequest)
        {
            if (HOSTS_HTTP_1_0 != null && HOSTS_HTTP_1_0.Contains(webRequest.RequestUri.Host))
            {
                webRequest.ProtocolVersion = HttpVersion.Version10;
            }
        }

        /// <summary>
        /// Copies 'Expect' header from HttpRequest to sys HttpWebRequest
        /// </summary>
        /// <param name="srcRequest">Src request</param>
        /// <param name="webRequest">Web request</param>
        private static void CopyExpectHeader(HttpRequest srcRequest, HttpWebRequest webRequest)
        {
            // With no Expect header, 100-continue is turned off on the ServicePoint, which is
            // shared by requests to the same endpoint.
            if (srcRequest.Expect == null)
            {
                webRequest.ServicePoint.Expect100Continue = false;
                return;
            }
            try
            {
                // HttpWebRequest.Expect refuses "100-continue", so any value containing "100"
                // enables it through the ServicePoint instead.
                if (srcRequest.Expect.Contains("100"))
                {
                    webRequest.ServicePoint.Expect100Continue = true;
                }
                else
                {
                    webRequest.Expect = srcRequest.Expect;
                }
            }
            catch (Exception ex)
            {
                Logger.Warn("Exception setting Expect header: {0}", ex);
            }
        }

        /// <summary>
        /// Copies Range header
        /// </summary>
        /// <param name="srcRequest">HttpRequest</param>
        /// <param name="webRequest">webRequest</param>
        private static void CopyRangeHeader(HttpRequest srcRequest, HttpWebRequest webRequest)
        {
            try
            {
                if (srcRequest.Range == null)
                {
                    return;
                }

                // Each value of the raw Range header is parsed separately.
                var httpHeader = srcRequest.Headers["Range"];
                foreach (var s in httpHeader.Values)
                {
                    if (string.IsNullOrEmpty(s))
                    {
                        continue;
                    }

                    // "bytes=500-999" splits into "bytes" and "500-999"; a value without exactly
                    // one '=' is skipped.
                    var parts1 = s.Split(new[] {'='}, StringSplitOptions.RemoveEmptyEntries);
                    if (parts1.Length != 2)
                    {
                        continue;
                    }

                    var rangeType = parts1[0];
                    // A multi-range value like "0-1,5-9" gives three parts and is skipped.
                    var ranges = parts1[1].Split(new[] {'-'}, StringSplitOptions.None);
                    if (ranges.Length != 2)
                    {
                        continue;
                    }

                    // http://en.wikipedia.org/wiki/List_of_HTTP_header_fields#Common_request_fields
                    var rangeStart = NumberUtils.ToInt(ranges[0], -1);
                    var rangeEnd = NumberUtils.ToInt(ranges[1], -1);

                    // Range: bytes=-90
                    // Proxifying this case to the web server
                    if (rangeStart == -1 && rangeEnd > 0)
                    {
                        // "bytes=-90" gives start -1 and end 90, and AddRange with -90 asks for
                        // the last 90 bytes.
                        webRequest.AddRange(rangeType, -1*rangeEnd);
                    }
                    else if (rangeStart > 0 && rangeEnd == -1)
                    {
                        // "bytes=500-" gives start 500 and end -1, asking for byte 500 to the end;
                        // "bytes=0-" matches none of the branches and adds no range.
                        webRequest.AddRange(rangeType, rangeStart);
                    }
                    else if (rangeStart >= 0 && rangeEnd >= 0)
                    {
                        // "bytes=500-999" gives AddRange(bytes, 500, 999).
                        webRequest.AddRange(rangeType, rangeStart, rangeEnd);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Warn("Cannot parse Range header: {0}", ex);
            }
        }
    }
}
