using Sollenix.Global.Model.Protobuf;

namespace Sollenix.Service.Dns
{
    /// <summary>
    /// Testing DNS server availability
    /// </summary>
    public interface ITestDnsServerService
    {
        /// <summary>
        /// Test DNS server availability
        /// </summary>
        bool TestDnsServerAvailability(DnsServerExt dnsServer);

        /// <summary>
        /// Validate DNS server upstreams
        /// </summary>
        bool ValidateDnsServerUpstreams(DnsServerExt dnsServer);
    }
}
