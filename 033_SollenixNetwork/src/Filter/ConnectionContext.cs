using Sollenix.Filter.Http;
using Sollenix.Logging;
using Sollenix.Network.Http;
using Sollenix.Settings;
using Connection = Sollenix.Filter.Http.Connection;

namespace Sollenix.Network.Filter
{
    /// <summary>
    /// Holds one filtered connection's state. Every member except LastResponse is set once in the
    /// constructor and is readonly, so one context always refers to the same configuration,
    /// connection and four streams for its whole life.
    /// </summary>
    public class ConnectionContext
    {
        /// <summary>
        /// Filter configuration
        /// </summary>
        private readonly DriverConfiguration m_Configuration;

        /// <summary>
        /// Connection information
        /// </summary>
        private readonly Connection m_Connection;

        /// <summary>
        /// Filtered stream (will write to local)
        /// </summary>
        private readonly ConnectionWriteStream m_LocalFilteredStream;

        /// <summary>
        /// Local stream (stream that reads from local network)
        /// </summary>
        private readonly ConnectionReadStream m_LocalStream;

        /// <summary>
        /// Filtered stream (will write to remote)
        /// </summary>
        private readonly ConnectionWriteStream m_RemoteFilteredStream;

        /// <summary>
        /// Remote stream (stream that reads from remote network)
        /// </summary>
        private readonly ConnectionReadStream m_RemoteStream;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="configuration">Driver configuration</param>
        /// <param name="connection">Connection</param>
        /// <param name="localStream">Local stream</param>
        /// <param name="remoteStream">Remote stream</param>
        /// <param name="localFilteredStream">Filtered local stream</param>
        /// <param name="remoteFilteredStream">Filtered remote stream</param>
        public ConnectionContext(DriverConfiguration configuration, Connection connection, 
                                 ConnectionReadStream localStream, ConnectionReadStream remoteStream, 
                                 ConnectionWriteStream localFilteredStream, ConnectionWriteStream remoteFilteredStream)
        {
            // Arguments are stored as given, with no null checks, so a null argument only shows up
            // later when the matching property is used.
            m_Configuration = configuration;
            m_Connection = connection;
            // Read and write streams are paired across sides: data read from LocalStream is meant
            // for RemoteFilteredStream, and data read from RemoteStream is meant for
            // LocalFilteredStream. Swapping two arguments of the same type still compiles but
            // sends data the wrong way.
            m_LocalStream = localStream;
            m_RemoteStream = remoteStream;
            m_LocalFilteredStream = localFilteredStream;
            m_RemoteFilteredStream = remoteFilteredStream;
        }

        /// <summary>
        /// Last received HTTP response (used in chunked mode)
        /// </summary>
        public Sollenix.Filter.Http.HttpResponse LastResponse { get; set; }

        /// <summary>
        /// Filter configuration
        /// </summary>
        public DriverConfiguration Configuration { get { return m_Configuration; } }

        /// <summary>
        /// Connection information
        /// </summary>
        public Connection Connection { get { return m_Connection; } }

        /// <summary>
        /// Local stream (will read from local network)
        /// </summary>
        public ConnectionReadStream LocalStream { get { return m_LocalStream; } }

        /// <summary>
        /// Remote stream (will read from remote network)
        /// </summary>
        public ConnectionReadStream RemoteStream { get { return m_RemoteStream; } }

        /// <summary>
        /// Filtered stream (will write to local)
        /// </summary>
        public ConnectionWriteStream LocalFilteredStream { get { return m_LocalFilteredStream; } }

        /// <summary>
        /// Filtered stream (will write to remote)
        /// </summary>
        public ConnectionWriteStream RemoteFilteredStream { get { return m_RemoteFilteredStream; } }
    }
}
