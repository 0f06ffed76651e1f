namespace Sollenix.Network.Dns
{
    using System.Collections.Generic;

    using Sollenix.Commons.Collections;
    using Sollenix.Dns.Api.DnsProxyServer.Callbacks;
    using Sollenix.Dns.Api.DnsProxyServer.EventArgs;
    using Sollenix.Global.Model.Dns;
    using Sollenix.Network.Messages;

    using TinyMessenger;

    /// <summary>
    /// The DNS proxy server callback handler.
    /// </summary>
    public class DnsProxyServerCallbackHandler : IDnsProxyServerCallbackConfiguration
    {
        #region Fields

        /// <summary>
        /// The DNS server cache.
        /// </summary>
        private static readonly Cache<int, DnsServer> DNS_SERVER_CACHE = new Cache<int, DnsServer>();

        /// <summary>
        /// The hub.
        /// </summary>
        private readonly ITinyMessengerHub m_Hub;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DnsProxyServerCallbackHandler"/> class.
        /// </summary>
        /// <param name="hub">
        /// The hub.
        /// </param>
        /// <param name="dnsProviders">
        /// The dns providers.
        /// </param>
        public DnsProxyServerCallbackHandler(ITinyMessengerHub hub, List<DnsProvider> dnsProviders)
        {
            // Every handler instance adds into one static cache, so servers registered by any
            // instance stay visible to all later instances.
            this.m_Hub = hub;
            lock (DNS_SERVER_CACHE)
            {
                foreach (var dnsProvider in dnsProviders)
                {
                    foreach (var dnsServer in dnsProvider.Servers)
                    {
                        // Cache.Add is called for each server id; how it treats an id already
                        // present is decided by Cache, not here.
                        DNS_SERVER_CACHE.Add(dnsServer.Id, dnsServer);
                    }
                }
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The on dns request processed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// The args.
        /// </param>
        public void OnDnsRequestProcessed(object sender, DnsRequestProcessedEventArgs args)
        {
            DnsServer upstream = null;
            lock (DNS_SERVER_CACHE)
            {
                // A request with no upstream id keeps upstream null, and the message is still
                // published with that null.
                if (args.UpstreamId.HasValue)
                {
                    upstream = DNS_SERVER_CACHE.TryGetValue(args.UpstreamId.Value);
                }
            }

            var message = new DnsRequestFilteredMessage(this, args, upstream);
            // Publishing is asynchronous, so subscribers run after this callback has returned.
            this.m_Hub.PublishAsync(message);
        }

        #endregion
    }
}
