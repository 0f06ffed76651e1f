using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Rules;
using SolleNix.Utils.SettingsUpgrade.Migration;
using SolleNix.Utils.Workaround;
using Sollenix.Commons;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Global.Settings;
using Sollenix.Service.Database;
using Sollenix.Service.FilterListManager;
using Sollenix.Service.Models.Models.Obsolete.Settings;
using FilterListType = global::FilterListManager.FilterListType;
using FilterMetadata = global::FilterListManager.StoredFilterMetadata;

namespace Sollenix.Service.Upgrade.Migration
{
    /// <summary>
    /// We move to the Filter List Manager, we use this migration to get all the filters to this new schema.
    /// </summary>
    [MigrationConfig(MigrationNumber, nameof(MigrationFiltersToManager), MigrationDate, null, true, false, false, 0)]
    [TempWorkaround("We move to the Filter List Manager, we use this migration to get all the filters to this new schema. Task: https://tracker.example/browse/AG-30228")]
    public class MigrationFiltersToManager : IMigration<SettingsConfiguration>
    {
        private const string MigrationDate = "7.20.4888.0";
        private const float MigrationNumber = 22;

        /// <summary>
        /// Legacy group ids. Either one is migrated as the user-rules filter.
        /// </summary>
        private const int CustomFiltersSubscriptionGroupV2 = 0;
        private const int SubscriptionUrlsSubscriptionGroupV2 = 200000;
        /// <summary>
        /// Filters with this id are never migrated.
        /// </summary>
        public const int STEALTH_MODE_STRIPPED_URLS_FILTER_ID = 1000000;

        /// <summary>
        /// Migrates filters to the new metadata storage
        /// </summary>
        /// <param name="currentSettingsConfiguration"><inheritdoc cref="IMigration{T}.Apply"/>.</param>
        /// <param name="updatedSettingsConfiguration"><inheritdoc cref="IMigration{T}.Apply"/>.</param>
        public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
        {
            // Everything is read from the updated configuration. The cast throws when it is not
            // the old settings model.
            var updatedSettings = (OldSettingsConfiguration)updatedSettingsConfiguration;
            var filters = updatedSettings.FilterSubscriptions;

            // A null list, settings map, group list or rule list aborts the whole migration,
            // because CleanDbData iterates all four.
            if (filters == null)
            {
                Logger.Warn("Can't migrate filters as they are null");
                return;
            }

            if (updatedSettings.FilterSubscriptionSettings == null)
            {
                Logger.Warn("Can't migrate filters as they settings are null");
                return;
            }

            if (updatedSettings.FilterSubscriptionGroups == null)
            {
                Logger.Warn("Can't migrate groups as they are null");
                return;
            }

            var filterSubscriptionRules = updatedSettings.FilterSubscriptionRules;

            if (filterSubscriptionRules == null)
            {
                Logger.Warn("Can't migrate filter subscription rules as they are null");
                return;
            }

            // The default lists only produce a warning. Nothing below reads them.
            if (updatedSettings.DefaultCommonFiltersSubscription == null)
            {
                Logger.Warn("Can't migrate default common filters subscription as they are null");
            }
            
            if (updatedSettings.DefaultExperimentalFiltersSubscription == null)
            {
                Logger.Warn("Can't migrate default experimental filters subscription as they are null");
            }

            // Filter managers are resolved lazily as they start to use db during the construction
            var filterManagerStateService = ServerServiceLocator.IoC.Resolve<IFilterManagerStateService>();
            var filterManagerService = ServerServiceLocator.IoC.Resolve<IFilterManagerService>();

            // Failures for single filters are caught inside the transfer, so the cleanup below
            // runs even if some filters were not moved.
            TransferFilters(filters, filterSubscriptionRules, updatedSettings.FilterSubscriptionSettings,
                filterManagerService, filterManagerStateService);

            CleanDbData(updatedSettings);
        }

        private void CleanDbData(OldSettingsConfiguration currentSettingsConfiguration)
        {
            // Despite the variable name, this is the preferences service, and every deletion goes
            // through it.
            var filterManagerStateService = ServerServiceLocator.IoC.Resolve<IPreferencesService>();

            foreach (var filter in currentSettingsConfiguration.FilterSubscriptions)
            {
                Logger.Info("Deleting filter {0}", filter);
                filterManagerStateService.DeleteFilterSubscription(filter.FilterId);
            }

            foreach (var rule in currentSettingsConfiguration.FilterSubscriptionRules)
            {
                Logger.Info("Deleting rule for filter {0}", rule.FilterId);
                // Rule entries are removed by filter id through the same subscription delete.
                filterManagerStateService.DeleteFilterSubscription(rule.FilterId);
            }

            foreach (var settings in currentSettingsConfiguration.FilterSubscriptionSettings)
            {
                Logger.Info("Deleting settings for type {0}", settings.Key);
                filterManagerStateService.DeleteFilterSubscriptionSettings(settings.Key);
            }

            foreach (var group in currentSettingsConfiguration.FilterSubscriptionGroups)
            {
                Logger.Info("Deleting filter groups {0} ({1})", group.GroupId, group.Name);
                filterManagerStateService.DeleteFilterGroup(group.GroupId);
            }
        }

