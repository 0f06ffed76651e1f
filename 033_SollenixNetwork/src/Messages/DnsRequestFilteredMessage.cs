namespace Sollenix.Network.Messages
{
    using Sollenix.Dns.Api.DnsProxyServer.EventArgs;

    /// <summary>
    /// Published by the DNS proxy callback handler for each DNS request, with the URL of the upstream that
    /// answered it (null when unknown).
    /// </summary>
    public class DnsRequestFilteredMessage : BaseRequestFilteredMessage
    {
        public DnsRequestFilteredMessage(object sender, DnsRequestProcessedEventArgs args, string upstream)
        {
            Sender = sender;
            DnsRequestProcessedEventArgs = args;
            Upstream = upstream;
        }

        public DnsRequestProcessedEventArgs DnsRequestProcessedEventArgs { get; }

        public string Upstream { get; }
    }
}
