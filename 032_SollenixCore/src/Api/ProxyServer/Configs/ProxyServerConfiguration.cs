using System.Collections.Generic;

#nullable disable warnings

namespace Sollenix.Core.Api.ProxyServer.Configs
{
    /// <summary>
    /// The proxy server's settings: listeners, threads and the filtering and HTTPS configurations.
    /// </summary>
    public class ProxyServerConfiguration
    {
        /// <summary>Port of the transparent listener; -1: none, 0: any free port.</summary>
        public int ListenPort { get; set; }

        public string ListenAddress { get; set; }

        public int NumThreads { get; set; }

        public int LocalApiServerPort { get; set; }

        /// <summary>Port of the manual (explicit) proxy listener; 0: none.</summary>
        public int ManualProxyPort { get; set; }

        public int LocalDnsProxyTcpPort { get; set; }

        public bool FilterDnsTransparently { get; set; }

        public List<string> HttpDowngradeAppNames { get; set; } = new List<string>();

        public KeepAliveSettings KeepAliveSettings { get; set; }

        public HttpsFilteringConfiguration HttpsFilteringConfiguration { get; set; }

        public FilteringConfiguration FilteringConfiguration { get; set; }
    }
}
