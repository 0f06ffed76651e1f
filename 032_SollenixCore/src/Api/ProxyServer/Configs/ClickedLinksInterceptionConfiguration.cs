/*
 * Holds two separate flags for clicked-link interception: one for subscriptions and one for
 * userscripts.
 */
#nullable disable warnings

namespace Sollenix.Core.Api.ProxyServer.Configs
{
    public class ClickedLinksInterceptionConfiguration
    {
        public bool SubscriptionEnabled { get; set; }
        public bool UserscriptEnabled { get; set; }
    }
}
