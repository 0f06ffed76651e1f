/*
 * A TinyMessenger message that carries one connection's filtering verdict with what identifies the
 * connection: transport and application-layer protocol, remote end point, process name and id, and
 * the connection id. The constructor sets every value once, and the private setters let
 * subscribers only read them, so each subscriber sees the same state the publisher passed in.
 */
using System.Net;
using System.Net.Sockets;
using Sollenix.Filter.Rules;
using TinyMessenger;

namespace Sollenix.Filter
{
    /// <summary>
    /// Published once a connection got its filtering verdict (see FilteringServiceLocator.PublishConnectionProcessedMessage).
    /// </summary>
    public class ConnectionProcessedMessage : ITinyMessage
    {
        public ConnectionProcessedMessage(object sender, ConnectionFilteringFlag connectionFilteringFlag, ProtocolType transportProtocolType,
            AppLayerProtocolType appLayerProtocolType, IPEndPoint remoteEndPoint, string appName, uint processId, ulong id, UrlFilterRule rule = null)
        {
            Sender = sender;
            ConnectionFilteringFlag = connectionFilteringFlag;
            TransportProtocolType = transportProtocolType;
            AppLayerProtocolType = appLayerProtocolType;
            RemoteEndPoint = remoteEndPoint;
            AppName = appName;
            ProcessId = processId;
            Id = id;
            Rule = rule;
        }

        public object Sender { get; private set; }

        public ConnectionFilteringFlag ConnectionFilteringFlag { get; private set; }

        public ProtocolType TransportProtocolType { get; private set; }

        public AppLayerProtocolType AppLayerProtocolType { get; private set; }

        public IPEndPoint RemoteEndPoint { get; private set; }

        public string AppName { get; private set; }

        public uint ProcessId { get; private set; }

        public ulong Id { get; private set; }

        /// <summary>
        /// Null when the publisher passes no url rule, because the constructor's rule parameter
        /// defaults to null.
        /// </summary>
        public UrlFilterRule Rule { get; private set; }
    }
}
