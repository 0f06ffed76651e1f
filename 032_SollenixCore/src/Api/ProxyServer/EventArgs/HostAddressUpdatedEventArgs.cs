/*
 * Pairs a host name with a list of IP addresses. Neither property is initialized, so both are null
 * until assigned.
 */
using System.Collections.Generic;
using System.Net;

namespace Sollenix.Core.Api.ProxyServer.EventArgs
{
    public class HostAddressUpdatedEventArgs
    {
        public string Host { get; set; }

        public List<IPAddress> Addresses { get; set; }
    }
}
