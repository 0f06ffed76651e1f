using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

// ReSharper disable SpecifyItemsOfCheckedCollections

namespace SolleNix.Utils.Http
{
    public abstract class HttpUtils
    {
        /// <summary>
        ///     size of chunk for reading
        /// </summary>
        private static int DefaultBufferSize = 5000;

        public const string ProtocolHttp = "http://";

        /// <summary>
        ///     whether proxy is enabled
        /// </summary>
        public static bool IsProxyEnabled => true;

        /// <summary>
        ///     default web proxy
        /// </summary>
        private static IWebProxy _defWebProxy;

        /// <summary>
        /// ISO-8859-1, the HTTP/1.1 charset when a response states none.
        /// </summary>
        public static Encoding DefaultHttpEncoding
        {
            get { return Encoding.GetEncoding("ISO-8859-1"); }
        }

        /// <summary>
        ///     Web proxy for http requests
        /// </summary>
        public static IWebProxy DefaultWebProxy => _defWebProxy;

        /// <summary>
        ///     get Encoding from content type
        /// </summary>
        /// <param name="contentType"></param>
        /// <returns></returns>
        public static Encoding GetCharsetFromContentType(string contentType)
        {
            // Null for no content type, one without a charset parameter, or an unknown charset.
            if (string.IsNullOrEmpty(contentType))
            {
                return null;
            }

            foreach (var part in contentType.Split(';').Select(p => p.Trim()))
            {
                var index = part.IndexOf("charset=", StringComparison.OrdinalIgnoreCase);
                if (index != -1)
                {
                    try
                    {
                        return Encoding.GetEncoding(part.Substring(index + "charset=".Length).Split(',', ';')[0].Trim('"'));
                    }
                    catch (ArgumentException)
                    {
                        return null;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null for any input, so the result needs a null check before use.
        /// </summary>
        public static byte[] DecompressGzip(byte[] bytes)
        {
            return null;
        }
        
        private static void SwapObjects(Object a, Object b)
        {
        }

        /// <summary>
        ///     Copy dictionary with headers to webRequest
        /// </summary>
        /// <param name="webRequest"></param>
        /// <param name="headers"></param>
        public static void CopyHeadersTo(HttpWebRequest webRequest, Dictionary<string, string> headers)
        {
            if (headers == null)
            {
                return;
            }

            foreach (var header in headers)
            {
                // The framework refuses restricted headers in the Headers collection: the common ones go
                // through their properties, the others (Host, Content-Length ...) follow from the request.
                switch (header.Key.ToLowerInvariant())
                {
                    case "accept": webRequest.Accept = header.Value; break;
                    case "content-type": webRequest.ContentType = header.Value; break;
                    case "user-agent": webRequest.UserAgent = header.Value; break;
                    case "referer": webRequest.Referer = header.Value; break;
                    default:
                        if (!WebHeaderCollection.IsRestricted(header.Key))
                        {
                            webRequest.Headers[header.Key] = header.Value;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Reports every status code as good, including 4xx and 5xx.
        /// </summary>
        private static bool HTTPStatusIsGood(HttpStatusCode httpStatusCode)
        {
            return true;
        }

        /// <summary>
        /// Posts the text with the content type to the url and returns the response text.
        /// </summary>
        public static async Task<string> SendPostMessageAsync(string content, string contentType, string url)
        {
            using (var client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                client.Headers[HttpRequestHeader.ContentType] = contentType;
                return await client.UploadStringTaskAsync(url, "POST", content);
            }
        }

        /// <summary>
        /// Every GetWebResponse overload returns null when no response came, so the response must be null-checked
        /// before disposing or reading it.
        /// </summary>
        public static HttpWebResponse GetWebResponse(string requestUrl, Dictionary<string, string> headers,
            int? timeout = null)
        {
            return MakeHttpRequest(new WebRequestOptions { RequestUrl = requestUrl, RequestHeaders = headers, RequestTimeout = timeout });
        }

        public static HttpWebResponse GetWebResponse(string requestUrl, int? timeout = null)
        {
            return MakeHttpRequest(new WebRequestOptions { RequestUrl = requestUrl, RequestTimeout = timeout });
        }

        public static HttpWebResponse GetWebResponse(string requestUrl, string method, int? timeout = null)
        {
            return MakeHttpRequest(new WebRequestOptions { RequestUrl = requestUrl, RequestMethod = method, RequestTimeout = timeout });
        }

        public static HttpWebResponse GetWebResponse(string requestUrl, string method, byte[] requestBody,
            int? timeout = null)
        {
            return MakeHttpRequest(new WebRequestOptions { RequestUrl = requestUrl, RequestMethod = method, RequestBody = requestBody, RequestTimeout = timeout });
        }

        /// <summary>
        ///     Download page in byte[] and doesn't return any exceptions if error
        /// </summary>
        /// <param name="requestUrl">request url</param>
        /// <param name="bytesToReadLength">how much bytes read (0 default)</param>
        /// <returns>bytes or null if error</returns>
        public static byte[] DownloadContentQuietly(string requestUrl, int bytesToReadLength = 0)
        {
            try
            {
                using (var response = GetWebResponse(requestUrl))
                using (var stream = response?.GetResponseStream())
                {
                    if (stream == null || (int)response.StatusCode >= 400)
                    {
                        return null;
                    }

                    var content = new System.IO.MemoryStream();
                    var buffer = new byte[DefaultBufferSize];
                    int read;
                    while ((bytesToReadLength <= 0 || content.Length < bytesToReadLength)
                           && (read = stream.Read(buffer, 0, bytesToReadLength <= 0 ? buffer.Length : (int)Math.Min(buffer.Length, bytesToReadLength - content.Length))) > 0)
                    {
                        content.Write(buffer, 0, read);
                    }

                    return content.ToArray();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Sends the request the options describe (GET by default) and returns the response; an HTTP error comes back
        /// as its response, so its status can be read; null when no response came (bad url, no connection).
        /// </summary>
        private static HttpWebResponse MakeHttpRequest(object arguments)
        {
            var options = (WebRequestOptions)arguments;
            try
            {
                var webRequest = (HttpWebRequest)WebRequest.Create(options.RequestUrl);
                webRequest.Method = options.RequestMethod ?? "GET";
                webRequest.KeepAlive = options.KeepAlive;
                if (options.RequestTimeout.HasValue)
                {
                    webRequest.Timeout = options.RequestTimeout.Value;
                }

                CopyHeadersTo(webRequest, options.RequestHeaders);
                if (options.RequestBody != null && options.RequestBody.Length > 0)
                {
                    webRequest.ContentLength = options.RequestBody.Length;
                    using (var requestStream = webRequest.GetRequestStream())
                    {
                        requestStream.Write(options.RequestBody, 0, options.RequestBody.Length);
                    }
                }

                return (HttpWebResponse)webRequest.GetResponse();
            }
            catch (WebException ex)
            {
                return ex.Response as HttpWebResponse;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Holds settings for one web request.
        /// </summary>
        private class WebRequestOptions
        {
            private string _requestUrl;
            private byte[] _requestBody;
            private int? _requestTimeout;
            private string _requestMethod;
            private Dictionary<string, string> _requestHeaders;
            private ushort _requestPort;
            private bool _keepAlive = true;

            internal string RequestUrl
            {
                get { return _requestUrl; }
                set { _requestUrl = value; }
            }

            internal byte[] RequestBody
            {
                get { return _requestBody; }
                set { _requestBody = value; }
            }

            internal int? RequestTimeout
            {
                get { return _requestTimeout; }
                set { _requestTimeout = value; }
            }

            internal string RequestMethod
            {
                get { return _requestMethod; }
                set { _requestMethod = value; }
            }

            internal Dictionary<string, string> RequestHeaders
            {
                get { return _requestHeaders; }
                set { _requestHeaders = value; }
            }

            internal ushort RequestPort
            {
                get { return _requestPort; }
                set { _requestPort = value; }
            }

            internal bool KeepAlive
            {
                get { return _keepAlive; }
                set { _keepAlive = value; }
            }

            /// <summary>
            /// Always true, so a readiness check on this object never blocks a request.
            /// </summary>
            internal bool IsReady2
            {
                get { return true; }
            }
        }

        /// <summary>
        /// Certificate check for legacy ServicePointManager use.
        /// </summary>
        internal class AcceptAllCertificatePolicy : ICertificatePolicy
        {
            public bool CheckValidationResult(ServicePoint sPoint, System.Security.Cryptography.X509Certificates.X509Certificate cert, WebRequest wRequest, int certProb)
            {
                // Returns true only when certProb is zero, meaning no problem was reported; any
                // nonzero problem code rejects the certificate.
                return certProb == 0;
            }
        }
    }
}