        /// <summary>
        /// Transfer filters from the filter manager of the custom one.
        /// </summary>
        /// <param name="filters">A collection of filters to transfer</param>
        /// <param name="filterRules">A collection of rules</param>
        /// <param name="filterSubscriptionsSettingsMap">A filters settings map filter list </param>
        /// <param name="filterManagerService">A service that managers filter manager</param>
        /// <param name="filterManagerStateService">A service that helps to obtain a current state of filters from db</param>
        public static void TransferFilters(List<FilterSubscription> filters,
            List<FilterSubscriptionRules> filterRules,
            Dictionary<FilterSubscriptionType, FilterSubscriptionSettings> filterSubscriptionsSettingsMap,
            IFilterManagerService filterManagerService,
            IFilterManagerStateService filterManagerStateService)
        {
            Logger.InfoBeforeCall();

            // Init stores with default filters
            filterManagerService.PullMetadata();

            // Update storing metadata in filter manager
            filterManagerService.UpdateFilters(false, false);

            // Indexing throws KeyNotFoundException when either type is missing. This happens
            // outside the per-filter try, so it ends the migration.
            var experimentalFilterSettings = filterSubscriptionsSettingsMap[FilterSubscriptionType.Experimental];
            var commonFilterSettings = filterSubscriptionsSettingsMap[FilterSubscriptionType.Common];

            // The snapshot is taken once, after PullMetadata and UpdateFilters. Filters installed
            // during the loop are not reflected in it.
            var storedFilterMetadataCollectionByType = new Dictionary<FilterListType, List<FilterMetadata>>
            {
                { FilterListType.Common, filterManagerStateService.GetStoredFilterMetadata(FilterListType.Common) },
                { FilterListType.Experimental, filterManagerStateService.GetStoredFilterMetadata(FilterListType.Experimental) }
            };

            var invalidFiltersIds = new List<int>();
            // Every FilterListType value is visited. Any value other than Experimental uses the
            // Common settings.
            foreach (var type in (FilterListType[])Enum.GetValues(typeof(FilterListType)))
            {
                var typedFilters = type == FilterListType.Experimental ? experimentalFilterSettings : commonFilterSettings;

                // Each filter is checked once for each type and is migrated for every type whose
                // settings contain its id.
                foreach (var subscription in filters)
                {
                    try
                    {
                        if (!typedFilters.ContainsKey(subscription.FilterId))
                        {
                            Logger.Verbose("Filter {0} with type {1} doesn't contains in settings", subscription.FilterId, type);
                            continue;
                        }

                        // The stripped-URLs filter is skipped for every type.
                        if (subscription.FilterId == STEALTH_MODE_STRIPPED_URLS_FILTER_ID)
                        {
                            Logger.Warn("Stealth mode 'stripped tracking urls' filter shouldn't be installed");
                            continue;
                        }

                        // Reason of this check that migration is executed during update process, this strange action
                        // basically transfers filter with id 15 to 1.
                        CheckExperimentalEnablednessWortkaround(subscription, experimentalFilterSettings);

                        // At this point, id 15 under experimental settings has already been
                        // remapped to 1.
                        Logger.Info("Filter subscription for migrating: {0}, {1}, {2}", subscription.Name, subscription.FilterId, subscription.IsCustom);

                        // If filter from the manager we should pass it to arranged variable, otherwise install the filter as a custom one.
                        if (ShouldFilterBePassedIntoDefaultMetadata(subscription, storedFilterMetadataCollectionByType, type))
                        {
                            // The helper's name reads the opposite way: true means the filter is
                            // custom or unknown to the manager and is installed as a custom filter
                            // here.
                            SaveDefaultFilter(filterRules, filterManagerService, filterManagerStateService, subscription, type, typedFilters[subscription.FilterId]);
                        }
                        else
                        {
                            // Filters the manager already knows are collected and installed by id
                            // after the loop.
                            invalidFiltersIds.Add(subscription.FilterId);
                        }
                    }
                    catch (Exception ex)
                    {
                        // One failing filter is logged and skipped. This includes the
                        // InvalidOperationException thrown for empty metadata, so that error is
                        // also handled per filter.
                        Logger.QuietWarn(ex, "Problem migrating filter: {0} - {1}", subscription.Name, subscription.FilterId);
                    }
                }

                // Installed as one batch per type, after all filters for that type have been
                // examined.
                SaveInvalidFilters(filterRules, filterManagerService, filterManagerStateService, invalidFiltersIds, type, typedFilters);

                // Cleared so the next type starts with an empty batch.
                invalidFiltersIds.Clear();
            }

            Logger.InfoAfterCall();
        }

