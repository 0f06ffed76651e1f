using System.Collections.Generic;
using FilterListManager;

namespace Sollenix.Service.FilterListManager
{
    /// <summary>
    /// Filters manager service
    /// </summary>
    public interface IFilterManagerService
    {
        /// <summary>
        /// Updates all filters of specified <paramref name="filterTypes"/>
        /// </summary>
        /// <param name="ignoreFiltersExpiration">When true then every time will be checking for updates</param>
        /// <param name="ignoreFiltersStatus">When true and force add - update all filters with status != not installed</param>
        /// <param name="filterTypes">Filter types</param>
        Dictionary<FilterListType, UpdateResult> UpdateFilters(bool ignoreFiltersExpiration, bool ignoreFiltersStatus, params FilterListType[] filterTypes);

        /// <summary>
        /// Force update filters
        /// </summary>
        /// <param name="filterIds">TrustedFilterIds Filter ids</param>
        /// <param name="filterTypes">Filter types</param>
        Dictionary<FilterListType, UpdateResult> ForceUpdateFilters(List<int> filterIds, params FilterListType[] filterTypes);

        /// <summary>
        /// Update filters metadata
        /// </summary>
        /// <param name="filterTypes">Filter types</param>
        void PullMetadata(params FilterListType[] filterTypes);

        /// <summary>
        /// Install filters
        /// </summary>
        /// <param name="filterIds">TrustedFilterIds Filter ids</param>
        /// <param name="filterType">Filter type</param>
        /// <param name="updateOnInstall">Update filter on install</param>
        /// <param name="enableAfterInstall">Enable filter automatically after download</param>
        UpdateResult InstallFilters(List<int> filterIds, FilterListType filterType, bool updateOnInstall, bool enableAfterInstall = true);

        /// <summary>
        /// Force enable or disable filters
        /// </summary>
        /// <param name="filterId">Filter identifier</param>
        /// <param name="filterType">Filter type</param>
        /// <param name="state">State</param>
        void SetFiltersState(int filterId, FilterListType filterType, bool state);

        /// <summary>
        /// Force enable or disable filters
        /// </summary>
        /// <param name="filtersIds">TrustedFilterIds Filter ids</param>
        /// <param name="filterType">Filter type</param>
        /// <param name="state">State</param>
        void SetFiltersState(List<int> filtersIds, FilterListType filterType, bool state);

        /// <summary>
        /// Uninstall filters
        /// </summary>
        /// <param name="filterIds">TrustedFilterIds Filter ids</param>
        /// <param name="filterType">Filter type</param>
        void UnInstallFilters(List<int> filterIds, FilterListType filterType);

        /// <summary>
        /// Deletes filter subscription
        /// </summary>
        /// <param name="filterId">Filter id</param>
        /// <param name="type">Filter subscription type</param>
        void DeleteFilterSubscription(int filterId, FilterListType type);

        /// <summary>
        /// Installs custom filter by metadata
        /// </summary>
        /// <param name="downloadUrl">Filter identifier</param>
        /// <param name="title">Title</param>
        /// <param name="description">Description</param>
        /// <param name="filterType">Filter type</param>
        FullFilterList InstallCustomFilter(string downloadUrl, bool isTrusted, string title, string description, FilterListType filterType);

        /// <summary>
        /// Changing the locale of the filter subscription
        /// </summary>
        /// <returns>Is the locale has been successfully updated</returns>
        bool ChangeLocale(string suggestedLocale);

        /// <summary>
        /// Sets the metadata for a filter list to retrieve them later in the lib. 
        /// </summary>
        void SetFilterMetadata(int filterId, FilterListType filterType, bool isTrusted, string filterTitle);
    }
}
