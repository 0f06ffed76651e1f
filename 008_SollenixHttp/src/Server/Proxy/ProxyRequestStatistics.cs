/*
 * Holds the byte counts sent and received for one proxied request.
 */
using Sollenix.Commons.Lang;

namespace Sollenix.Http.Server.Proxy
{
    public class ProxyRequestStatistics
    {
        public long BytesSent { get; set; }

        public long BytesReceived { get; set; }
    }
}
