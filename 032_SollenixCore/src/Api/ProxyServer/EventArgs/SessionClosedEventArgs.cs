/*
 * Carries a closed session's ID, its open timestamp, the time elapsed at close and the bytes sent
 * and received.
 */
#nullable disable warnings

namespace Sollenix.Core.Api.ProxyServer.EventArgs
{
    public class SessionClosedEventArgs
    {
        public ulong SessionId { get; set; }
        public ulong MsOpenTimestamp { get; set; }
        public ulong MsElapsedOnClose { get; set; }
        public ulong BytesSent { get; set; }
        public ulong BytesReceived { get; set; }
    }
}
