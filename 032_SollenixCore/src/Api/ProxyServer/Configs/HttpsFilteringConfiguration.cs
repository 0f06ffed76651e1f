/*
 * Holds the proxy's HTTPS filtering settings. The constructor turns on TLS 1.3, OCSP checks and
 * certificate transparency. It creates both DNS-related sub-configs switched off with port 0 and
 * starts an empty per-app trust list. Every other member keeps its type default: Enabled is false,
 * and the lists and certificate data are null.
 */
using System.Collections.Generic;
using SolleNix.Utils.Interop;
using static Sollenix.Core.AGApi.AGCApi;

namespace Sollenix.Core.Api.ProxyServer.Configs
{
    public class HttpsFilteringConfiguration
    {
        public HttpsFilteringConfiguration()
        {
            UseTls13 = true;
            OcspCheckEnabled = true;
            // Both sub-configs are built here, so they are never null on a new instance, even
            // though their features start disabled.
            FilteringSecureDnsConfig = new ProxyHttpsFilteringSecureDnsConfig
            {
                Enabled = false,
                LocalDnsProxyTcpPort = 0
            };
            EchClientConfig = new ProxyHttpsFilteringEchClientConfig
            {
                Enabled = false,
                LocalDnsProxyTcpPort = 0
            };
            EnforceCertificateTransparency = true;
            // Only this list is created up front, so callers can add to it without a null check.
            // AlwaysFilterEvDomains, Whitelist and Blacklist stay null until assigned.
            PerAppTrustConfigurations = new List<PerAppTrustConfiguration>();
        }

        public bool Enabled { get; set; }

        public bool FilterEvCertificates { get; set; }

        public List<string> AlwaysFilterEvDomains { get; set; }

        public AGPSCHttpsFilteringMode Mode { get; set; }
        public List<string> Whitelist { get; set; }
        public List<string> Blacklist { get; set; }

        public bool UseTls13 { get; set; }

        public bool OcspCheckEnabled { get; set; }

        [ManualMarshalStringToPtr]
        public string CertificatesCache { get; set; }
        public byte[] RootCertificate { get; set; }
        public byte[] RootCertificateKey { get; set; }
        [ManualMarshalStringToPtr]
        public string RootCertificateName { get; set; }
        public byte[] SecondaryCertificate { get; set; }
        public byte[] SecondaryCertificateKey { get; set; }

        public ProxyHttpsFilteringSecureDnsConfig FilteringSecureDnsConfig;

        public ProxyHttpsFilteringEchClientConfig EchClientConfig { get; set; }

        public bool Http3FilteringEnabled { get; set; }

        public bool EnforceCertificateTransparency;

        public List<PerAppTrustConfiguration> PerAppTrustConfigurations { get; set; }
    }
}
