using Sollenix.Commons.IO;
using Sollenix.Commons.Utils;
using System;
using System.IO;
using System.Net.Sockets;

namespace Sollenix.Filter.Proxy
{
    /// <summary>
    /// Proxy connection context
    /// </summary>
    public class TcpConnectionContext : IDisposable
    {
        /// <summary>
        /// Local client TCP connection
        /// </summary>
        private readonly TcpClient m_LocalClient;

        /// <summary>
        /// Local client stream
        /// </summary>
        private readonly CountingStream m_LocalStream;

        /// <summary>
        /// Constructor. Creates HTTP proxy connection context
        /// </summary>
        /// <param name="id">Context identifier</param>
        /// <param name="localClient">Local TCP connection instance</param>
        /// <param name="localStream">Local stream</param>
        protected TcpConnectionContext(ulong id, TcpClient localClient, CountingStream localStream)
        {
            // The caller supplies the counting stream; the public constructor wraps the client's
            // own network stream.
            m_LocalClient = localClient;
            m_LocalStream = localStream;
            Id = id;
        }

        /// <summary>
        /// Constructor. Creates HTTP proxy connection context
        /// </summary>
        /// <param name="id">Context identifier</param>
        /// <param name="localClient">Local TCP connection instance</param>
        public TcpConnectionContext(ulong id, TcpClient localClient) : this(id, localClient, new CountingStream(localClient.GetStream()))
        { }

        /// <summary>
        /// Gets increasing id of context (Every TCP connection has own context)
        /// </summary>
        public ulong Id { get; private set; }

        /// <summary>
        /// Gets local client TCP connection
        /// </summary>
        public TcpClient LocalClient
        {
            get
            {
                return m_LocalClient;
            }
        }

        /// <summary>
        /// Gets local client stream
        /// </summary>
        public Stream LocalStream
        {
            get
            {
                return m_LocalStream;
            }
        }

        /// <summary>
        /// Checks connection is closed or not
        /// </summary>
        public bool IsConnected
        {
            get
            {
                // Poll refreshes the socket state, because Connected only reflects the last I/O
                // operation. The wait is 500 microseconds and its result is ignored.
                LocalClient.Client.Poll(500, SelectMode.SelectRead);
                return LocalClient.Connected;
            }
        }

        /// <summary>
        /// Release resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Dispose connection
        /// </summary>
        /// <param name="disposing">Bool indicating whether the managed resources should be disposed</param>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                // Only the client is closed here; the counting stream is not disposed separately.
                // Socket errors on close are logged and swallowed so disposal never throws them.
                LocalClient.Close();
            }
            catch (SocketException ex)
            {
                Logger.Verbose("Error while closing socket: {0}", ex);
            }
        }
    }
}
