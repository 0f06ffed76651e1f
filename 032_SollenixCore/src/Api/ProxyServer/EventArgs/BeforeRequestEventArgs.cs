/*
 * Mutable property bag describing a request: session and request ids, the URL, host and referer
 * strings, and an HttpHeaders set. Nothing is validated.
 */
namespace Sollenix.Core.Api.ProxyServer.EventArgs
{
    public class BeforeRequestEventArgs
    {
        public ulong SessionId { get; set; }

        public ulong RequestId { get; set; }

        public string Url { get; set; }

        public string Host { get; set; }

        public string Referer { get; set; }

        public HttpHeaders Headers { get; set; }
    }
}
