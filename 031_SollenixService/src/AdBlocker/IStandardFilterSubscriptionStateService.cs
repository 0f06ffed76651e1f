using Sollenix.Service.Filtering;

namespace Sollenix.Service.AdBlocker
{
    /// <summary>
    /// State of the ad-blocking filter subscriptions (StandardFilterSubscriptionStateService), read through
    /// FilterSubscriptionStateServiceRouter.
    /// </summary>
    public interface IStandardFilterSubscriptionStateService : IFilterSubscriptionStateServiceBase
    {
    }
}
