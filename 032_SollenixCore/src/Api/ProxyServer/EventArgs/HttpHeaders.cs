/*
 * Header set for one HTTP message: a field map plus request-line parts (method, scheme, authority,
 * path) and status-line parts, with a body flag.
 */
using System.Collections.Generic;
using static Sollenix.Core.AGApi.http_header;

namespace Sollenix.Core.Api.ProxyServer.EventArgs
{
    public class HttpHeaders
    {
        /// <summary>
        /// Dictionary keys are unique, so a header name repeated in a message can keep only one
        /// value here.
        /// </summary>
        public Dictionary<string, string> Fields { get; set; }

        public string Path { get; set; }

        public HttpVersion HttpVersion { get; set; }

        public int StatusCode { get; set; }

        public string StatusString { get; set; }

        public string Method { get; set; }

        public string Scheme { get; set; }

        public string Authority { get; set; }

        public bool HasBody { get; set; }
    }
}
