using System.IO;
using System.Net.Sockets;

namespace Sollenix.Http.Server
{
    /// <summary>
    /// What a connector hands to a new server connection: the accepted client and the stream to
    /// talk over (the network stream, or an SSL stream over it for HTTPS connections).
    /// </summary>
    public class ConnectionData
    {
        public ConnectionData(TcpClient localClient, Stream stream, TcpClient remoteClient = null)
        {
            LocalClient = localClient;
            Stream = stream;
            RemoteClient = remoteClient;
        }

        /// <summary>
        /// The client connection accepted by the server.
        /// </summary>
        public TcpClient LocalClient { get; private set; }

        /// <summary>
        /// The stream the request is read from and the response written to.
        /// </summary>
        public Stream Stream { get; private set; }

        /// <summary>
        /// A connection to the remote host that is already open, or null.
        /// </summary>
        public TcpClient RemoteClient { get; private set; }
    }
}
