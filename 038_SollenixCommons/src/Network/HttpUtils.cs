using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Sollenix.Commons.IO;
using Ionic.Zlib;
using Sollenix.Commons.Utils;
using Microsoft.Win32;
using SolleNix.Utils.Extensions;
using SolleNix.Utils.Network;

namespace Sollenix.Commons.Network
{
    /// <summary>
    /// Class contains methods for working with HTTP.
    /// </summary>
    public static class HttpUtils
    {
        #region Consts

        private const string PROXY_SETTINGS_KEY = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings";
        private const string PROXY_ENABLE = "ProxyEnable";

        #endregion

        #region Fields

        /// <summary>
        /// Default web proxy
        /// </summary>
        private static IWebProxy m_DefaultWebProxy;

        #endregion

        #region Public properties

        /// <summary>
        /// Checks if IE proxy setting is enabled
        /// </summary>
        public static bool IsProxyEnabled
        {
            get
            {
                try
                {
                    var registryKey = Registry.CurrentUser.OpenSubKey(PROXY_SETTINGS_KEY);
                    if (registryKey != null)
                    {
                        // The cast throws if the value is not a DWORD. The catch then reports the
                        // proxy as disabled. A missing key or value also counts as disabled.
                        var proxyEnabledVal = (int)registryKey.GetValue(PROXY_ENABLE, 0);
                        return proxyEnabledVal == 1;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Warn("Error while checking if proxy is enabled: {0}", ex);
                }
                return false;
            }
        }

        /// <summary>
        /// Default encoding: Latin-1
        /// </summary>
        public static Encoding DefaultHttpEncoding
        {
            // A new lookup is made on every call. ISO-8859-1 is the HTTP/1.1 default charset when
            // none is stated.
            get { return Encoding.GetEncoding("ISO-8859-1"); }
        }

        /// <summary>
        /// Default web proxy
        /// </summary>
        public static IWebProxy DefaultWebProxy
        {
            // The value is created lazily without locking, so two threads may each build an
            // instance; one of them is then kept.
            get { return m_DefaultWebProxy ?? (m_DefaultWebProxy = new DefaultWebProxy()); }
        }

        #endregion

        #region Tools

        /// <summary>
        /// Gets encoding from http content type header
        /// </summary>
        /// <param name="contentType">Content type header</param>
        /// <returns>Encoding or null</returns>
        public static Encoding GetCharsetFromContentType(string contentType)
        {
            try
            {
                if (string.IsNullOrEmpty(contentType))
                {
                    return null;
                }

                var parts = contentType.Split(';');
                foreach (var part in parts)
                {
                    var part2 = part.Trim();
                    // The search uses lowercase for matching, but the substring is taken from the
                    // original text, so the encoding name keeps its case. The 8 is the length of
                    // "charset=". For example, "text/html; Charset=UTF-8" gives "UTF-8".
                    var index = part2.ToLower().IndexOf("charset=", StringComparison.Ordinal);
                    if (index != -1)
                    {
                        var charSet = part2.Substring(index + 8);
                        // This cuts off any trailing list item or parameter after the name. Quotes
                        // around the name are not removed.
                        var encodingName = charSet.Split(',', ';')[0];
                        var encoding = StringUtils.GetEncoding(encodingName, null);
                        return encoding;
                    }
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// True when the encoding writes the ASCII characters of HTML markup as single bytes of
        /// the same value, so the byte-wise HTML filter can work on the page.
        /// </summary>
        public static bool IsSingleByteSupported(Encoding encoding)
        {
            const string markup = "<>/=\"' abcdefghijklmnopqrstuvwxyz";
            var bytes = encoding.GetBytes(markup);
            if (bytes.Length != markup.Length)
            {
                return false;
            }

            for (var i = 0; i < bytes.Length; i++)
            {
                if (bytes[i] != markup[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Requests send their body at once instead of waiting for "100 Continue".
        /// </summary>
        public static void DisableExpect100Continue()
        {
            ServicePointManager.Expect100Continue = false;
        }

        /// <summary>
        /// Idle keep-alive connections are closed after this many milliseconds.
        /// </summary>
        public static void SetKeepAliveTimeout(int timeoutMs)
        {
            ServicePointManager.MaxServicePointIdleTime = timeoutMs;
        }

        /// <summary>
        /// Decompresses bytes with GZIP (if needed).
        /// If failed - returns the original sequence
        /// </summary>
        /// <param name="bytes">Byte array</param>
        /// <returns>Decompressed byte array</returns>
        public static byte[] DecompressGzip(this byte[] bytes)
        {
            try
            {
                // Input that is not gzip, or a gzip stream that is cut short, makes the read
                // throw. The unchanged input is then returned, so callers can pass bytes whether
                // or not they are compressed.
                using (var memoryStream = new MemoryStream(bytes, false))
                {
                    memoryStream.Position = 0;
                    using (var gzipStream = new GZipStream(memoryStream, CompressionMode.Decompress, false))
                    {
                        var result = gzipStream.ReadToEnd(-1L);
                        return result;
                    }
                }
            }
            catch
            {
                return bytes;
            }
        }

        /// <summary>
        /// Copies HTTP headers from current context request
        /// </summary>
        /// <param name="webRequest">Request to copy headers for</param>
        /// <param name="headerCollection">HTTP Header collection</param>
        private static void CopyHeadersTo(HttpWebRequest webRequest, WebHeaderCollection headerCollection)
        {
            try
            {
                if (headerCollection == null)
                {
                    return;
                }

                var accept = headerCollection[HttpRequestHeader.Accept];
                var connection = headerCollection[HttpRequestHeader.Connection];
                var contentLength = headerCollection[HttpRequestHeader.ContentLength];
                var contentType = headerCollection[HttpRequestHeader.ContentType];
                var date = headerCollection[HttpRequestHeader.Date];
                var expect = headerCollection[HttpRequestHeader.Expect];
                var host = headerCollection[HttpRequestHeader.Host];
                var ifModifiedSince = headerCollection[HttpRequestHeader.IfModifiedSince];
                var referer = headerCollection[HttpRequestHeader.Referer];
                var transferEncoding = headerCollection[HttpRequestHeader.TransferEncoding];
                var userAgent = headerCollection[HttpRequestHeader.UserAgent];

                // The framework rejects restricted headers set through the Headers collection, so
                // they are taken out here and set through the matching properties below. Range is
                // removed and never restored, so a Range value from the caller is dropped.
                headerCollection.Remove(HttpRequestHeader.Accept);
                headerCollection.Remove(HttpRequestHeader.Connection);
                headerCollection.Remove(HttpRequestHeader.ContentLength);
                headerCollection.Remove(HttpRequestHeader.ContentType);
                headerCollection.Remove(HttpRequestHeader.Date);
                headerCollection.Remove(HttpRequestHeader.Expect);
                headerCollection.Remove(HttpRequestHeader.Host);
                headerCollection.Remove(HttpRequestHeader.IfModifiedSince);
                headerCollection.Remove(HttpRequestHeader.Range);
                headerCollection.Remove(HttpRequestHeader.Referer);
                headerCollection.Remove(HttpRequestHeader.TransferEncoding);
                headerCollection.Remove(HttpRequestHeader.UserAgent);

                // This must run after the removals above. Assigning a collection that still holds
                // a restricted header throws, and the catch would then skip every header.
                webRequest.Headers = headerCollection;

                if (!string.IsNullOrEmpty(accept))
                {
                    webRequest.Accept = accept;
                }
                if (!string.IsNullOrEmpty(connection))
                {
                    // A Connection value containing "keep-alive" is mapped to the KeepAlive
                    // property instead of being sent as text.
                    if (connection.ContainsIgnoreCase("keep-alive"))
                    {
                        webRequest.KeepAlive = true;
                    }
                    else
                    {
                        webRequest.KeepAlive = false;
                        // The framework throws when Connection is set to "close". Turning
                        // KeepAlive off already produces that behaviour.
                        if (!connection.ContainsIgnoreCase("close")) //Connection: close - prohibited
                        {
                            webRequest.Connection = connection;
                        }
                    }
                }
                if (!string.IsNullOrEmpty(contentLength))
                {
                    // A value that is not a number throws here. The catch logs it and skips every
                    // header after this one.
                    webRequest.ContentLength = long.Parse(contentLength);
                }
                if (!string.IsNullOrEmpty(contentType))
                {
                    webRequest.ContentType = contentType;
                }
                DateTime dtDate;
                if (!string.IsNullOrEmpty(date) && DateTime.TryParse(date, out dtDate))
                {
                    webRequest.Date = dtDate;
                }
                // The framework refuses "100-continue" through this property, so that value is
                // dropped. Other Expect values pass through unchanged.
                if (!string.IsNullOrEmpty(expect) && !expect.ContainsIgnoreCase("100-continue")) //Cannot modify the value of the Expect header to '100-continue'
                {
                    webRequest.Expect = expect;
                }
                if (!string.IsNullOrEmpty(host))
                {
                    webRequest.Host = host;
                }
                DateTime dtIfModifiedSince;
                if (!string.IsNullOrEmpty(ifModifiedSince) && DateTime.TryParse(ifModifiedSince, out dtIfModifiedSince))
                {
                    webRequest.IfModifiedSince = dtIfModifiedSince;
                }
                if (!string.IsNullOrEmpty(referer))
                {
                    webRequest.Referer = referer;
                }
                if (!string.IsNullOrEmpty(transferEncoding))
                {
                    if (transferEncoding.ContainsIgnoreCase("chunked"))
                    {
                        //SendChunked means that request can be sent using chunked transfer encoding
                        webRequest.SendChunked = true;
                    }
                    else
                    {
                        // Setting TransferEncoding requires SendChunked to be true, so this
                        // assignment throws into the catch. Only chunked encoding can be applied.
                        webRequest.SendChunked = false;
                        webRequest.TransferEncoding = transferEncoding;
                    }
                }
                if (!string.IsNullOrEmpty(userAgent))
                {
                    webRequest.UserAgent = userAgent;
                }
            }
            catch (Exception ex)
            {
                Logger.Warn("Cannot copy headers as WebHeaderCollection: {0}", ex);
            }
        }

        /// <summary>
        /// Copies HTTP headers from current context request
        /// </summary>
        /// <param name="webRequest">Request to copy headers for</param>
        /// <param name="headers">Http headers dictionary</param>
        public static void CopyHeadersTo(HttpWebRequest webRequest, Dictionary<string, string> headers)
        {
            try
            {
                var headerCollection = new WebHeaderCollection();
                // A duplicate key cannot occur in a dictionary. Add still throws for names the
                // collection rejects, and a null dictionary also ends up in the catch, so no
                // headers are copied at all.
                foreach (var header in headers)
                {
                    headerCollection.Add(header.Key, header.Value);
                }
                CopyHeadersTo(webRequest, headerCollection);
            }
            catch (Exception ex)
            {
                Logger.Warn("Cannot copy headers as dictionary: {0}", ex);
            }
        }

        /// <summary>
        /// Gets whether state code is HTTP redirect or not
        /// </summary>
        /// <param name="code">HTTP status code</param>
        /// <returns>True if response is HTTP 3xx</returns>
        private static bool IsRedirect(HttpStatusCode code)
        {
            return code == HttpStatusCode.MovedPermanently
                || code == HttpStatusCode.Moved
                || code == HttpStatusCode.Found
                || code == HttpStatusCode.Redirect
                || code == HttpStatusCode.SeeOther
                || code == HttpStatusCode.RedirectMethod
                || code == HttpStatusCode.TemporaryRedirect
                || code == HttpStatusCode.RedirectKeepVerb;
        }

        #endregion

        private class GetWebResponseParam
        {
            #region Consts

            /// <summary>
            /// Maximum redirects count
            /// </summary>
            internal const ushort MAX_REDIRECT_COUNT = 5;

            #endregion

            #region Public properties

            /// <summary>
            /// Request URL
            /// </summary>
            internal string RequestUrl { get; set; }

            /// <summary>
            /// Http headers collection
            /// </summary>
            internal Dictionary<string, string> Headers { get; set; }

            /// <summary>
            /// Redirect counter
            /// </summary>
            internal ushort RedirectCounter { get; set; }

            /// <summary>
            /// Gets or sets and value indicating whether need to return http webResponse when exception is occured
            /// </summary>
            internal bool ExtractResponseFromWebExceptions { get; set; }

            /// <summary>
            /// Gets whether redirect limit is reached or not
            /// </summary>
            internal bool RedirectCountLimitReached
            {
                // The first request runs with counter 0 and each followed redirect adds 1, so up
                // to 6 redirects are followed; only a 3xx reached once the counter is 6 stops the
                // chain with null.
                get { return RedirectCounter > MAX_REDIRECT_COUNT; }
            }

            #endregion
        }

        /// <summary>
        /// Allows for validation of SSL server certificates.
        /// </summary>
        internal class AcceptAllCertificatePolicy : ICertificatePolicy
        {
            public bool CheckValidationResult(ServicePoint sPoint, X509Certificate cert, WebRequest wRequest, int certProb)
            {
                // Only certificates with no reported problem are accepted, despite the class name.
                return certProb == 0;
            }
        }

        #region Public methods

        /// <summary>
        /// Gets http webResponse
        /// </summary>
        /// <param name="requestUrl">Request URL</param>
        /// <param name="headers">Headers</param>
        /// <returns>Returns HttpWebResponse</returns>
        public static HttpWebResponse GetWebResponse(string requestUrl, Dictionary<string, string> headers)
        {
            var result = GetWebResponse(new GetWebResponseParam
            {
                RequestUrl = requestUrl,
                ExtractResponseFromWebExceptions = true,
                Headers = headers
            });
            return result;
        }

        /// <summary>
        /// Gets http webResponse
        /// </summary>
        /// <param name="requestUrl">Request URL</param>
        /// <returns>Returns HttpWebResponse</returns>
        public static HttpWebResponse GetWebResponse(string requestUrl)
        {
            var result = GetWebResponse(new GetWebResponseParam
                {
                    RequestUrl = requestUrl,
                    ExtractResponseFromWebExceptions = false
                }
            );
            return result;
        }

        /// <summary>
        /// Downloads content from the specified <see cref="requestUrl"/> (doesn't rethrow exception)
        /// </summary>
        /// <param name="requestUrl">URL of the client's Internet resource to send an request to</param>
        /// <returns>request content (or <c>null</c>)</returns>
        public static byte[] DownloadContentQuietly(string requestUrl)
        {
            try
            {
                // Disposing the response also closes its stream, so the content must be read
                // before this block ends.
                using (var webResponse = GetWebResponse(requestUrl))
                {
                    if (webResponse == null)
                    {
                        Logger.Verbose("An error occured while downloading content from the {0}: webResponse is null",requestUrl);
                        return null;
                    }

                    var responseStream = webResponse.GetResponseStream();

                    if (responseStream == null)
                    {
                        Logger.Verbose("An error occured while downloading content from the {0}: responseStream is null", requestUrl);
                        return null;
                    }

                    // ContentLength is -1 when the server sends no length, so the read then runs
                    // until the stream ends.
                    var content = responseStream.ReadToEndQuietlyWithoutUtf8BOM(webResponse.ContentLength);

                    return content;
                }
            }
            catch(Exception e)
            {
                Logger.Verbose("An error occured while downloading content from the {0}: {1}", requestUrl,e);
                return null;
            }
        }

        /// <summary>
        /// Gets http webResponse
        /// </summary>
        /// <param name="responseParams">GetWebResponseParam object</param>
        /// <returns>Returns HttpWebResponse</returns>
        private static HttpWebResponse GetWebResponse(GetWebResponseParam responseParams)
        {
            try
            {
                var requestUrl = responseParams.RequestUrl;
                var headers = responseParams.Headers;

                var webRequest = (HttpWebRequest)WebRequest.Create(requestUrl);
                if (headers == null)
                {
                    // With no headers given, the request is sent with a browser-like Accept and
                    // User-Agent, since some servers refuse requests without them.
                    headers = new Dictionary<string, string>
                        {
                            { "Accept", "*/*" },
                            {
                                "User-Agent",
                                "Mozilla/5.0 (Windows NT 10.0) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/56.0.2924.87 Safari/537.36"
                            }
                        };
                }
                CopyHeadersTo(webRequest, headers);
                webRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                webRequest.Method = "GET";
                webRequest.Proxy = GlobalProxy.Instance;
                // Redirects are followed by hand below so the redirect limit, the proxy and the
                // copied headers apply to every hop instead of the framework's own redirect
                // handling.
                webRequest.AllowAutoRedirect = false;
                var webResponse = (HttpWebResponse)webRequest.GetResponse();
                if (IsRedirect(webResponse.StatusCode))
                {
                    if (responseParams.RedirectCountLimitReached)
                    {
                        Logger.Verbose("Too many redirects. The limit is {0}", GetWebResponseParam.MAX_REDIRECT_COUNT);
                        return null;
                    }
                    var redirLocation = webResponse.Headers[HttpResponseHeader.Location];
                    // A redirect with no Location header is not followed. The 3xx response itself
                    // is returned to the caller.
                    if (!string.IsNullOrEmpty(redirLocation))
                    {
                        responseParams.RequestUrl = redirLocation;
                        responseParams.RedirectCounter++;
                        // The same parameter object is reused, so the headers and the
                        // ExtractResponseFromWebExceptions flag carry over to every hop. The 3xx
                        // response is not disposed before the next request is sent.
                        return GetWebResponse(responseParams);
                    }
                }

                // A 204 returns null only to callers that did not pass headers. Callers that did
                // pass headers get the response object even when it has no body.
                if (webResponse.StatusCode == HttpStatusCode.NoContent && !responseParams.ExtractResponseFromWebExceptions)
                {
                    return null;
                }

                return webResponse;
            }
            catch (WebException exception)
            {
                // With this flag set, a 4xx or 5xx answer comes back as its response object rather
                // than null, so the caller can read the status and body. A timeout or DNS failure
                // has no response, so the caller gets null in those cases too.
                if (responseParams.ExtractResponseFromWebExceptions)
                {
                    var httpWebResponse = (exception.Response as HttpWebResponse);
                    return httpWebResponse;
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion
    }
}
