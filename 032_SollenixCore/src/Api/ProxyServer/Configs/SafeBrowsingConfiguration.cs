/*
 * Two flags: whether safe browsing is on and whether anonymous statistics are sent.
 */
namespace Sollenix.Core.Api.ProxyServer.Configs
{
    public class SafeBrowsingConfiguration
    {
        public bool SafebrowsingEnabled { get; set; }

        public bool SendAnonymousStatistics { get; set; }
    }
}
