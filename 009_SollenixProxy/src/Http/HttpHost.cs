using System;

namespace Sollenix.Proxy.Http
{
    public class HttpHost
    {
        /// <summary>
	    /// Host
	    /// </summary>
	    private readonly string m_Host;

        /// <summary>
        /// Port
        /// </summary>
        private readonly int m_Port;

        /// <summary>
        /// Creates new <see cref="HttpHost"/>
        /// </summary>
        /// <param name="host">Host name</param>
        /// <param name="port">TCP port</param>
        public HttpHost(String host, int port)
        {
            m_Host = host;
            m_Port = port;
        }
        /// <summary>
		/// Gets host name
		/// </summary>
		public string Host
        {
            get { return m_Host; }
        }

        /// <summary>
        /// Gets target TCP port
        /// </summary>
        public int Port
        {
            get { return m_Port; }
        }

        /// <summary>
        /// Host names are compared ordinally and case-sensitively, so "Example" and "example" on
        /// the same port are different hosts.
        /// </summary>
        protected bool Equals(HttpHost other)
        {
            return string.Equals(m_Host, other.m_Host) && m_Port == other.m_Port;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // With a null host the hash falls back to 0, so the result is just the port.
                return ((m_Host != null ? m_Host.GetHashCode() : 0) * 397) ^ m_Port;
            }
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type must match, so an HttpRemoteEndPoint is never equal to a plain
            // HttpHost with the same host and port.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((HttpHost) obj);
        }
    }
}
