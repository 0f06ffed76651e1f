/*
 * Holds an ECH client enable flag and a local DNS proxy TCP port; HttpsFilteringConfiguration
 * starts it off with port 0.
 */
namespace Sollenix.Core.Api.ProxyServer.Configs
{
    public class ProxyHttpsFilteringEchClientConfig
    {
        public bool Enabled { get; set; }
        public ushort LocalDnsProxyTcpPort { get; set; }
    }
}
