using Sollenix.Commons.Model.AdBlocker;

namespace Sollenix.Service.FilterListManager
{
    /// <summary>
    /// Makes local custom user filters share the update URLs of the remote user filter, which turns
    /// off their auto update.
    /// </summary>
    public interface ILocalFilterTrackingHelper
    {
        /// <summary>
        /// Sets custom user filter subscription watcher to the local filter manager. 
        /// Method makes filter update urls the same as proper remote user filter 
        /// to disable auto update for user custom filters
        /// </summary>
        void AddSubscriptionWatcher(FilterSubscription subscription);
    }
}