        /// <summary>
        /// Returns 'true' if filter should be installed as a custom one (it is custom or absent in the filter manager's metadata)
        /// </summary>
        /// <param name="filter"><see cref="FilterSubscription"/></param>
        /// <param name="storedFilterMetadataCollectionByType">Collection with pairs <see cref="FilterListType"/> and collection with metadata</param>
        /// <param name="type">Current type to migrate</param>
        /// <returns>True if filter should be installed as a custom one, false if filter manager already knows it</returns>
        /// <exception cref="InvalidOperationException">During attemp to compare filter metadata and filter list, list was empty/null</exception>
        private static bool ShouldFilterBePassedIntoDefaultMetadata(FilterSubscription filter,
            Dictionary<FilterListType, List<FilterMetadata>> storedFilterMetadataCollectionByType,
            FilterListType type)
        {
            // Custom filters always go the custom-install route, without consulting the metadata.
            if (filter.IsCustom)
            {
                return true;
            }

            if (!storedFilterMetadataCollectionByType.TryGetValue(type, out var filterMetadataList)
                || !filterMetadataList.Any())
            {
                var message =
                    $"Attemp to compare filter lists and arranged filter was made and list of {type} was empty, please " +
                    $"check '{nameof(IFilterManagerService)}.{nameof(IFilterManagerService.PullMetadata)}' method was invoked";
                Logger.Warn(message);

                // This is thrown into the caller's per-filter catch, so only this filter is
                // skipped.
                throw new InvalidOperationException(message);
            }

            // True when no non-custom metadata entry has this id. For example, id 7 present only
            // as a custom entry still counts as unknown.
            return filterMetadataList.FirstOrDefault(m => m.Id == filter.FilterId && !m.IsCustom) is null;
        }

        /// <summary>
        /// Saves invalid filters, filters that can't be passed into default
        /// </summary>
        /// <param name="filterRules">A collection of filter rules</param>
        /// <param name="filterManagerService"><see cref="IFilterManagerService"/></param>
        /// <param name="filterManagerStateService"><see cref="IFilterManagerStateService"/></param>
        /// <param name="invalidFilters">Collection of invalid filters</param>
        /// <param name="type"><see cref="FilterListType"/></param>
        /// <param name="filterSubscriptionsSettings"><see cref="FilterSubscriptionSettings"/></param>
        private static void SaveInvalidFilters(List<FilterSubscriptionRules> filterRules,
            IFilterManagerService filterManagerService,
            IFilterManagerStateService filterManagerStateService,
            List<int> invalidFilters,
            FilterListType type,
            FilterSubscriptionSettings filterSubscriptionsSettings)
        {
            // All ids are installed in one call, then rules and state are applied one id at a
            // time.
            filterManagerService.InstallFilters(invalidFilters, type, false);

            foreach (var filterId in invalidFilters)
            {
                var subscriptionRules = GetSubscriptionRules(filterRules, filterId);

                // Only disabled rules are carried over for manager-known filters. A filter without
                // rules gets an empty list.
                filterManagerStateService.SaveDisabledRules(filterId, subscriptionRules.DisabledRules, type);

                var enabled = filterSubscriptionsSettings[filterId];
                filterManagerService.SetFiltersState(filterId, type, enabled);
            }
        }

