using Sollenix.Service.Filtering;

namespace Sollenix.Service.AdBlocker
{
    /// <summary>
    /// The ad-blocking filter subscriptions (StandardFilterSubscriptionService); FilterSubscriptionServiceRouter
    /// sends every non-DNS filter task here.
    /// </summary>
    public interface IStandardFilterSubscriptionService : IFilterSubscriptionServiceBase
    {
    }
}
