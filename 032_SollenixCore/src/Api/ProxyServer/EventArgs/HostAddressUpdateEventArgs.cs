using System.Collections.Generic;
using System.Net;

namespace Sollenix.Core.Api.ProxyServer.EventArgs
{
    /// <summary>
    /// Host addresses update eventargs
    /// </summary>
    public class HostAddressUpdateEventArgs
    {
        /// <summary>
        /// Gets host
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// Gets host addresses
        /// </summary>
        public List<IPAddress> Addresses { get; set; }
    }
}
