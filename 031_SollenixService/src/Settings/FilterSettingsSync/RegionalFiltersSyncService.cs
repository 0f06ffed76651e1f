using System;
using System.Collections.Generic;
using System.Linq;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Global.Model.Settings;
using Sollenix.Ipc.Events;
using Sollenix.Service.AdBlocker;
using Sollenix.Service.Models.Model.AdBlocker;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Collections;
using SolleNix.Utils.Threading;
using TinyMessenger;

namespace Sollenix.Service.Settings.FilterSettingsSync
{
    /// <summary>
    /// Synchronizes regional filter settings to service's filters
    /// </summary>
    public class RegionalFiltersSyncService : IRegionalFiltersSyncService, IDisposable
    {
        #region Constants
        
        /// <summary>
        /// Generic interval for throttling operations
        /// </summary>
        private readonly TimeSpan _throttleInterval = new TimeSpan(hours: 0, minutes: 0, seconds: 1);
        
        /// <summary>
        /// Interval between individual filter updates
        /// </summary>
        private readonly TimeSpan _throttleFilterInterval = new TimeSpan(hours: 0, minutes: 0, seconds: 1);
        
        /// <summary>
        /// Identifier for throttle key for this store updates 
        /// </summary>
        private const string OnSettingsChangedThrottleKey = @"RegionalOnSettingsChangedThrottleKey";
        
        /// <summary>
        /// Identifier for throttle key for filters updates
        /// </summary>
        private const string OnFiltersChangedThrottleKey = @"RegionalOnFiltersChangedThrottleKey";
        #endregion
        
        #region Private fields

        /// <summary>
        /// Message hub to subscribe to setting changes
        /// </summary>
        private readonly ITinyMessengerHub _hub;

        /// <summary>
        /// Interface for working with filter subscriptions
        /// </summary>
        private readonly IFilterSubscriptionStateService _filterSubscriptionStateService;

        /// <summary>
        /// Service for querying filter information
        /// </summary>
        private readonly IFilterSubscriptionService _filterSubscriptionService;

        /// <summary>
        /// Provides access to system protection settings
        /// </summary>
        private readonly IProtectionSettingsService _protectionSettingsService;

        /// <summary>
        /// Provides access to filter language groups
        /// </summary>
        private readonly IFilterLanguageGroupsService _filterLanguageGroupsService;

        /// <summary>
        /// Subscriptions to protection settings and filter language groups changes
        /// </summary>
        private TinyMessageSubscriptionToken _onSettingsChangedToken;
        /// <summary>
        /// This token is assigned once in the constructor and disposed only in Dispose. The sync
        /// paths never pause it.
        /// </summary>
        private readonly TinyMessageSubscriptionToken _onFilterLanguageGroupsChangedToken;

        /// <summary>
        /// Subscription to filter updates
        /// </summary>
        private TinyMessageSubscriptionToken _onFiltersChangedToken;

        /// <summary>
        /// Synchronization object for thread safety in reentrant calls
        /// </summary>
        private readonly object _lock = new object();
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public RegionalFiltersSyncService(
            ITinyMessengerHub hub,
            IFilterSubscriptionStateService filterSubscriptionStateService,
            IFilterSubscriptionService filterSubscriptionService,
            IProtectionSettingsService protectionSettingsService,
            IFilterLanguageGroupsService filterLanguageGroupsService)
        {
            // Dependencies are stored before subscribing, so handlers never see unset fields.
            _hub = hub;
            _filterSubscriptionStateService = filterSubscriptionStateService;
            _filterSubscriptionService = filterSubscriptionService;
            _protectionSettingsService = protectionSettingsService;
            _filterLanguageGroupsService = filterLanguageGroupsService;

            // Subscribe to settings and filter changes
            _onSettingsChangedToken = _hub.Subscribe<ServiceProtectionSettingsChangedMessage>(OnProtectionSettingsChanged);
            // There is no pause flag in this class. All three subscriptions are live from
            // construction until Dispose.
            _onFiltersChangedToken = _hub.Subscribe<ServiceFiltersChangedMessage>(OnFiltersChanged);
            // A change in the available language groups can change which filter ids a setting maps
            // to, so it triggers a settings-to-filters sync.
            _onFilterLanguageGroupsChangedToken = _hub.Subscribe<ServiceFilterLanguageGroupsChangedMessage>(OnFilterLanguageGroupsChanged);
        }
        #region Handle 'protection settings changed'
        /// <summary>
        /// Handles changes in protection settings
        /// </summary>
        private void OnProtectionSettingsChanged(ServiceProtectionSettingsChangedMessage message)
        {
            // Protection settings hold the regional filter list. Any change to them resyncs every
            // region.
            SettingsListenerBeginExecute();
        }

