/*
 * Mutable property bag pairing a session id with a certificate event type and the domain it refers
 * to.
 */
using Sollenix.Core.AGApi;
using static Sollenix.Core.AGApi.AGCApi;

namespace Sollenix.Core.Api.ProxyServer.EventArgs
{
    public class CertificateEventArgs
    {
        public ulong SessionId { get; set; }

        public AGCertificateEventType Type { get; set; }

        public string Domain { get; set; }
    }
}
