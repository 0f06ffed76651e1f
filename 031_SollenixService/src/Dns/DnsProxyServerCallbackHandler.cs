/*
 * Turns DNS proxy callbacks into hub messages. It keeps a map from upstream id to upstream
 * address, filled from the current DNS server's own id map and from the fallback upstream list. On
 * each processed request, it resolves the request's upstream id to an address and publishes a
 * DnsRequestFilteredMessage. The map is locked on itself because UpdateUpstreams can rebuild it
 * while callbacks read it.
 */
using System.Collections.Generic;
using Sollenix.Dns.Api.DnsProxyServer;
using Sollenix.Dns.Api.DnsProxyServer.Callbacks;
using Sollenix.Dns.Api.DnsProxyServer.Configs;
using Sollenix.Dns.Api.DnsProxyServer.EventArgs;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Network.Messages;
using SolleNix.Utils.Base.Logging;
using TinyMessenger;

namespace Sollenix.Service.Dns
{
    public class DnsProxyServerCallbackHandler : IDnsProxyServerCallbackConfiguration
    {
        private readonly ITinyMessengerHub hub;
        /// <summary>
        /// This map is also the lock object for every access to it.
        /// </summary>
        private readonly Dictionary<int, string> upstreamsMap = new Dictionary<int, string>();

        public DnsProxyServerCallbackHandler(ITinyMessengerHub hub, DnsServerExt dnsServer, List<UpstreamOptions> fallbacks)
        {
            this.hub = hub;

            // Fallbacks are added after the server's upstreams, so an id present in both ends up
            // mapped to the fallback address.
            AddUpstreamsMaps(dnsServer);
            AddUpstreamsMaps(fallbacks);
        }

        /// <summary>
        /// Clearing and refilling happen under one lock, so a concurrent lookup never sees a
        /// half-built map. The helpers lock again, which re-enters the same lock.
        /// </summary>
        public void UpdateUpstreams(DnsServerExt dnsServer, List<UpstreamOptions> fallbacks)
        {
            lock (upstreamsMap)
            {
                upstreamsMap.Clear();

                AddUpstreamsMaps(dnsServer);
                AddUpstreamsMaps(fallbacks);
            }
        }

        public void OnDnsRequestProcessed(object sender, DnsRequestProcessedEventArgs args)
        {
            string upstreamUrl = null;
            lock (upstreamsMap)
            {
                // A request with no upstream id, or with an id missing from the map, is still
                // published, with a null address.
                if (args.UpstreamId != null)
                {
                    if (!upstreamsMap.TryGetValue((int)args.UpstreamId, out upstreamUrl))
                    {
                        Logger.Verbose(
                            "[DnsProxyServerCallbackHandler.OnDnsRequestProcessed]: upstream with id {0} not found;",
                            args.UpstreamId);
                    }
                }
            }

            // The message is published asynchronously after the lock is released, so subscribers
            // do not hold up the lookup lock.
            var message = new DnsRequestFilteredMessage(this, args, upstreamUrl);
            hub.PublishAsync(message);
        }

        private void AddUpstreamsMaps(DnsServerExt dnsServer)
        {
            lock (upstreamsMap)
            {
                // A null server adds nothing and only logs a warning; existing entries are left as
                // they are.
                if (dnsServer == null)
                {
                    Logger.Warn("[DnsProxyServerCallbackHandler.AddUpstreamsMaps]: current DNS server is null;");
                    return;
                }

                // Add current DNS upstreams.
                foreach (var pair in dnsServer.UpstreamIdToUpstreamMap)
                {
                    upstreamsMap[pair.Key] = pair.Value;
                }
            }
        }

        /// <summary>
        /// The fallbacks list is iterated without a null check, so it must not be null.
        /// </summary>
        private void AddUpstreamsMaps(List<UpstreamOptions> fallbacks)
        {
            lock (upstreamsMap)
            {
                // Add fallbacks
                foreach (var fallback in fallbacks)
                {
                    upstreamsMap[fallback.Id] = fallback.Address;
                }
            }
        }
    }
}
