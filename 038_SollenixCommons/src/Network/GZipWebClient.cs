/*
 * Wraps WebClient so that every request it creates has gzip and deflate decompression turned on,
 * letting callers read decoded bodies. Request headers are set once in the constructor, from the
 * caller's dictionary or from a default Accept plus browser-style User-Agent. Before each request
 * is built, SslUtils.ClearSslCache is called.
 */
using System.Collections.Generic;
using System.Net;
using Sollenix.Commons.Utils;

namespace Sollenix.Commons.Network
{
    public class GZipWebClient : WebClient
    {
        private readonly Dictionary<string, string> m_DefaultHeaders = new Dictionary<string, string>
        {
            { "Accept", "*/*" },
            { "User-Agent", "Mozilla/5.0 (Windows NT 10.0) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/56.0.2924.87 Safari/537.36" },
        };

        public GZipWebClient(Dictionary<string, string> headers = null)
        {
            // A caller's dictionary replaces the defaults entirely rather than merging with them,
            // so an empty dictionary adds no headers.
            headers = headers ?? m_DefaultHeaders;
            InitializeDefaultHeaders(headers);
        }

        private void InitializeDefaultHeaders(Dictionary<string, string> headers)
        {
            foreach (var header in headers)
            {
                Headers.Add(header.Key, header.Value);
            }
        }

        protected override WebRequest GetWebRequest(System.Uri address)
        {
            SslUtils.ClearSslCache();

            var request = base.GetWebRequest(address);

            // Requests that are not HTTP are returned as built, without decompression.
            var httpWebRequest = request as HttpWebRequest;
            if (httpWebRequest != null)
            {
                httpWebRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                
                return httpWebRequest;
            }   
            return request;
        }
    }
}
