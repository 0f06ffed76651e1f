/*
 * Carries TLS details for one session: the certificate, the protocol version as an int, the cipher
 * name, and ECH and QUIC flags.
 */
using System.Security.Cryptography.X509Certificates;

#nullable disable warnings

namespace Sollenix.Core.Api.ProxyServer.EventArgs
{
    public class TlsInfoEventArgs
    {
        public ulong SessionId { get; set; }
        public X509Certificate2 Certificate { get; set; }
        public int TlsVersion { get; set; }
        public string Cipher { get; set; }
        public bool Ech { get; set; }
        public bool Quic { get; set; }
    }
}
