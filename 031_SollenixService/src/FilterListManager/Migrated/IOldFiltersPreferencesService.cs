using System.Collections.Generic;
using Sollenix.Commons.Model.AdBlocker;

namespace Sollenix.Service.FilterListManager.Migrated
{
    /// <summary>
    /// Service for staff with preferences from database
    /// </summary>
    public interface IOldFiltersPreferencesService
    {
        /// <summary>
        /// Gets filter subscriptions
        /// </summary>
        /// <returns>List of filter subscriptions</returns>
        List<FilterSubscription> GetFilterSubscriptions();
        
        /// <summary>
        /// Deletes filter subscription
        /// </summary>
        /// <param name="filterId">Filter subscription identifier</param>
        void DeleteFilterSubscription(int filterId);

        /// <summary>
        /// Gets filter groups
        /// </summary>
        /// <returns>List of filter subscription groups</returns>
        List<FilterSubscriptionGroup> GetFilterGroups();

        /// <summary>
        /// Deletes metatdata group
        /// </summary>
        /// <param name="groupId">Filter Group Id</param>
        void DeleteFilterGroup(int groupId);

        /// <summary>
        /// Gets filter subscription rules
        /// </summary>
        /// <param name="filterId">Filter subscription identifier</param>
        FilterSubscriptionRules GetFilterSubscriptionRules(int filterId);
        
        /// <summary>
        /// Deletes filter subscription settings
        /// </summary>
        /// <param name="filterSubscriptionType">Filter subscription type</param>
        void DeleteFilterSubscriptionSettings(FilterSubscriptionType filterSubscriptionType);

        /// <summary>
        /// Gets filter subscription settings
        /// </summary>
        /// <param name="filterSubscriptionType">Filter subscription type</param>
        FilterSubscriptionSettings GetFilterSubscriptionSettings(FilterSubscriptionType filterSubscriptionType);
    }
}
