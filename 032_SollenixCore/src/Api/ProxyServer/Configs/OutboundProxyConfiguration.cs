/*
 * Outbound proxy settings: mode, host, port and credentials, plus flags for trusting any
 * certificate and sending UDP through SOCKS5.
 */
using SolleNix.Utils.Interop;
using static Sollenix.Core.AGApi.AGCApi;

namespace Sollenix.Core.Api.ProxyServer.Configs
{
    public class OutboundProxyConfiguration
    {
        public AGPSCOutboundProxyMode Mode { get; set; }
        /// <summary>
        /// Host, User and Password carry ManualMarshalStringToPtr and default to null.
        /// </summary>
        [ManualMarshalStringToPtr]
        public string Host { get; set; }

        public uint Port { get; set; }

        [ManualMarshalStringToPtr]
        public string User { get; set; }

        [ManualMarshalStringToPtr]
        public string Password { get; set; }

        public bool TrustAnyCertificate { get; set; }

        public bool UdpThroughSocks5Enabled { get; set; }
    }
}