        /// <summary>
        /// Installs a custom filter with the given parameters
        /// </summary>
        /// <param name="filterRules">Collection of filter rules</param>
        /// <param name="filterManagerService"><see cref="IFilterManagerService"/></param>
        /// <param name="filterManagerStateService"><see cref="IFilterManagerStateService"/></param>
        /// <param name="filter"><see cref="FilterSubscription"/></param>
        /// <param name="type"><see cref="FilterListType"/></param>
        /// <param name="isEnabled">Indicates that filter is enabled</param>
        private static void SaveDefaultFilter(List<FilterSubscriptionRules> filterRules,
            IFilterManagerService filterManagerService,
            IFilterManagerStateService filterManagerStateService,
            FilterSubscription filter,
            FilterListType type,
            bool isEnabled)
        {
            int installedFilterId;

            // Both legacy group ids map onto the single user-rules filter.
            if ((filter.FilterId == CustomFiltersSubscriptionGroupV2) || (filter.FilterId == SubscriptionUrlsSubscriptionGroupV2))
            {
                // In this case we can install simple user rules
                filterManagerService.InstallFilters(new List<int> { RustConstants.UserFilterId }, type, false);
                installedFilterId = RustConstants.UserFilterId;
            }
            else
            {
                var filterPath = ComputePath(filter.SubscriptionUrl, filter.FilterId);
                // A null description becomes empty. A null path from ComputePath is passed on as
                // it is.
                installedFilterId = filterManagerService.InstallCustomFilter(filterPath, filter.IsTrusted, filter.Name, filter.Description ?? string.Empty, type).Id;
            }

            // Getting rules for the given filter by id
            var rules = GetSubscriptionRules(filterRules, filter.FilterId);

            // And need to update their id that we obtain after installing (filter manager has his own scheme of filter ids)
            rules.FilterId = installedFilterId;

            // Saving rules for the installed filter
            filterManagerStateService.SaveCustomFilterRules(rules, type);

            // And setting status of the just installed filter
            filterManagerService.SetFiltersState(installedFilterId, type, isEnabled);
        }
        
        private static string ComputePath(string possibleUriOrFilePath, int filterId)
        {
            // Null tells the caller there is no usable source path.
            if (string.IsNullOrEmpty(possibleUriOrFilePath))
            {
                Logger.Verbose("Url was not found for the filter with id: {0}", filterId);
                return null;
            }

            if (!ValidationUtils.IsLocalFile(possibleUriOrFilePath))
            {
                Logger.Trace("The filter's url with id: {0} wasn't a local file", filterId);
                return possibleUriOrFilePath;
            }

            // A local file that no longer exists yields null instead of a path.
            if (!File.Exists(possibleUriOrFilePath))
            {
                Logger.Verbose("The filter's local file with id: {0} wasn't found, migration skipped", filterId);
                return null;
            }

            // Local paths without the file prefix get it prepended. Paths that already have it
            // pass through unchanged.
            if (!StringUtils.StartsWith(possibleUriOrFilePath, Constants.FileSchema))
            {
                Logger.Verbose("The filter's local file with id: {0}, has non-correct path format (file:/// expected)", filterId);
                possibleUriOrFilePath = Constants.FileSchema + possibleUriOrFilePath;
            }

            return possibleUriOrFilePath;
        }

        /// <summary>
        /// Hack for BoilerPlate cause the only difference in filters situated in the different types boilerplates
        /// </summary>
        /// <param name="subscription">Filter subscription discovered by migration</param>
        /// <param name="existingCommonTypeFilterSettings">Experimental filter subscriptions</param>
        [TempWorkaround("We need this workaround for transferring 15 filter to 1")]
        private static void CheckExperimentalEnablednessWortkaround(FilterSubscription subscription,
            FilterSubscriptionSettings existingCommonTypeFilterSettings)
        {
            Logger.InfoBeforeCall();

            // Only id 15 is remapped, and only when the experimental settings contain it. Changing
            // the subscription object means later type passes and CleanDbData see id 1.
            if (!existingCommonTypeFilterSettings.ContainsKey(subscription.FilterId) || subscription.FilterId != 15)
            {
                return;
            }

            Logger.Warn("Workaround FilterId: filter id 15 => updated to 1, because only one type of size filter can exist and 15 (extended one) filter doesn't exist - experimental");
            subscription.FilterId = 1;

            // The flag for 15 is copied to key 1. Since this is the same dictionary as the
            // experimental typedFilters, the later lookup of id 1 succeeds.
            if (existingCommonTypeFilterSettings.ContainsKey(15))
            {
                existingCommonTypeFilterSettings[1] = existingCommonTypeFilterSettings[15];
            }
        }

        /// <summary>
        /// Returns a <see cref="FilterSubscriptionRules"/> from a collection by id, if was not find any, will return an instance with empty collections
        /// </summary>
        /// <param name="collection">Collection of rules</param>
        /// <param name="id">Filter id</param>
        /// <returns>Subscription rules</returns>
        private static FilterSubscriptionRules GetSubscriptionRules(List<FilterSubscriptionRules> collection, int id)
        {
            // With duplicate ids, the first match wins.
            var rules = collection.FirstOrDefault(r => r.FilterId == id);

            if (rules is not null)
            {
                return rules;
            }

            Logger.Info("There is no rule for the filter {0}", id);
            // The empty fallback is returned without being added to the collection.
            rules =  new FilterSubscriptionRules
            {
                DisabledRules = new List<string>(),
                Rules = new List<string>()
            };

            return rules;
        }
    }
}
