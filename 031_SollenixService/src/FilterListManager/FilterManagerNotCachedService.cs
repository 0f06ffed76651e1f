/*
 * Runs filter-list operations by fetching the IFilterListManager for a FilterListType from the
 * state service and calling it directly. These operations are updating, force-updating by id,
 * pulling metadata, changing locale, installing, uninstalling, enabling and deleting. Each result
 * or count is written to the Logger. Several state-changing methods finish by publishing a
 * FilterManagerStateChangedMessage on the TinyMessenger hub so subscribers can react. Operations
 * that cover more than one type handle Main first and OptimizedFilters second. InstallFilters
 * chains install, optional enabling and a force update of the ids that still need rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Text;
using SolleNix.FilterListManager;
using SolleNix.Utils.Base.DateTimeProviders;
using SolleNix.Utils.Base.Logging;
using Sollenix.Service.Filtering;
using FilterListManager;
using TinyMessenger;

namespace Sollenix.Service.FilterListManager
{
    /// <summary>
    /// Holds no per-call state of its own: every operation looks up the manager for its type afresh
    /// through filterManagerStateService.
    /// </summary>
    public class FilterManagerNotCachedService : IFilterManagerNotCachedService, IFilterManagerService
    {
        /// <summary>
        /// Source of the per-type IFilterListManager instances and of stored metadata and rule
        /// lookups used by install and delete.
        /// </summary>
        private readonly IFilterManagerStateService filterManagerStateService;
        private readonly ITinyMessengerHub hub;
        private const int walRetries = 60000;
        /// <summary>
        /// Passed as the retry argument to ForceUpdateFiltersByIds in both the force-update and
        /// install paths.
        /// </summary>
        private const int securityRetries = 60000;
        /// <summary>
        /// Passed as the timeout argument of IFilterListManager.UpdateFilters for every synchronous
        /// subscription update.
        /// </summary>
        private const int syncTimeout = 300000;

        /// <summary>
        /// Converts to UTC first so a local-time input gives the same result as its UTC equivalent.
        /// It then counts seconds since DateTimeUtils.UnixEpoch, and Convert.ToInt64 rounds half to
        /// even, so 90.5 s gives 90 and 91.5 s gives 92.
        /// </summary>
        private long ToUnixTimestamp(DateTime date)
        {
            DateTime dt = date.ToUniversalTime();
            DateTime unixEpoch = DateTimeUtils.UnixEpoch;
            return Convert.ToInt64((dt - unixEpoch).TotalSeconds);
        }

        public FilterManagerNotCachedService(IFilterManagerStateService filterManagerStateService, ITinyMessengerHub hub)
        {
            this.filterManagerStateService = filterManagerStateService;
            this.hub = hub;
        }

        /// <summary>
        /// Synchronously update subscriptions
        /// </summary>
        /// <param name="ignoreFiltersExpiration">
        /// Indicates whether we should update filters which have not expired yet
        /// </param>
        /// <param name="ignoreFiltersStatus">
        /// Indicates whether we should update filters which statuses are disabled
        /// <remarks>
        /// Filters statuses can be changed through <see cref="SetFiltersState"/>
        /// </remarks>
        /// </param>
        private UpdateResult UpdateFilters(bool ignoreFiltersExpiration, bool ignoreFiltersStatus, IFilterListManager manager)
        {
            // The manager may return null; LogUpdateResult handles that, and the null is still
            // returned to the caller unchanged.
            UpdateResult result = manager.UpdateFilters(ignoreFiltersExpiration, syncTimeout, ignoreFiltersStatus);
            this.LogUpdateResult(result);
            return result;
        }

        private void LogUpdateResult(UpdateResult updateResult)
        {
            // A null result only produces a warning, so callers of UpdateFilters can receive null
            // entries in their dictionary.
            if (updateResult == null)
            {
                Logger.Warn("Update result is null after updating of filter manager. " +
                            "It is recommended to update database and logic to run with result");
                return;
            }

            // Builds one line per failed filter, joined with newlines, e.g. "filter id: 7,
            // message: ..." for each entry in FiltersErrors.
            string updatedFilters = string.Join(Environment.NewLine, updateResult.FiltersErrors
                .Select(e => string.Format("filter id: {0}, message: {1}", e.FilterId, e.Message)));

            // The error block is appended only when there is at least one error, so a clean update
            // logs just the three counts.
            string updatedFiltersLog = updateResult.FiltersErrors.Count == 0
                ? string.Empty
                : Environment.NewLine + "Updated filters: " + updatedFilters;

            Logger.Info(
                "Filters were updated. Count of errors: {0}. Filters requiring update count: {1}. Count of updated filters: {2}. {3}"
                , updateResult.FiltersErrors.Count, updateResult.RemainingFiltersCount, updateResult.UpdatedList.Count,
                updatedFiltersLog);
        }

        /// <summary>
        /// Updates each requested type in order and keys its UpdateResult by type. A type listed
        /// twice makes result.Add throw ArgumentException on the second occurrence.
        /// </summary>
        public Dictionary<FilterListType, UpdateResult> UpdateFilters(bool ignoreFiltersExpiration, bool ignoreFiltersStatus,
            params FilterListType[] filterTypes)
        {
            if (!filterTypes.Any())
            {
                Logger.Warn("You didn't indicate filter list types to download. Application will initialize all types.");
            }

            var result = new Dictionary<FilterListType, UpdateResult>();
            foreach (var type in filterTypes)
            {
                Logger.Info("Start of filters updating for type: {0}", type);
                UpdateFiltersByType(result, ignoreFiltersExpiration, ignoreFiltersStatus, type);
            }

            // Published once after all types are processed, not once per type.
            OnFilterManagerStateChanged();
            return result;
        }

        /// <summary>
        /// Both Main and OptimizedFilters managers are asked to switch locale, and each call runs
        /// before the results are combined.
        /// </summary>
        public bool ChangeLocale(string suggestedLocale)
        {
            
            bool resultMain = filterManagerStateService.GetFilterListManager(FilterListType.Main).ChangeLocale(suggestedLocale);
            Logger.Verbose("The filters language was changed with result: {0}. Suggestion locale is: {1}", resultMain, suggestedLocale);
            bool resultOptimized = filterManagerStateService.GetFilterListManager(FilterListType.OptimizedFilters).ChangeLocale(suggestedLocale);
            Logger.Verbose("The filters language was changed with result: {0}. Suggestion locale is: {1}", resultOptimized, suggestedLocale);
            OnFilterManagerStateChanged();
            // True only when both managers report success; the non-short-circuit & is applied to
            // values already computed above.
            return resultMain & resultOptimized;
        }

        /// <summary>
        /// The optional filterTypes acts as a whitelist: when it is non-empty and lacks the target
        /// type, nothing is added. UpdateFilters calls this without it, so every listed type is
        /// updated.
        /// </summary>
        private void UpdateFiltersByType(Dictionary<FilterListType, UpdateResult> result,
           bool ignoreFiltersExpiration, bool ignoreFiltersStatus, FilterListType targetFilterType, params FilterListType[] filterTypes)
        {
            if (filterTypes != null && filterTypes.Length > 0 && !filterTypes.Contains(targetFilterType))
            {
                return;
            }

            var filterManager = filterManagerStateService.GetFilterListManager(targetFilterType);
            UpdateResult methodResult = UpdateFilters(ignoreFiltersExpiration, ignoreFiltersStatus, filterManager);
            result.Add(targetFilterType, methodResult);
        }

        /// <summary>
        /// Synchronously update filters by id and type with ignoring the expiration date
        /// </summary>
        /// <param name="result">Result dictionary</param>
        /// <param name="filterIds">Filter IDs</param>
        /// <param name="targetFilterType">Type of filter which need to update</param>
        /// <param name="allFilterTypes">Filter types from which specified filter can exist</param>
        private void ForceUpdateFiltersByIdType(Dictionary<FilterListType, UpdateResult> result,
           List<int> filterIds, FilterListType targetFilterType, params FilterListType[] allFilterTypes)
        {
            if (allFilterTypes != null && allFilterTypes.Length > 0 && !allFilterTypes.Contains(targetFilterType))
            {
                return;
            }

            var filterManager = filterManagerStateService.GetFilterListManager(targetFilterType);
            UpdateResult updateResult = filterManager.ForceUpdateFiltersByIds(filterIds, securityRetries);
            result.Add(targetFilterType, updateResult);
        }

        /// <summary>
        /// Always considers Main then OptimizedFilters with the same id list; null or empty
        /// filterTypes means both are updated, otherwise only the listed ones. No state-changed
        /// message is published here.
        /// </summary>
        public Dictionary<FilterListType, UpdateResult> ForceUpdateFilters(List<int> filterIds, params FilterListType[] filterTypes)
        {
            var result = new Dictionary<FilterListType, UpdateResult>();
            Logger.Info("Start of filters updating");

            ForceUpdateFiltersByIdType(result, filterIds, FilterListType.Main, filterTypes);
            Logger.Info("Start of filters updating for optimized filter list");
            ForceUpdateFiltersByIdType(result, filterIds, FilterListType.OptimizedFilters, filterTypes);

            return result;
        }


        public void PullMetadata(params FilterListType[] filterTypes)
        {
            // Null or empty means pull metadata for both Main and OptimizedFilters; otherwise only
            // the listed types are pulled.
            bool emptyParam = filterTypes == null || filterTypes.Length == 0;
            if (emptyParam || filterTypes.Contains(FilterListType.Main))
            {
                Logger.Info("Pulling metadata for the main filters");
                LogPullMetadataResult(filterManagerStateService.GetFilterListManager(FilterListType.Main).PullMetadata(), FilterListType.Main);
            }
            if (emptyParam || filterTypes.Contains(FilterListType.OptimizedFilters))
            {
                Logger.Info("Pulling metadata for the optimized filters");
                LogPullMetadataResult(filterManagerStateService.GetFilterListManager(FilterListType.OptimizedFilters).PullMetadata(), FilterListType.OptimizedFilters);
            }
        }

        private static void LogPullMetadataResult(PullMetadataResult result, FilterListType filterListType)
        {

            // Below the verbose level only a one-line info message is logged and the result is not
            // inspected, so null results are not reported in that mode.
            if (Logger.Level < LogLevel.Verbose)
            {
                // All the info that we logger is meaningful only in the verbose mode, so we do not even collect it if we do not need to log it.
                Logger.Info("Metadata for {0} filters have been pulled.", filterListType);
                return;
            }

            if (result == null)
            {
                Logger.Verbose("The pull metadata result is null");
                return;
            }

            var resultMessageBuilder = new StringBuilder();
            resultMessageBuilder.AppendFormat("Metadata for {0} filters have pulled with result: ", filterListType);
            resultMessageBuilder.AppendFormat("ADDED FILTERS: {0}. ", result.AddedFilters);
            resultMessageBuilder.AppendFormat("REMOVED FILTERS: {0}. ", result.RemovedFilters);

            // A null MovedFilters list is treated as zero moved filters, and the detail section
            // below is skipped.
            int movedFiltersCount = result.MovedFilters?.Count ?? 0;
            resultMessageBuilder.AppendFormat("MOVED FILTERS: {0}.", movedFiltersCount);
            if (movedFiltersCount > 0)
            {
                // The header ends the line, then every moved pair follows on a single line, e.g.
                // "12 -> 345. 13 -> 346. ".
                resultMessageBuilder.AppendLine(" (PREVIOUS ID -> NEW ID):");
                foreach (var filter in result.MovedFilters)
                {
                    resultMessageBuilder.AppendFormat("{0} -> {1}. ", filter.PreviousId, filter.NewId);
                }
            }

            Logger.Verbose(resultMessageBuilder.ToString());
        }

        /// <summary>
        /// Synchronously install specified list of subscriptions
        /// </summary>
        /// <param name="filterIds">Filter ids</param>
        /// <param name="filterType">Filter type</param>
        /// <param name="updateOnInstall">Force install and update list of filters</param>
        /// <param name="enableAfterInstall">Enable filters after installation</param>
        public UpdateResult InstallFilters(List<int> filterIds, FilterListType filterType, bool updateOnInstall, bool enableAfterInstall = true)
        {
            Logger.Info("Installation of list filters with ids: {0}", string.Join(", ", filterIds));
            IFilterListManager manager = filterManagerStateService.GetFilterListManager(filterType);
            // The true flag installs; UnInstallFilters passes false to the same call.
            var filtersInstalled = manager.InstallFilterLists(filterIds, true);
            Logger.Info("{0} of filters for '{1}' type were installed", filtersInstalled, filterType);
            if (enableAfterInstall)
            {
                SetFiltersState(filterIds, filterType, true);
            }
            // Chooses which ids get the force update: all of them when updateOnInstall is set,
            // otherwise only those with no stored rules.
            List<int> updatedList = GetNotAddedFiltersIds(filterIds, updateOnInstall, filterType);

            if (updatedList == null || !updatedList.Any())
            {
                Logger.Verbose("All filters have already been additionally updated." +
                               " UpdatingOnInstall will not be called for filters with id: {0}",
                    string.Join(", ", filterIds));
                return null;
            }

            // A null result from the manager is replaced by a new UpdateResult, so this path never
            // returns null once an update has run.
            UpdateResult updateResult = manager.ForceUpdateFiltersByIds(updatedList, securityRetries) ?? new UpdateResult();
            LogUpdateResult(updateResult);
            return updateResult;
        }

        /// <summary>
        /// Example with updateOnInstall false: ids [1, 2, 3] with stored rules for [2] yield [1,
        /// 3]. Except also drops duplicate ids, and an empty result makes InstallFilters skip the
        /// update.
        /// </summary>
        private List<int> GetNotAddedFiltersIds(List<int> filterIds, bool updateOnInstall, FilterListType filterType)
        {
            if (updateOnInstall)
            {
                Logger.Verbose("Update on install is true. Filters with ids: {0} will be updated after adding in database", string.Join(", ", filterIds));
                return filterIds;
            }

            List<int> filterIdsWithRules = filterManagerStateService.GetFilterIdsWithRules(filterIds, filterType);

            List<int> emptyFilterIds = filterIds.Except(filterIdsWithRules).ToList();

            Logger.Verbose(
                "Update on install is false. Filters with ids: {0} do not have rules. These filters have to be updated after setting rules into database",
                string.Join(", ", emptyFilterIds));

            return emptyFilterIds;
        }

        /// <summary>
        /// Synchronously unInstall specified list of subscriptions
        /// </summary>
        /// <param name="filterIds">Filter ids</param>
        /// <param name="filterType">Filter type</param>
        public void UnInstallFilters(List<int> filterIds, FilterListType filterType)
        {
            Logger.Info("UnInstalling of list of filters with ids: {0}", string.Join(", ", filterIds));
            var filtersUnInstalled = filterManagerStateService.GetFilterListManager(filterType).InstallFilterLists(filterIds, false);

            DeleteCustomFilters(filterIds, filterType);

            Logger.Info("{0} of filters for '{1}' type were UnInstalled", filtersUnInstalled, filterType);
        }

        /// <summary>
        /// Wraps the single id in a list and forwards to the list overload, so it also publishes a
        /// state-changed message.
        /// </summary>
        public void SetFiltersState(int filterId, FilterListType filterType, bool state)
        {
            SetFiltersState(new List<int>(new[] { filterId }), filterType, state);
        }

        public void SetFiltersState(List<int> filterIds, FilterListType filterType, bool state)
        {
            // Enables or disables the given ids in the type's manager; the returned count is only
            // logged.
            var filterChanged = filterManagerStateService.GetFilterListManager(filterType).EnableFilterLists(filterIds, state);
            Logger.Info("{0} of filters with type '{1}' were changed", filterChanged, filterType);
            OnFilterManagerStateChanged();
        }

        /// <summary>
        /// Updates custom filter metadata
        /// </summary>
        /// <param name="filterId">Filter id</param>
        /// <param name="filterType">Filter type</param>
        /// <param name="isTrusted">Trusted or not</param>
        /// <param name="filterTitle">Filter title</param>
        public void SetFilterMetadata(int filterId, FilterListType filterType, bool isTrusted, string filterTitle)
        {
            // Only ids recognised as custom filter ids may have title or trust changed; others
            // return without touching the manager or publishing.
            if (!Sollenix.Commons.RustConstants.IsCustomFilterId(filterId))
            {
                Logger.Verbose("Cannot change non customfilter: {0}.", filterId);
                return;
            }
            var filterChanged = filterManagerStateService.GetFilterListManager(filterType)
                .UpdateCustomFilterMetadata(filterId, filterTitle, isTrusted);
            Logger.Info("Custom filter {0} were changed with result: {1}, type: '{2}'.", filterId, filterChanged, filterType);
            OnFilterManagerStateChanged();
        }

        /// <summary>
        /// Notifies hub subscribers that filter state changed; the message carries no details about
        /// which filters or types.
        /// </summary>
        private void OnFilterManagerStateChanged()
        {
            hub.Publish(new FilterManagerStateChangedMessage());
        }

        /// <summary>
        /// Removes custom filter lists for the ids in the given type's manager; the count returned
        /// by the manager is only logged.
        /// </summary>
        private void DeleteCustomFilters(List<int> filterIds, FilterListType type)
        {
            var count = filterManagerStateService.GetFilterListManager(type).DeleteCustomFilterLists(filterIds);
            Logger.Info("Deleted {0} custom filters by ids: {1}", string.Join(", ", filterIds), count);
        }

        /// <summary>
        /// The stored metadata decides the branch: custom filters go straight to
        /// DeleteCustomFilters, and others are uninstalled. Missing metadata stops before any
        /// change.
        /// </summary>
        public void DeleteFilterSubscription(int filterId, FilterListType type)
        {
            var metaData = filterManagerStateService.GetStoredFilterMetadata(filterId, type);
            if (metaData == null)
            {
                Logger.Warn("Couldn't find metadata in database with id: {0}", filterId);
                return;
            }

            var filterIds = new List<int>(new[] { filterId });
            if (metaData.IsCustom)
            {
                DeleteCustomFilters(new List<int>(new[] { filterId }), type);
                Logger.Info("Filter list custom file with id {0} was deleted", filterId);
            }
            else
            {
                UnInstallFilters(filterIds, type);
            }
            // Whichever branch ran, the id is then disabled (publishing a message), passed to
            // DeleteCustomFilters again, and a final state-changed message is published.
            SetFiltersState(filterId, type, false);
            DeleteCustomFilters(filterIds, type);
            OnFilterManagerStateChanged();
            Logger.Info("Deletion of filter list with id {0} has been completed", filterId);
        }

        /// <summary>
        /// Any exception from installation, enabling or publishing is logged and turned into a null
        /// return, so callers must check for null.
        /// </summary>
        public FullFilterList InstallCustomFilter(string downloadUrl, bool isTrusted, string title, string description,
            FilterListType filterType)
        {
            var manager = filterManagerStateService.GetFilterListManager(filterType);
            try
            {
                // if downloadUrl is not empty, then we need an actual version
                // otherwise, it is an empty filter and we can guarantee that it was updated now.
                var installedFilter = string.IsNullOrEmpty(downloadUrl)
                    ? manager.InstallCustomFilterFromString(string.Empty,
                        ToUnixTimestamp(DateTimeUtils.Now), true,
                        isTrusted, string.Empty, title, description)
                    : manager.InstallCustomFilterList(downloadUrl, isTrusted, title, description);
                // The new list is marked installed by its assigned Id and then enabled, which
                // publishes a state-changed message.
                manager.InstallFilterLists(new List<int>(new[] { installedFilter.Id }), true);
                SetFiltersState(installedFilter.Id, filterType, true);
                return installedFilter;
            }
            catch (Exception e)
            {
                Logger.Error("Error couldn't install custom filter: {0}", e);
                return null;
            }
        }
    }
}
