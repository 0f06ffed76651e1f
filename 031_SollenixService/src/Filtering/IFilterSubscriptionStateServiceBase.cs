using System.Collections.Generic;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Service.Models.Model.AdBlocker;
using FilterListManager;

namespace Sollenix.Service.Filtering
{
    /// <summary>
    /// Filter subscriptions state service interface
    /// </summary>
    public interface IFilterSubscriptionStateServiceBase
    {
        /// <summary>
        /// Gets installed filter subscriptions of the specified types
        /// </summary>
        /// <param name="enabledValue">Enabled state to match, or null for any state</param>
        /// <param name="types">Filter subscription types</param>
        IEnumerable<FilterSubscription> GetInstalledFilterSubscriptions(bool? enabledValue,
            params FilterSubscriptionType[] types);

        /// <summary>
        /// Gets installed filter subscriptions
        /// </summary>
        /// <param name="enabledValue">Enabled state to match, or null for any state</param>
        IEnumerable<FilterSubscription> GetInstalledFilterSubscriptions(bool? enabledValue);

        /// <summary>
        /// Gets filter subscriptions
        /// </summary>
        List<FilterSubscription> GetFilterSubscriptions();

        /// <summary>
        /// Gets rules of the filter subscription
        /// </summary>
        /// <param name="filterId">Filter identifier</param>
        /// <param name="filterType">Filter subscription type</param>
        FilterSubscriptionRules GetFilterSubscriptionRules(int filterId, FilterSubscriptionType filterType);

        /// <summary>
        /// Gets rules of the filter subscription
        /// </summary>
        /// <param name="filterId">Filter identifier</param>
        FilterSubscriptionRules GetFilterSubscriptionRules(int filterId);

        /// <summary>
        /// Gets raw active rules of the specified filter subscription type
        /// </summary>
        /// <param name="filterType">Filter subscription type</param>
        List<FilterSubscriptionRulesRaw> GetActiveRulesRaw(FilterSubscriptionType filterType);

        /// <summary>
        /// Gets raw active rules
        /// </summary>
        List<FilterSubscriptionRulesRaw> GetActiveRulesRaw();

        /// <summary>
        /// Gets filter rules as strings
        /// </summary>
        /// <param name="filterIds">Filter identifiers</param>
        /// <param name="filterType">Filter subscription type</param>
        List<FilterSubscriptionRulesRaw> GetFilterRulesAsStrings(List<int> filterIds,
            FilterSubscriptionType filterType);

        /// <summary>
        /// Gets filter rules as strings
        /// </summary>
        /// <param name="filterIds">Filter identifiers</param>
        List<FilterSubscriptionRulesRaw> GetFilterRulesAsStrings(List<int> filterIds);

        /// <summary>
        /// Gets filter groups
        /// </summary>
        List<FilterSubscriptionGroup> GetFilterGroups();

        /// <summary>
        /// Gets all filter subscriptions
        /// </summary>
        List<FilterSubscription> GetAllFilterSubscriptions();

        /// <summary>
        /// Gets filter subscriptions by filter list type
        /// </summary>
        /// <param name="type">Filter list type</param>
        List<FilterSubscription> GetFilterSubscriptionsByType(FilterListType type);

        /// <summary>
        /// Gets subscriptions meta set
        /// </summary>
        /// <param name="path">Path</param>
        FilterSubscriptionMetaSet GetSubscriptionsMetaSet(string path);

        /// <summary>
        /// Gets subscription meta
        /// </summary>
        /// <param name="subscriptionPath">Subscription path</param>
        /// <param name="subscriptionParameters">Subscription parameters</param>
        FilterSubscriptionMeta GetSubscriptionMeta(string subscriptionPath,
            Dictionary<string, string> subscriptionParameters = null);

        /// <summary>
        /// Saves filter subscription rules
        /// </summary>
        /// <param name="filterSubscriptionRules">Filter subscription rules</param>
        /// <param name="isSilent">Is silent save</param>
        void SaveFilterSubscriptionRules(FilterSubscriptionRules filterSubscriptionRules, bool isSilent = false);
    }
}