        /// <summary>
        /// Handles changes in FilterLanguageGroups available on service side.
        /// </summary>
        private void OnFilterLanguageGroupsChanged(ServiceFilterLanguageGroupsChangedMessage message)
        {
            // This uses the same throttle key as protection-settings changes, so the two merge
            // into one sync.
            SettingsListenerBeginExecute();
        }

        /// <summary>
        /// Begin execute settings listening with throttling
        /// </summary>
        private void SettingsListenerBeginExecute()
        {
            // Sync settings to store with throttling interval
            ThrottleEvent.Throttle(OnSettingsChangedThrottleKey, ExecuteSettingsChangedListenerOnExecute, _throttleInterval);
        }
        
        /// <summary>
        /// Synchronizes protection settings with filter subscriptions
        /// </summary>
        private void ExecuteSettingsChangedListenerOnExecute()
        {
            // The lock keeps this sync and the filters-to-settings sync from interleaving.
            lock (_lock)
            {
                // Temporarily disable listening filters to exclude reentrant call
                _onFiltersChangedToken?.Dispose();

                // The old filters subscription is disposed above. The finally block always creates
                // a new one, even after an exception.
                try
                {
                    // Sync setting to filter's
                    SyncFilterWithSettings();
                }
                finally
                {
                    // A new token replaces the disposed one on every run, so the filters listener
                    // is back once this direction finishes.
                    _onFiltersChangedToken = _hub.Subscribe<ServiceFiltersChangedMessage>(OnFiltersChanged);
                }
            }
        }
        
        /// <summary>
        /// Sync settings to filters
        /// </summary>
        private void SyncFilterWithSettings()
        {
            var settingsModel = _protectionSettingsService.ProtectionSettings;
            // Null settings and a null regional list both stop the sync, and no filter is changed.
            if (settingsModel?.RegionalFilters == null)
            {
                Logger.Warn($@"RegionalFilters settings is null");
                return;
            }

            // FilterLanguageGroups - global object available in Service and contains list of filters for individual regions
            var filterLanguageGroups = _filterLanguageGroupsService.FiltersLanguageGroups;
            // Without language groups no setting can be mapped to filter ids, so nothing is
            // changed.
            if (filterLanguageGroups == null || filterLanguageGroups.Length == 0)
            {
                Logger.Warn($@"FilterLanguageGroups is null or empty");
                return;
            }

            // Get all filter subscriptions
            var filtersInstalled = _filterSubscriptionStateService.GetInstalledFilterSubscriptions(null, default(FilterSubscriptionType)).ToList();
            
            // Changes are collected across all regions and sent in two batched calls at the end.
            var installedSubscriptionIds = new List<int>();
            var uninstalledSubscriptionIds = new List<int>();

            // Sync each setting to it's related filters
            foreach (var regionalFilterSetting in settingsModel.RegionalFilters)
            {
                // A setting whose Uid matches no group is skipped. Its filters are left as they
                // are.
                var filterIds = GetFilterIdsByFilterLanguageGroups(regionalFilterSetting, filterLanguageGroups);
                if (filterIds == null || filterIds.Length == 0)
                {
                    continue;
                }
                
                // Determine is any filter id enabled by our subscription
                var enabled = filterIds.Any(filterId => IsFilterEnabled(filterId, filtersInstalled));

                // If enabled already equal FilterSubscriptionModel.IsEnabled then skip making many HTTP requests
                if (regionalFilterSetting.Enabled == enabled)
                {
                    // When the region already matches, none of its filters are touched, even if
                    // some of them differ individually.
                    Logger.Verbose($@"FilterLanguageGroup: {regionalFilterSetting.Region} is already equal");
                    continue;
                }
                
                // When the region differs, every filter of the group is brought to the setting's
                // state.
                foreach (var filterId in filterIds)
                {
                    ProcessRegionalFilter(filterId, regionalFilterSetting.Enabled, filtersInstalled, installedSubscriptionIds, uninstalledSubscriptionIds);
                }
            }
            
            // Only enabling downloads filter rules. Both calls are made even with empty lists.
            _filterSubscriptionService.UpdateFilterSubscriptionState(installedSubscriptionIds, true, null, true, FilterSubscriptionType.Standard);
            _filterSubscriptionService.UpdateFilterSubscriptionState(uninstalledSubscriptionIds, false, null, false, FilterSubscriptionType.Standard);
        }
        
