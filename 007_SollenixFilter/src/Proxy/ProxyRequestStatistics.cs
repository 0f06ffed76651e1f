using System.Net.Sockets;
namespace Sollenix.Filter.Proxy
{
    /// <summary>
    /// Class contains proxy request statistics
    /// </summary>
    public class ProxyRequestStatistics
    {
        /// <summary>
        /// Current instance of HTTP/HTTPS remote end point
        /// </summary>
        private HttpRemoteEndPoint m_EndPoint;
        /// <summary>
        /// Baselines subtracted from the endpoint counters so the figures cover only this request
        /// on a reused connection.
        /// </summary>
        private long m_StartBytesSent;
        private long m_StartBytesReceived;

        /// <summary>
        /// Gets current instance of HTTP/HTTPS remote end point
        /// </summary>
        public HttpRemoteEndPoint EndPoint
        {
            get
            {
                return m_EndPoint;
            }
            set
            {
                m_EndPoint = value;
                // Assigning an endpoint resets the baselines to zero, so the first request reports
                // everything the endpoint has counted so far. Example: endpoint at 5000 bytes sent
                // gives BytesSent 5000.
                m_StartBytesSent = 0;
                m_StartBytesReceived = 0;
            }
        }

        /// <summary>
        /// Gets total bytes sended between proxy and remote end point
        /// </summary>
        public long BytesSent
        {
            get
            {
                if (m_EndPoint != null)
                {
                    // Example: endpoint sent 7000 with baseline 5000 gives 2000 for this request.
                    return m_EndPoint.BytesSent - m_StartBytesSent;
                }
                return 0;
            }
        }

        /// <summary>
        /// Gets total bytes received between proxy and remote end point
        /// </summary>
        public long BytesReceived
        {
            get
            {
                if (m_EndPoint != null)
                {
                    return m_EndPoint.BytesReceived - m_StartBytesReceived;
                }
                return 0;
            }
        }
    }
}
