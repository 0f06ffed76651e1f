using System;
using System.Net.Sockets;
using Sollenix.Commons.IO;
using Sollenix.Commons.Network;
using Sollenix.Commons.Utils;
using System.IO;
using System.Net;

namespace Sollenix.Filter.Proxy
{
    /// <summary>
    /// HTTP/HTTPS remote host class
    /// </summary>
    public class HttpRemoteEndPoint : HttpHost, IDisposable
    {
        /// <summary>
        ///     Remote tcp client
        /// </summary>
        private TcpClient m_RemoteClient;

        /// <summary>
        ///     Remote stream
        /// </summary>
        private CountingStream m_RemoteStream;

        /// <summary>
        /// Time when connection created
        /// </summary>
        private DateTime m_ConnectionTime = DateTime.MinValue;

        /// <summary>
        /// Nothing is opened here; the socket and stream exist only after Connect, so the byte
        /// counters and ConnectionTime read zero until then.
        /// </summary>
        public HttpRemoteEndPoint(string host, int port) : base(host, port)
        { }

        /// <summary>
        /// Total bytes sended from proxy to remote host
        /// </summary>
        public long BytesSent
        {
            get
            {
                // Before Connect the stream is null, so the count is reported as zero instead of
                // throwing.
                if (m_RemoteStream != null)
                {
                    return m_RemoteStream.BytesWritten;
                }
                return 0;
            }
        }

        /// <summary>
        /// Total bytes received from remote host to proxy
        /// </summary>
        public long BytesReceived
        {
            get
            {
                if (m_RemoteStream != null)
                {
                    return m_RemoteStream.BytesRead;
                }
                return 0;
            }
        }

        /// <summary>
        /// Creates connection to remote host
        /// </summary>
        public void Connect()
        {
            // An endpoint connects once; a second call would otherwise leak the first client and
            // stream.
            if (m_RemoteClient != null)
            {
                throw new InvalidOperationException("Endpoint has been already connected");
            }

            var addresses = DnsUtils.ResolveHost(Host);
            // An empty or null result means the host has no usable address, so no socket is
            // created.
            if (addresses == null || addresses.Length == 0)
            {
                throw new InvalidOperationException(String.Format("Dns for {0} could not be resolved", Host));
            }

            // The client is built for the family of the first address, so an IPv6-only host gets
            // an IPv6 socket; only that first address is tried.
            m_RemoteClient = new TcpClient(addresses[0].AddressFamily);
            m_RemoteClient.Connect(addresses[0], Port);
            // All traffic must go through this wrapper for BytesSent and BytesReceived to count
            // it; writing to the raw network stream would bypass the counters.
            m_RemoteStream = new CountingStream(m_RemoteClient.GetStream());
            m_ConnectionTime = DateTime.Now;
        }

        /// <summary>
        /// Gets connection time between proxy and remote host
        /// </summary>
        public int ConnectionTime
        {
            get
            {
                // MinValue marks "never connected" and yields zero. Example: connected 1500 ms ago
                // gives 1500; the cast to int would overflow after roughly 24.8 days.
                return (int)(m_ConnectionTime == DateTime.MinValue ? 0 : DateTime.Now.Subtract(m_ConnectionTime).TotalMilliseconds);
            }
        }

        /// <summary>
        /// Gets remote TCP client
        /// </summary>
        public TcpClient RemoteClient
        {
            get
            {
                return m_RemoteClient;
            }
        }

        /// <summary>
        /// Gets remote stream
        /// </summary>
        public Stream RemoteStream
        {
            get
            {
                return m_RemoteStream;
            }
        }

        /// <summary>
        /// Closes connection for remote host
        /// </summary>
        public void Dispose()
        {
            // Both checks let Dispose run before Connect or run twice without a null reference.
            if (m_RemoteStream != null)
            {
                m_RemoteStream.Dispose();
            }
            if (m_RemoteClient != null)
            {
                m_RemoteClient.Close();
            }
        }
    }
}