        /// <summary>
        /// Gets filter IDs for a specific filter language group based on its unique ID
        /// </summary>
        /// <param name="filterLanguageGroupSetting">Filter language group</param>
        /// <param name="filterLanguageGroups">List of available filter language groups</param>
        private static int[] GetFilterIdsByFilterLanguageGroups(RegionalFilterSetting filterLanguageGroupSetting, FilterLanguageGroup[] filterLanguageGroups)
        {
            // Only the setting's Uid is normalized here. The group's codes are sorted separately
            // below, so code order never affects the match.
            var normalizedUid = NormalizeLanguageCodes(filterLanguageGroupSetting.Uid);
            
            foreach (var filterLanguageGroup in filterLanguageGroups)
            {
                // The group codes are sorted the same way as the Uid, so for example "fr,de" and
                // "de,fr" compare equal.
                var languageCodes = JoinSortedLanguageCodes(filterLanguageGroup.LanguageCodes);

                // Matching ignores case, and the first matching group wins.
                if (string.Equals(languageCodes, normalizedUid, StringComparison.OrdinalIgnoreCase))
                {
                    return filterLanguageGroup.FilterIds;
                }
            }
            
            // Returning null makes the callers skip this setting.
            Logger.Verbose($@"Filter with uid=[{filterLanguageGroupSetting.Uid}] not found on remote");
            return null;
        }

        /// <summary>
        /// Normalizes language codes by sorting them and joining with comma
        /// </summary>
        /// <remarks>
        /// Codes for filters (language UIDs) vary between main applications.<br/>
        /// This is especially noticeable in SolleNix for Windows, where codes are especially diverse.<br/>
        /// All codes point to the same lists - the comparison is translationId.<br/>
        /// But we want to store the order similar to the codes that the Filters service provides.<br/>
        /// Therefore, this method normalizes the order of the codes.<br/>
        /// UIDs are case-sensitive here.
        /// </remarks>
        private static string NormalizeLanguageCodes(string languageCodes)
        {
            // Null or empty input is returned unchanged.
            if (string.IsNullOrEmpty(languageCodes))
                return languageCodes;

            // Split by comma, sort, and rejoin
            var codes = languageCodes.Split(',');

            // A single code needs no sorting and is returned as given.
            if (codes.Length <= 1)
                return languageCodes;

            var normalized = JoinSortedLanguageCodes(codes);

            // This logs only when sorting changed the order.
            if (!string.Equals(normalized, languageCodes, StringComparison.Ordinal))
            {
                Logger.Verbose($"Normalized language codes: {languageCodes} -> {normalized}");
            }

            return normalized;
        }

        /// <summary>
        /// Sorts language codes and joins them with comma
        /// </summary>
        private static string JoinSortedLanguageCodes(IEnumerable<string> languageCodes)
        {
            // Both sides go through this method, so they use the same ordering whatever comparer
            // OrderBy applies. Spaces around commas are not trimmed.
            return string.Join(@",", languageCodes.OrderBy(c => c));
        }
        
        /// <summary>
        /// Check if the specified filter is enabled
        /// </summary>
        private static bool IsFilterEnabled(int filterId, IEnumerable<FilterSubscription> filters)
        {
            // Only the first entry with this id is used. An absent filter counts as disabled.
            var filter = filters.FirstOrDefault(f => f.FilterId == filterId);
            return filter != null && filter.IsEnabled;
        }
        
