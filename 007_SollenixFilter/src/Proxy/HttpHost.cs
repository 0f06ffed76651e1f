using System;

namespace Sollenix.Filter.Proxy
{
    /// <summary>
    ///     Represents an http host
    /// </summary>
    public class HttpHost
    {
        /// <summary>
        ///     Http host
        /// </summary>
        private readonly string m_Host;

        /// <summary>
        ///     Port
        /// </summary>
        private readonly int m_Port;

        /// <summary>
        ///     New instance of http host
        /// </summary>
        /// <param name="host">http host</param>
        /// <param name="port">port</param>
        public HttpHost(string host, int port)
        {
            m_Host = host;
            m_Port = port;
        }

        /// <summary>
        ///     Http host
        /// </summary>
        public string Host
        {
            get { return m_Host; }
        }

        /// <summary>
        ///     Port
        /// </summary>
        public int Port
        {
            get { return m_Port; }
        }

        protected bool Equals(HttpHost other)
        {
            // Host names are compared ordinally and case-sensitively, so hosts differing only in
            // letter case are not equal.
            return string.Equals(m_Host, other.m_Host) && m_Port == other.m_Port;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Unchecked lets the multiply by 397 wrap around instead of throwing on overflow;
                // a null host hashes as 0 so it stays consistent with Equals.
                return ((m_Host != null ? m_Host.GetHashCode() : 0) * 397) ^ m_Port;
            }
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Exact runtime type match keeps equality symmetric if a subclass adds fields.
            if (obj.GetType() != GetType()) return false;
            return Equals((HttpHost)obj);
        }
    }
}
