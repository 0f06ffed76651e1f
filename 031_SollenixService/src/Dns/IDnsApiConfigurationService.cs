using System;
using System.Collections.Generic;
using Sollenix.Dns.Api.DnsProxyServer.Configs;

namespace Sollenix.Service.Dns
{
    /// <summary>
    /// Provides logic for managing <see cref="DnsApiConfiguration"/>
    /// </summary>
    public interface IDnsApiConfigurationService : IDisposable
    {
        /// <summary>
        /// Gets current DNS api configuration
        /// </summary>
        DnsApiConfiguration CurrentDnsApiConfiguration { get; }

        /// <summary>
        /// Creates current DNS api configuration
        /// </summary>
        DnsApiConfiguration CreateDnsApiConfiguration(string filterEnginesGuid);

        /// <summary>
        /// Creates <see cref="UpstreamOptions"/>
        /// </summary>
        UpstreamOptions CreateUpstreamOptions(string dnsServerAddress, int id, List<string> bootstrap);

        /// <summary>
        /// Creates <see cref="UpstreamOptions"/>
        /// </summary>
        UpstreamOptions CreateUpstreamOptions(string dnsServerAddress, int id, bool isIpv6Supported);

        /// <summary>
        /// Gets upstreams default timeout (in milliseconds)
        /// </summary>
        uint GetUpstreamTimeoutMs();
    }
}
