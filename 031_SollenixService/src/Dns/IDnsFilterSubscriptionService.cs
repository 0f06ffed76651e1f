using Sollenix.Service.Filtering;

namespace Sollenix.Service.Dns
{
    /// <summary>
    /// The DNS filter subscriptions (DnsFilterSubscriptionService); FilterSubscriptionServiceRouter sends the
    /// DNS filter tasks here.
    /// </summary>
    public interface IDnsFilterSubscriptionService : IFilterSubscriptionServiceBase
    {
    }
}
