namespace Sollenix.Core.Api.Driver
{
    /// <summary>
    /// Class DnsProxyPorts contains ports where DNS proxy listens.
    /// </summary>
    public class DnsProxyPorts
    {
        /// <summary>
        /// Gets empty DNS proxy ports object
        /// </summary>
        public static DnsProxyPorts Empty
        {
            // A fresh instance with every port set to 0 is returned on each access, so callers
            // cannot change a shared empty value.
            get { return new DnsProxyPorts(); }
        }

        /// <summary>
        /// Gets or sets ipv4 tcp.
        /// </summary>
        public ushort Tcp4 { get; set; }

        /// <summary>
        /// Gets or sets ipv6 tcp.
        /// </summary>
        public ushort Tcp6 { get; set; }

        /// <summary>
        /// Gets or sets port for ipv4 Encrypted Client Hello (EHC) support.
        /// </summary>
        public ushort Tcp4ForEch { get; set; }

        /// <summary>
        /// Gets or sets ipv4 and ipv6 udp.
        /// </summary>
        public ushort Udp { get; set; }

        /// <summary>
        /// Is ports is empty.
        /// </summary>
        /// <returns>Whether object is empty</returns>
        public bool IsEmpty()
        {
            // The object counts as empty only when all four ports are 0.
            return Empty.Equals(this);          
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return string.Format("{{Tcp4:{0}, Tcp6:{1}, Udp:{2}, Tcp4ForEch:{3}}}", 
                Tcp4, Tcp6, Udp, Tcp4ForEch);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type is compared, so an instance of a derived class never equals a
            // DnsProxyPorts.
            if (obj.GetType() != typeof (DnsProxyPorts)) return false;
            return Equals((DnsProxyPorts)obj);
        }

        /// <summary>
        /// Compare with another object
        /// </summary>
        /// <param name="obj">Another object</param>
        /// <returns>Is equals</returns>
        private bool Equals(DnsProxyPorts obj)
        {
            return Tcp4 == obj.Tcp4 && Tcp6 == obj.Tcp6 && Udp == obj.Udp && Tcp4ForEch == obj.Tcp4ForEch;
        }
        
        /// <summary>
        /// Serves as the hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // The multiplications are allowed to wrap on overflow. Multiplying by 397 mixes the
            // fields so that swapped ports hash differently. For example, Tcp4=53 and Tcp6=0 give
            // 53*397 = 21041 after the second step.
            unchecked
            {
                int result = Tcp4.GetHashCode();
                result = (result * 397) ^ Tcp6.GetHashCode();
                result = (result * 397) ^ Udp.GetHashCode();
                result = (result * 397) ^ Tcp4ForEch.GetHashCode();
                return result;
            }
        }
    }
}
