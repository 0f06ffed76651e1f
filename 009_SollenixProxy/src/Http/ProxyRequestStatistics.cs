namespace Sollenix.Proxy.Http
{
    /// <summary>
    /// Proxy request statistics (byte send/received)
    /// </summary>
    public class ProxyRequestStatistics
    {
        /// <summary>
		/// Bytes sent, when statistics request was created
		/// </summary>
		private long m_StartBytesSent;

        /// <summary>
        /// Bytes received, when statistics request was created
        /// </summary>
        private long m_StartBytesReceived;

        /// <summary>
        /// Remote endpoint
        /// </summary>
        private HttpRemoteEndPoint m_EndPoint;

        /// <summary>
        /// Gets and sets endpoint to which this objects gathers statistics
        /// </summary>
        public HttpRemoteEndPoint EndPoint
        {
            get { return m_EndPoint; }
            set
            {
                // Start offsets are reset to 0, so the counts are the endpoint's totals since
                // connect, which include earlier keep-alive requests on the same endpoint.
                m_EndPoint = value;
                m_StartBytesSent = 0;
                m_StartBytesReceived = 0;
            }
        }

        /// <summary>
        /// Gets bytes sent to remote endpoint</summary>
        public long BytesSent
        {
            // Example: an endpoint that has written 1200 bytes since connect reports 1200,
            // whichever request the statistics belong to.
            get { return m_EndPoint != null ? m_EndPoint.BytesSent - m_StartBytesSent : 0; }
        }

        /// <summary>
        /// Gets bytes received</summary>
        public long BytesReceived
        {
            get { return m_EndPoint != null ? m_EndPoint.BytesReceived - m_StartBytesReceived : 0; }
        }
    }
}
