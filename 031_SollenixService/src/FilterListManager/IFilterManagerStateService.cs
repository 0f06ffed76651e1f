using System.Collections.Generic;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Service.Models.Model.AdBlocker;
using FilterListManager;

namespace Sollenix.Service.FilterListManager
{
    /// <summary>
    /// General filter manager state service
    /// </summary>
    public interface IFilterManagerStateService
    {
        /// <summary>
        /// Gets filter manager by specified filter type
        /// </summary>
        /// <param name="type">Filter type</param>
        SolleNix.FilterListManager.IFilterListManager GetFilterListManager(FilterListType type);

        /// <summary>
        /// Return filter subcriptions
        /// </summary>
        List<FilterSubscription> GetFilterSubscriptions();

        /// <summary>
        /// Return filter subcriptions by type
        /// </summary>
        List<FilterSubscription> GetFilterSubscriptionsByType(FilterListType type);

        /// <summary>
        /// Saves filter subscription
        /// </summary>
        /// <param name="filterSubscription">Filter subscription</param>
        void SaveFilterSubscription(FilterSubscription filterSubscription, bool isSilent = false);

        /// <summary>
        /// Gets filter list metadata from file with specific <see cref="FilterListType"/> and url
        /// </summary>
        /// <param name="url">subscription url</param>
        /// <param name="type">filter subscription type</param>
        /// <exception cref="SecurityException">Computed checksum mismatches with the stored one</exception>
        FilterListMetadata GetFilterListMetadata(string url, FilterListType type);

        /// <summary>
        /// Updates saved disabled rules for specified filter
        /// </summary>
        /// <param name="filterId">Filter identifier</param>
        /// <param name="disabledRules">Disabled rules</param>
        /// <param name="type">Filter type</param>
        void SaveDisabledRules(int filterId, List<string> disabledRules, FilterListType type);

        /// <summary>
        /// Saves the user's filter rules 
        /// </summary>
        /// <exception cref="SecurityException">Computed checksum mismatches with the stored one</exception>
        void SaveCustomFilterRules(FilterSubscriptionRules filterSubscriptionRules, FilterListType type);

        /// <summary>
        /// Gets filter list rules from file by filter list normalized uri relative path
        /// </summary>
        /// <param name="uri">filter list normalized uri relative path</param>
        /// <exception cref="SecurityException">Computed checksum mismatches with the stored one.</exception>
        FilterListRules GetRulesByUri(string uri);

        /// <summary>
        /// Gets filter list metadata from file by normalized url
        /// </summary>
        /// <param name="url">subscription url</param>
        /// <exception cref="SecurityException">Computed checksum mismatches with the stored one.</exception>
        FilterListMetadata GetFilterListMetadata(string url);

        /// <summary>
        /// Saves the new custom filter to the manager
        /// </summary>
        /// <param name="filterRules">filter rules</param>
        /// <param name="filterType">filter type</param>
        void SaveCustomFilter(FilterSubscriptionRules filterRules, FilterListType filterType);

        /// <summary>
        /// Return filter groups
        /// </summary>
        List<FilterSubscriptionGroup> GetFilterGroups();

        /// <summary>
        /// Gets specific filter list rules from file
        /// </summary>
        /// <param name="filterId">filter list id</param>
        /// <param name="filterType">filter type</param>
        FilterSubscriptionRules GetFilterSubscriptionRules(int filterId, FilterSubscriptionType filterType);

        /// <summary>
        /// Gets active rules of specified filter type
        /// </summary>
        /// <param name="filterType">Filter type</param>
        List<FilterSubscriptionRulesRaw> GetActiveRulesRaw(FilterSubscriptionType filterType);

        /// <summary>
        /// Gets all rules for specific filter subscriptions
        /// </summary>
        /// <param name="filterIds">TrustedFilterIds Filter ids to get rules for</param>
        /// <param name="filterType">Filter type</param>
        List<FilterSubscriptionRulesRaw> GetFilterRulesAsStrings(List<int> filterIds, FilterSubscriptionType filterType);

        /// <summary>
        /// Saves filter subscription rules
        /// </summary>
        /// <param name="filterSubscriptionRules">Filter subscription rules</param>
        /// <exception cref="SecurityException">Computed filter rules list checksum mismatches with the given one</exception>
        void SaveFilterSubscriptionRules(FilterSubscriptionRules filterSubscriptionRules, bool isSilent = false);

        /// <summary>
        /// Gets the filter subscription by filter Id and type
        /// </summary>
        FilterSubscription GetFilterSubscription(int filterId, FilterListType type);

        /// <summary>
        /// Gets stored filter metadata
        /// </summary>
        /// <param name="filterId">Filter identifier to find stored filter metadata by id</param>
        /// <param name="type">Filter type</param>
        /// <exception cref="SecurityException">Computes the actual metadata checksum mismatches with the stored one</exception>
        StoredFilterMetadata GetStoredFilterMetadata(int filterId, FilterListType type);

        /// <summary>
        /// Gets stored filter metadata
        /// </summary>
        /// <param name="type">Filter type</param>
        /// <exception cref="SecurityException">Computes the actual metadata checksum mismatches with the stored one</exception>
        List<StoredFilterMetadata> GetStoredFilterMetadata(FilterListType type);

        /// <summary>
        /// Reolads all managers data using DbService
        /// </summary>
        void ReloadManagers(bool forceSign = false);

        /// <summary>
        /// Sets filter list manager proxy settings
        /// </summary>
        void SetProxyMode(RawRequestProxyMode proxyMode, string address);

        /// <summary>
        /// Gets filters if for filter with rules
        /// </summary>
        /// <param name="filterIds">filter ids</param>
        /// <param name="filterType">filter type</param>
        List<int> GetFilterIdsWithRules(List<int> filterIds, FilterListType filterType);
    }
}
