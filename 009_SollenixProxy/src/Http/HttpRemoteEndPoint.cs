using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Sollenix.Commons.IO;
using Sollenix.Commons.Network;

namespace Sollenix.Proxy.Http
{
    public class HttpRemoteEndPoint : HttpHost, IDisposable
    {
        /// <summary>
        /// Remote connection tcp client
        /// </summary>
        private TcpClient m_RemoteClient;

        /// <summary>
        /// Remote connection stream
        /// </summary>
        private CountingStream m_RemoteStream;

        /// <summary>
        /// Connection time
        /// </summary>
        private DateTime m_ConnectionTime = DateTime.MinValue;

        /// <summary>
        /// Creates new <see cref="HttpRemoteEndPoint"/>
        /// </summary>
        public HttpRemoteEndPoint(String host, int port) : base(host, port)
        {
        }
        /// <summary>
        /// Gets total bytes sent to remote endpoint (to the destination host)
        /// </summary>
        public long BytesSent
        {
            get { return m_RemoteStream != null ? m_RemoteStream.BytesWritten : 0; }
        }

        /// <summary>
        /// Gets total bytes received bytes from remote endpoint
        /// </summary>
        public long BytesReceived
        {
            get { return m_RemoteStream != null ? m_RemoteStream.BytesRead : 0; }
        }

        /// <summary>
        /// Connects to remote host and port
        /// </summary>
        public void Connect()
        {
            if (m_RemoteClient != null)
            {
                throw new InvalidOperationException("Endpoint has been already connected");
            }

            // Only the first resolved address is tried, with no fallback to the others.
            IPAddress[] addresses = DnsUtils.Resolve(Host);

            if (addresses == null || addresses.Length == 0)
            {
                throw new InvalidOperationException(string.Format("Dns for {0} could not be resolved", Host));
            }

            m_RemoteClient = new TcpClient();
            // Until Connect succeeds, BytesSent and BytesReceived read 0 and ConnectionTime reads
            // 0.
            m_RemoteClient.Connect(addresses[0], Port);
            m_RemoteStream = new CountingStream(m_RemoteClient.GetStream());
            m_ConnectionTime = DateTime.Now;
        }

        /// <summary>
        /// Gets time passed since connection was established
        /// </summary>
        public int ConnectionTime
        {
            get
            {
                // The elapsed time is cast to int milliseconds. It overflows after about 24.8
                // days, far beyond the 10 s TTL check.
                return m_ConnectionTime == DateTime.MinValue ? 0 : (int)DateTime.Now.Subtract(m_ConnectionTime).TotalMilliseconds;
            }
        }

        /// <summary>
        /// Gets remote connection tcp client
        /// </summary>
        public TcpClient RemoteClient
        {
            get { return m_RemoteClient; }
        }

        /// <summary>
        /// Gets remote connection stream
        /// </summary>
        public Stream RemoteStream
        {
            get { return m_RemoteStream; }
        }

        /// <summary>
        /// Disposes all resources
        /// </summary>
        public void Dispose()
        {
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
