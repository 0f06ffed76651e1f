/*
 * Filtering message carrying a host name and a list of IP addresses, both set once in the
 * constructor and read-only from outside.
 */
using System.Collections.Generic;
using System.Net;

namespace Sollenix.Service.Filtering
{
    public class HostAddressUpdatedMessage : FilteringMessage
    {
        private string _host;
        public string Host
        {
            get
            {
                return _host;
            }
            private set
            {
                _host = value;
            }
        }

        private List<IPAddress> _addresses;
        public List<IPAddress> Addresses
        {
            get
            {
                return _addresses;
            }
            private set
            {
                _addresses = value;
            }
        }

        /// <summary>
        /// The list is stored by reference, so later changes made by the caller show through
        /// Addresses.
        /// </summary>
        public HostAddressUpdatedMessage(string host, List<IPAddress> addresses)
        {
            this.Host = host;
            this.Addresses = addresses;
        }
    }
}
