using System.Collections.Generic;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Service.Models.Model.AdBlocker;
using FilterListManager;

namespace Sollenix.Service.AdBlocker
{
    /// <summary>
    /// Retrieves information about filter subscriptions.
    /// </summary>
    public interface IFilterSubscriptionStateService
    {
        /// <summary>
        /// Retrieves info about installed filter subscriptions (Custom, Whitelist and Ordinary filters)
        /// </summary>
        /// <param name="enabledValue">If set to True - returns all enabled subscriptions, if False - disabled, if null - (default) returns all.</param>
        /// <param name="types">Filter types to process</param>
        /// <returns>Ordinary and Whitelist filter subscriptions installed.</returns>
        IEnumerable<FilterSubscription> GetInstalledFilterSubscriptions(bool? enabledValue, params FilterSubscriptionType[] types);

        /// <summary>
        /// Retrieves information about the subscription rules for the specified filter.
        /// </summary>
        /// <param name="filterId">Filter identifier</param>
        /// <param name="filterType"></param>
        /// <returns>Subscription rules</returns>
        FilterSubscriptionRules GetFilterSubscriptionRules(int filterId, FilterSubscriptionType filterType);

        /// <summary>
        /// Looks for enabled raw rules for every filter. This method uses custom rules and allowlist filters rules back. 
        /// </summary>
        /// <param name="filterType"></param>
        /// <returns>List with all rules for specific filter id.</returns>
        List<FilterSubscriptionRulesRaw> GetActiveRulesRaw(FilterSubscriptionType filterType);

        /// <summary>
        /// Looks for raw rules for every filter. 
        /// </summary>
        /// <param name="filterType">Filter type to load</param>
        /// <param name="filterIds">Filters ids</param>
        /// <returns>List with all rules for specific filter id</returns>
        List<FilterSubscriptionRulesRaw> GetFilterRulesAsStrings(List<int> filterIds, FilterSubscriptionType filterType);

        /// <summary>
        /// Gets list of filter subscription groups
        /// </summary>
        /// <returns>List of filter subscription groups</returns>
        List<FilterSubscriptionGroup> GetFilterGroups();

        /// <summary>
        /// Gets a list of all filter subscriptions (both enabled and disabled, and with all types, e.g. custom, ordinary).
        /// </summary>
        /// <returns>List of all filter subscriptions</returns>
        List<FilterSubscription> GetAllFilterSubscriptions();

        /// <summary>
        /// Gets a list of all filter subscriptions by type.
        /// </summary>
        /// <param name="type">Filter list type to get</param>
        /// <returns>List of filter subscription of specified type</returns>
        List<FilterSubscription> GetFilterSubscriptionsByType(FilterListType type);
        
        /// <summary>
        /// Gets a set of meta, parsed from filters meta file (filters.txt), a list of whitelist meta and a list of custom filters meta
        /// </summary>
        /// <param name="path">Path to filters meta file</param>
        /// <returns>Meta set</returns>
        FilterSubscriptionMetaSet GetSubscriptionsMetaSet(string path);

        /// <summary>
        /// Parses the meta information of subscription (checksum, name, description, etc.)
        /// </summary>
        /// <param name="subscriptionPath">Filter subscription path</param>
        /// <param name="subscriptionParameters">Additional parameters from dto</param>
        /// <returns>Filter subscription meta information</returns>
        FilterSubscriptionMeta GetSubscriptionMeta(string subscriptionPath, Dictionary<string, string> subscriptionParameters = null);

        /// <summary>
        /// Saves the filter subscription rules.
        /// </summary>
        /// <param name="filterSubscriptionRules">Subscription rules</param>
        /// <param name="isSilent">Do not send notifications to gui</param>
        void SaveFilterSubscriptionRules(FilterSubscriptionRules filterSubscriptionRules, bool isSilent = false);
    }
}
