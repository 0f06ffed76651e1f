// Plain stand-in for the DNS filtering library: the DNS proxy configuration the service builds.
using System.Collections.Generic;
using System.Net;
using Sollenix.Dns.AGDnsApi;
using Sollenix.Dns.Api.DnsProxyServer.Callbacks;

namespace Sollenix.Dns.Api.DnsProxyServer.Configs
{
    public class DnsApiConfiguration
    {
        public bool IsEnabled { get; set; }
        public DnsProxySettings DnsProxySettings { get; set; }
        public IDnsProxyServerCallbackConfiguration DnsProxyServerCallbackConfiguration { get; set; }
    }

    public class DnsProxySettings
    {
        public List<UpstreamOptions> Upstreams { get; set; } = new List<UpstreamOptions>();
        public List<UpstreamOptions> Fallbacks { get; set; } = new List<UpstreamOptions>();
        public List<string> FallbackDomains { get; set; } = new List<string>();
        public Dns64Settings Dns64 { get; set; }
        public List<ListenerSettings> Listeners { get; set; } = new List<ListenerSettings>();
        public OutboundProxySettings OutboundProxySettings { get; set; }
        public EngineParams EngineParams { get; set; }
        public ag_dnsproxy_blocking_mode AdblockRulesBlockingMode { get; set; }
        public ag_dnsproxy_blocking_mode HostsRulesBlockingMode { get; set; }
        public string CustomBlockingIpv4 { get; set; }
        public string CustomBlockingIpv6 { get; set; }
        public uint UpstreamTimeoutMs { get; set; }
        public uint DnsCacheSize { get; set; }
        public uint BlockedResponseTtlSec { get; set; }
        public bool BlockIpv6 { get; set; }
        public bool Ipv6Available { get; set; }
        public bool BlockEch { get; set; }
        public bool BlockH3Alpn { get; set; }
        public bool OptimisticCache { get; set; }
        public bool EnableHttp3 { get; set; }
        public bool EnableDNSSECOK { get; set; }
        public bool EnableRetransmissionHandling { get; set; }
        public bool EnableFallbackOnUpstreamsFailure { get; set; }
        public bool EnableParallelUpstreamQueries { get; set; }
        public bool EnableServfailOnUpstreamsFailure { get; set; }
        public bool EnablePostQuantumCryptography { get; set; }
    }

    public class UpstreamOptions
    {
        public string Address { get; set; }
        public int Id { get; set; }
        public List<string> Bootstrap { get; set; }
        public List<string> Fingerprints { get; set; }
    }

    public class ListenerSettings
    {
        public IPEndPoint EndPoint { get; set; }
        public ag_listener_protocol Protocol { get; set; }
        public bool IsPersistent { get; set; }
        public uint IdleTimeoutMs { get; set; }
        public ProxySettingsOverrides ProxySettingsOverrides { get; set; }
    }

    public class ProxySettingsOverrides
    {
        public bool BlockEch { get; set; }
    }

    public class Dns64Settings
    {
        public List<UpstreamOptions> Upstreams { get; set; }
        public uint MaxTries { get; set; }
        public uint WaitTimeMs { get; set; }
    }

    /// <summary>Handed on from the default settings as it is.</summary>
    public class OutboundProxySettings
    {
    }

    public class EngineParams
    {
        public List<FilterParams> FilterParams { get; set; }
    }

    public class FilterParams
    {
        public int Id { get; set; }
        /// <summary>The rules themselves when InMemory, else the filter file's path.</summary>
        public string Data { get; set; }
        public bool InMemory { get; set; }
    }
}