        /// <summary>
        /// Handles the installation or uninstallation logic for a regional filter
        /// </summary>
        /// <param name="filterId">Filter identifier</param>
        /// <param name="shouldBeEnabled">True if filter should be enabled</param>
        /// <param name="currentFilters">Current installed filter subscriptions</param>
        /// <param name="filtersToInstall">Collection to add filter IDs that need to be installed</param>
        /// <param name="filtersToUninstall">Collection to add filter IDs that need to be uninstalled</param>
        private static void ProcessRegionalFilter(
            int filterId, 
            bool shouldBeEnabled, 
            IEnumerable<FilterSubscription> currentFilters,
            List<int> filtersToInstall,
            List<int> filtersToUninstall)
        {
            // Find filter subscription
            var existingSubscription = currentFilters.FirstOrDefault(f => f.FilterId == filterId);

            // Not exists - need to install only if enable
            if (existingSubscription == null)
            {
                // An absent filter that should be off already matches, so it is not queued.
                if (!shouldBeEnabled)
                    return;
                
                Logger.Info($@"Filter #{filterId} does not exist - need to install");
                // Absent filters are installed through the same enable call, which also downloads
                // their rules.
                filtersToInstall.Add(filterId);
            }
            else
            {
                // State in store equals
                if (existingSubscription.IsEnabled == shouldBeEnabled)
                {
                    Logger.Info($@"Filter #{filterId} state not changed - skipping");
                }
                else
                {
                    // For example, an installed filter with IsEnabled true and shouldBeEnabled
                    // false goes to the disable list.
                    var to = shouldBeEnabled ? filtersToInstall : filtersToUninstall;
                    var action = shouldBeEnabled ? @"Enable" : @"Disable";
                    Logger.Info($@"{action} filter #{filterId}");
                    to.Add(filterId);
                }
            }
        }
        #endregion

        #region Handle 'Filters changes'
        
        /// <summary>
        /// Event handler that processes actions when filters in the filtering service are updated
        /// </summary>
        private void OnFiltersChanged(ServiceFiltersChangedMessage message)
        {
            FiltersListenerOnBeginExecute();
        }
        
        private void FiltersListenerOnBeginExecute()
        {
            // Bursts of filter changes within one second result in a single settings sync.
            ThrottleEvent.Throttle(OnFiltersChangedThrottleKey, FiltersListenerOnExecute, _throttleFilterInterval);
        }
        
        private void FiltersListenerOnExecute()
        {
            // The lock serializes this sync with the settings-to-filters sync.
            lock (_lock)
            {
                // Temporarily disable listening settings to exclude reentrant call
                _onSettingsChangedToken?.Dispose();

                try
                {
                    // Sync from filters
                    SyncSettingsWithFilter();
                }
                finally
                {
                    // The settings listener is resubscribed even after an exception.
                    _onSettingsChangedToken =
                        _hub.Subscribe<ServiceProtectionSettingsChangedMessage>(OnProtectionSettingsChanged);
                }
            }
        }
        
        /// <summary>
        /// Sync filters
        /// </summary>
        private void SyncSettingsWithFilter()
        {
            var settings = _protectionSettingsService.ProtectionSettings;
            // Null settings or a null regional list stops the sync, and no save happens.
            if (settings?.RegionalFilters == null)
            {
                Logger.Warn($@"RegionalFilters settings is null");
                return;
            }

            var filterLanguageGroups = _filterLanguageGroupsService.FiltersLanguageGroups;
            // Without language groups no setting can be mapped, so no setting would change.
            if (filterLanguageGroups == null || filterLanguageGroups.Length == 0)
            {
                Logger.Warn($@"FilterLanguageGroups is null or empty");
                return;
            }

            // Get all filter subscriptions
            var filtersInstalled = _filterSubscriptionStateService.GetInstalledFilterSubscriptions(null, default(FilterSubscriptionType)).ToList();
            
            // Make deep copy settings
            var settingsCopy = settings.Copy();
            
            var changed = false;
            
            // Sync from each filter to settings
            foreach(var regionalFilterSetting in settingsCopy.RegionalFilters)
            {
                // Find group to get filter id
                var filterIds = GetFilterIdsByFilterLanguageGroups(regionalFilterSetting, filterLanguageGroups);
                if (filterIds == null || filterIds.Length == 0)
                    continue;
                
                // Determine is any filter enabled
                var enabled = filterIds.Any(filterId => IsFilterEnabled(filterId, filtersInstalled));
                
                if (regionalFilterSetting.Enabled == enabled)
                    continue;

                regionalFilterSetting.Enabled = enabled;
                changed = true;
            }
            
            // Saving only on a change avoids a settings message. That message would restart the
            // settings-to-filters sync once the listener is back.
            if (!changed)
                return;
            
            // Save copy
            _protectionSettingsService.ProtectionSettings = settingsCopy;
        }
        #endregion

        #region Unbox

        /// <summary>
        /// Dispose does not take the lock, so a sync that is running can still resubscribe after
        /// this returns.
        /// </summary>
        public void Dispose()
        {
            _onSettingsChangedToken?.Dispose();
            _onFiltersChangedToken?.Dispose();
            _onFilterLanguageGroupsChangedToken?.Dispose();
        }
        #endregion
    }
}
