/*
 * Carries a raw DNS message as bytes, with its session id and a 16-bit DNS request id.
 */
namespace Sollenix.Core.Api.ProxyServer.EventArgs
{
    public class DnsMessageEventArgs
    {
        public ulong SessionId { get; set; }

        public ushort DnsRequestId { get; set; }

        public byte[] Data { get; set; }
    }
}
