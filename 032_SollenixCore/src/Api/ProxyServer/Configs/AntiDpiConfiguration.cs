/*
 * Mutable settings for the anti-DPI feature: an on/off flag, fragment sizes for ClientHello and
 * HTTP, a split position strategy and a delay in milliseconds.
 */
using static Sollenix.Core.AGApi.AGCApi;

#nullable disable warnings

namespace Sollenix.Core.Api.ProxyServer.Configs
{
    public class AntiDpiConfiguration
    {
        public bool Enabled { get; set; }
        public uint ClientHelloSplitFragmentSize { get; set; }
        public AGSplitPosition ClientHelloSplitStrategy { get; set; }
        /// <summary>
        /// A public field rather than a property, unlike its neighbours.
        /// </summary>
        public bool IncreaseFirstPacketSize;
        public uint HttpSplitFragmentSize { get; set; }
        public uint SplitDelayMs { get; set; }
        public bool HttpSpaceJuggling { get; set; }
    }
}
