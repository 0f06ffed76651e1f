/*
 * Describes a new connection: session id, source and destination endpoints, an application path, a
 * process id and an ag_protocol_t protocol.
 */
using System.Net;
using static Sollenix.Core.AGApi.AGCApi;

namespace Sollenix.Core.Api.ProxyServer.EventArgs
{
    public class NewConnectionEventArgs
    {
        public ulong SessionId { get; set; }

        public IPEndPoint SrcEndPoint { get; set; }

        public IPEndPoint DstEndPoint { get; set; }

        public string AppPath { get; set; }

        public uint ProcessId { get; set; }

        public ag_protocol_t Protocol { get; set; }
    }
}
