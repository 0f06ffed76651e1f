using System;
using System.Collections.Generic;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Service.Models.Model.AdBlocker;
using Sollenix.Service.Models.Model.Update;

namespace Sollenix.Service.AdBlocker
{
    /// <summary>
    /// Manages filter subscriptions.
    /// </summary>
    public interface IFilterSubscriptionService : IDisposable
    {
        /// <summary>
        /// Reloads <see cref="FilterSubscriptionMeta"/> from local file.
        /// </summary>
        void ReloadMetaData();

        /// <summary>
        /// Exports the user filter.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="userFilterId">The user filter id.</param>
        /// <param name="type">Filter type</param>
        void ExportUserFilter(string filePath, int userFilterId, FilterSubscriptionType type);

        /// <summary>
        /// Imports the user filter from specified path.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="userFilterId">The user filter id.</param>
        /// <param name="type">Filter type</param>
        void ImportUserFilter(string filePath, int userFilterId, FilterSubscriptionType type);

        /// <summary>
        /// Checks the filter subscriptions updates and updates the local files.
        /// </summary>
        /// <param name="ignoreFiltersExpiration">If set to <c>true</c> ignore FiltersExpires option in settings.</param>
        /// <param name="types">Filter types to process</param>
        /// <returns>Update results for filters</returns>
        List<UpdateResult<FilterSubscription>> CheckFilterSubscriptionsUpdates(bool ignoreFiltersExpiration, params FilterSubscriptionType[] types);

        /// <summary>
        /// Switches the specified filter subscription states and changes filters subscriptions files configs
        /// </summary>
        /// <param name="filtersIds">List of filters ids</param>
        /// <param name="enabled">If subscription enabled</param>
        /// <param name="trusted">User trusted this filter or no, null means do not change</param>
        /// <param name="installIfMissing">If filter needed to be installed.</param>
        /// <param name="type">Filter type.</param>
        /// <param name="isUserConsentNecessary">If previously specified filter IDs for update belong to language-specific filters
        /// <remarks>Be aware, that <paramref name="isUserConsentNecessary"/> makes sense only when <paramref name="enabled"/> = <c>true</c> and <paramref name="type"/> = <see cref="FilterSubscriptionType.Filter"/></remarks>
        /// and we should notify the user about the need to choose - install localized filters or not
        /// </param>
        void UpdateFilterSubscriptionState(List<int> filtersIds, bool enabled, bool? trusted, bool installIfMissing, FilterSubscriptionType type, bool isUserConsentNecessary = false);

        /// <summary>
        /// Installs the filter subscription. Throws <see cref="FilterSubscriptionWillBeUninstalledException"/>
        /// if user can one-click remove the filter within the cooldown period.
        /// </summary>
        /// <param name="filterIds">Filter subscriptions identifier.</param>
        /// <param name="type">Filter subscriptions type</param>
        /// <param name="isUserConsentNecessary">If previously specified filter IDs for update belong to language-specific filters
        /// and we should notify the user about the need to choose - install localized filters or not
        /// </param>
        /// <exception cref="FilterSubscriptionWillBeUninstalledException"></exception>
        void AddFilterSubscription(List<int> filterIds, FilterSubscriptionType type, bool isUserConsentNecessary);

        /// <summary>
        /// Removes the filter subscription.
        /// </summary>
        /// <param name="filterId">Filter subscriptions identifier.</param>
        /// <param name="type">Filter subscriptions type</param>
        void RemoveFilterSubscription(int filterId, FilterSubscriptionType type);

        /// <summary>
        /// Installs the custom filter subscription.
        /// </summary>
        /// <param name="subscriptionMetaSet">Subscription meta</param>
        /// <param name="type">Filter subscripiton type</param>
        void InstallCustomFilterSubscription(FilterSubscriptionMetaSet subscriptionMetaSet, FilterSubscriptionType type);

        /// <summary>
        /// Installs the custom user filter subscription.
        /// </summary>
        /// <param name="filterName">Name of the filter</param>
        /// <param name="filterDescription">Description of the filter</param>
        /// <param name="type">Filter type</param>
        void InstallCustomUserFilterSubscription(string filterName, string filterDescription, FilterSubscriptionType type);

        /// <summary>
        /// Adds the filter rules. Ignores duplicates.
        /// </summary>
        /// <param name="rules">The list of rules.</param>
        /// <param name="userFilterId">User filter identifier.</param>
        /// <param name="filterType"></param>
        /// <returns>True, if rules don't match the pattern.</returns>
        bool AddUserFilterRules(List<string> rules, int userFilterId, FilterSubscriptionType filterType);

        /// <summary>
        /// Updates the user filter rule text.
        /// </summary>
        /// <param name="ruleId">The rule identifier.</param>
        /// <param name="newRuleText">The rule id.</param>
        /// <param name="userFilterId">The user filter id.</param>
        /// <param name="filterType"></param>
        /// <returns>True, if the new rule doesn't match the pattern.</returns>
        bool UpdateUserFilterRuleText(long ruleId, string newRuleText, int userFilterId, FilterSubscriptionType filterType);

        /// <summary>
        /// Removes the user filter rules.
        /// </summary>
        /// <param name="ruleIds">The list of rules identifiers.</param>
        /// <param name="userFilterId">The user filter id</param>
        /// <param name="filterType"></param>
        /// <returns>True, if rules are deleted.</returns>
        bool RemoveUserFilterRules(List<long> ruleIds, int userFilterId, FilterSubscriptionType filterType);

        /// <summary>
        /// Disables filter subscriptions rules
        /// </summary>
        /// <param name="filterId">Subscription id.</param>
        /// <param name="rulesIds">List of ids of rules.</param>
        /// <param name="filterType"></param>
        void DisableFilterRule(int filterId, List<long> rulesIds, FilterSubscriptionType filterType);

        /// <summary>
        /// Enables filter subscriptions rules
        /// </summary>
        /// <param name="filterId">Subscription id.</param>
        /// <param name="rulesIds">List of ids of rules.</param>
        /// <param name="filterType"></param>
        void EnableFilterRules(int filterId, List<long> rulesIds, FilterSubscriptionType filterType);

        /// <summary>
        /// Remove all user filter entries (both custom subscription and user rules)
        /// </summary>
        /// <param name="userFilterId">
        ///     Id of user filter subscription to remove
        /// </param>
        /// <param name="filterType">
        ///     Id of user filter. If user filter id is provided then it doesn't matter
        /// </param>
        void ClearUserFilterRules(int userFilterId, FilterSubscriptionType filterType);
    }
}
