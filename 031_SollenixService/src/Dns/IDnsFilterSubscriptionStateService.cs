using Sollenix.Service.Filtering;

namespace Sollenix.Service.Dns
{
    /// <summary>
    /// State of the DNS filter subscriptions (DnsFilterSubscriptionStateService), read through
    /// FilterSubscriptionStateServiceRouter.
    /// </summary>
    public interface IDnsFilterSubscriptionStateService : IFilterSubscriptionStateServiceBase
    {
    }
}
