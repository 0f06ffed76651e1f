using System;
using System.Collections.Generic;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Service.Models.Model.AdBlocker;
using Sollenix.Service.Models.Model.Update;

namespace Sollenix.Service.Filtering
{
    /// <summary>
    /// Base filter subscription service
    /// </summary>
    public interface IFilterSubscriptionServiceBase : IDisposable
    {
        /// <summary>
        /// Reloads metadata
        /// </summary>
        void ReloadMetaData();

        /// <summary>
        /// Export user filter to file
        /// </summary>
        /// <param name="filePath">Path to the output file</param>
        /// <param name="userFilterId">User filter identifier</param>
        void ExportUserFilter(string filePath, int userFilterId);

        /// <summary>
        /// Import user filter from file
        /// </summary>
        /// <param name="filePath">Path to the input file</param>
        /// <param name="userFilterId">User filter identifier</param>
        void ImportUserFilter(string filePath, int userFilterId);

        /// <summary>
        /// Check filter subscriptions updates
        /// </summary>
        /// <param name="ignoreFiltersExpiration">when true - ignore filters expiration</param>
        /// <param name="types">Filter types</param>
        /// <returns>Returns the list of objects that represents the update result for a particular subscription</returns>
        List<UpdateResult<FilterSubscription>> CheckFilterSubscriptionsUpdates(bool ignoreFiltersExpiration, params FilterSubscriptionType[] types);

        /// <summary>
        /// Updates filter subscriptions state
        /// </summary>
        /// <param name="filtersIds">TrustedFilterIds Filter ids</param>
        /// <param name="enabled">non-false - enabled, false - disabled</param>
        /// <param name="trusted">non-false - trusted, false - untrusted, null - don't change</param>
        /// <param name="installIfMissing">non-false - to install (isTrusted is true) if missing, false - otherwise</param>
        /// <param name="isUserConsentNecessary">true - necessary to ask the user permissions to install filter, false - otherwise</param>
        void UpdateFilterSubscriptionState(List<int> filtersIds, bool enabled, bool? trusted, bool installIfMissing, bool isUserConsentNecessary = false);

        /// <summary>
        /// Adds filter subscription
        /// </summary>
        /// <param name="filterIds">TrustedFilterIds list</param>
        /// <param name="isUserConsentNecessary">is user consent necessary</param>
        void AddFilterSubscription(List<int> filterIds, bool isUserConsentNecessary);

        /// <summary>
        /// Removes filter subscription
        /// </summary>
        /// <param name="filterId">Filter identifier to remove</param>
        void RemoveFilterSubscription(int filterId);

        /// <summary>
        /// Adds custom filter subscription from the filter meta set
        /// </summary>
        /// <param name="subscriptionMetaSet">Subscription meta set</param>
        void InstallCustomFilterSubscription(FilterSubscriptionMetaSet subscriptionMetaSet);

        /// <summary>
        /// Installs a new custom user filter
        /// </summary>
        /// <param name="filterName">Custom filter subscription title</param>
        /// <param name="filterDescription">Custom filter subscription description</param>
        void InstallCustomUserFilterSubscription(string filterName, string filterDescription);

        /// <summary>
        /// Adds filter rules to user rules filter subscription
        /// </summary>
        /// <param name="rules">Rules to add</param>
        /// <param name="userFilterId">User filter identifier</param>
        /// <returns>Whether or not these rules were added</returns>
        bool AddUserFilterRules(List<string> rules, int userFilterId);

        /// <summary>
        /// Updates user rule 
        /// </summary>
        /// <param name="ruleId">Rule identifier</param>
        /// <param name="newRuleText">Rule text to change</param>
        /// <param name="userFilterId">User filter identifier</param>
        /// <returns>true - it was updated successfully, false - otherwise</returns>
        bool UpdateUserFilterRuleText(long ruleId, string newRuleText, int userFilterId);

        /// <summary>
        /// Removes user filter rule
        /// </summary>
        /// <param name="ruleIds">Rules identifiers</param>
        /// <param name="userFilterId">User filter identifier</param>
        /// <returns>true - it was removed successfully, false - otherwise</returns>
        bool RemoveUserFilterRules(List<long> ruleIds, int userFilterId);

        /// <summary>
        /// Disables rules
        /// </summary>
        /// <param name="filterId">Filter where to disable rule</param>
        /// <param name="rulesIds">Rule</param>
        void DisableFilterRule(int filterId, List<long> rulesIds);

        /// <summary>
        /// Enables specified user rule
        /// </summary>
        /// <param name="filterId">Filter where to enable rule</param>
        /// <param name="rulesIds">Rule</param>
        void EnableFilterRules(int filterId, List<long> rulesIds);

        /// <summary>
        /// Clear user filter rules for specified filter
        /// </summary>
        /// <param name="userFilterId">User filter identifier</param>
        void ClearUserFilterRules(int userFilterId);

        /// <summary>
        /// Save user rules
        /// </summary>
        void SaveUserRules(FilterSubscriptionRules filterSubscriptionRules);
    }
}
