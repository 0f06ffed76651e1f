namespace SolleNix.Utils.Rest
{
    using System.Net;
    using System.Net.Http;

    /// <summary>
    /// Builds the web requests RestClient sends.
    /// </summary>
    public static class HttpTools
    {
        /// <summary>
        /// A request with the method; a body format (RestClient writes JSON from it) makes it a
        /// JSON request. A null proxy keeps the system's default.
        /// </summary>
        public static HttpWebRequest GetRequest(string method, string url, string format, IWebProxy proxy)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            if (format != null)
            {
                request.ContentType = "application/json; charset=utf-8";
            }

            if (proxy != null)
            {
                request.Proxy = proxy;
            }

            return request;
        }

        /// <summary>
        /// A POST request whose headers are those of the multipart content.
        /// </summary>
        public static HttpWebRequest GetRequest(string url, MultipartFormDataContent content, IWebProxy proxy)
        {
            var request = GetRequest("POST", url, null, proxy);
            request.ContentType = content.Headers.ContentType.ToString();
            return request;
        }
    }

    public static class WebRequestUtil
    {
        /// <summary>
        /// The url without its query, so that keys and tokens in it do not reach the log.
        /// </summary>
        public static string FormatUrl(string url)
        {
            int query = url?.IndexOf('?') ?? -1;
            return query < 0 ? url : url.Substring(0, query);
        }
    }
}
