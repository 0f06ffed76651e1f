using System;
using System.Collections.Generic;
using System.Linq;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Global.Model.Settings;
using Sollenix.Ipc.Events;
using Sollenix.Service.AdBlocker;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Collections;
using SolleNix.Utils.Threading;
using TinyMessenger;

namespace Sollenix.Service.Settings.FilterSettingsSync
{
    /// <summary>
    /// Synchronizes annoyance option settings to service's filters
    /// </summary>
    public class AnnoyancesSyncService : IAnnoyancesSyncService, IDisposable
    {
        #region Constants
        
        /// <summary>
        /// Generic interval for throttling operations
        /// </summary>
        private readonly TimeSpan _throttleInterval = TimeSpan.FromMilliseconds(500);
        
        /// <summary>
        /// Interval between individual filter updates
        /// </summary>
        private readonly TimeSpan _throttleFilterInterval = TimeSpan.FromMilliseconds(500);
        
        /// <summary>
        /// Identifier for throttle key for this store updates 
        /// </summary>
        private const string OnSettingsChangedThrottleKey = @"OnSettingsChangedThrottleKey";
        
        /// <summary>
        /// Identifier for throttle key for filters updates
        /// </summary>
        private const string OnFiltersChangedThrottleKey = @"OnFiltersChangedThrottleKey";

        /// <summary>
        /// Cookie notices filter identifier
        /// </summary>
        private const int CookieNoticesFilterId = 18;

        /// <summary>
        /// Popups filter identifier
        /// </summary>
        private const int PopupsFilterId = 19;

        /// <summary>
        /// Mobile app banners filter identifier
        /// </summary>
        private const int MobileAppBannersFilterId = 20;

        /// <summary>
        /// Other annoyances filter identifier
        /// </summary>
        private const int OtherAnnoyancesFilterId = 21;

        /// <summary>
        /// Widgets filter identifier
        /// </summary>
        private const int WidgetsFilterId = 22;

        /// <summary>
        /// Annoyances filter group identifier
        /// </summary>
        private const int AnnoyancesGroupId = 4;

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
        /// Interface for accessing and managing annoyance settings
        /// </summary>
        private readonly IAnnoyancesSettingsService _annoyancesSettingsService;

        /// <summary>
        /// Service that provides access to system protection settings.
        /// </summary>
        private readonly IProtectionSettingsService _protectionSettingsService;

        /// <summary>
        /// Subscription to settings changes
        /// </summary>
        private TinyMessageSubscriptionToken _onSettingsChangedToken;

        /// <summary>
        /// Subscription to protection settings changes
        /// </summary>
        private TinyMessageSubscriptionToken _onProtectionSettingsChangedToken;
        
        /// <summary>
        /// Subscription to filter updates
        /// </summary>
        private TinyMessageSubscriptionToken _onFiltersChangedToken;

        /// <summary>
        /// Flag indicating whether bidirectional synchronization is currently paused
        /// </summary>
        private bool _isBidirectionalSyncPaused;
        
        /// <summary>
        /// Synchronization object for thread safety in reentrant calls
        /// </summary>
        private readonly object _lock = new object();
        #endregion
        
        /// <summary>
        /// Constructor
        /// </summary>
        public AnnoyancesSyncService(
            ITinyMessengerHub hub, 
            IFilterSubscriptionStateService filterSubscriptionStateService, 
            IFilterSubscriptionService filterSubscriptionService, 
            IAnnoyancesSettingsService annoyancesSettingsService, 
            IProtectionSettingsService protectionSettingsService)
        {
            // Dependencies are stored before subscribing, because a message delivered during
            // subscription would otherwise reach handlers that read unset fields.
            _hub = hub;
            _filterSubscriptionStateService = filterSubscriptionStateService;
            _filterSubscriptionService = filterSubscriptionService;
            _annoyancesSettingsService = annoyancesSettingsService;
            _protectionSettingsService = protectionSettingsService;

            // Both directions listen from construction. A sync only starts when a message arrives
            // or when sync is resumed.
            SubscribeToSettingsChanged();
            
            SubscribeToFiltersChanged();
        }

        /// <summary>
        /// Handles changes in protection settings, particularly annoyances blocking toggle
        /// </summary>
        private void OnProtectionSettingsChanged(ServiceProtectionSettingsChangedMessage m)
        {
            // A protection-settings change takes the same path as an annoyance-settings change.
            // The toggle itself is only read in the filters-to-settings direction.
            SettingsListenerBeginExecute();
        }

        #region FROM STORE TO FILTER SUBSCRIPTION - SETTINGS CHANGES LISTENER HANDLING
        
        /// <summary>
        /// Handles changes in annoyance settings and initiates filter subscription sync
        /// </summary>
        private void OnAnnoyancesSettingsChanged(ServiceAnnoyancesSettingsChangedMessage m)
        {
            SettingsListenerBeginExecute();
        }
        
        /// <summary>
        /// Trigger sync settings changed settings changed event with throttling
        /// </summary>
        private void SettingsListenerBeginExecute()
        {
            // This early check only avoids scheduling work. The flag is read again under the lock
            // when the throttled action runs.
            if (IsBidirectionalSyncPaused())
                return;
            
            // In case if it is duplicated call making double sync
            ThrottleEvent.Throttle(OnSettingsChangedThrottleKey, ExecuteSettingsListenerAction, _throttleInterval);
        }
        
        /// <summary>
        /// Handles synchronization of annoyance settings to filter subscriptions
        /// </summary>
        private void ExecuteSettingsListenerAction()
        {
            // The lock keeps this direction, the opposite direction, Pause/Resume and Dispose from
            // interleaving. Throttled callbacks may arrive on another thread.
            lock (_lock)
            {
                // Sync may have been paused or disposed between scheduling and running, so the
                // flag is checked again here.
                if (IsBidirectionalSyncPaused())
                    return;
                
                // The filters listener is removed before any filter state is written. Our own
                // updates would otherwise come back as a filters-changed message and be synced
                // back into settings.
                try
                {
                    // Temporarily disable listening filters to exclude reentrant call
                    UnsubscribeFromFiltersChanged();
                
                    // If this throws, the finally block still restores the filters listener.
                    SyncFilterSubscriptionsWithAnnoyancesSettings();
                }
                finally
                {
                    // Resume listening unless sync was paused
                    if (!_isBidirectionalSyncPaused)
                        SubscribeToFiltersChanged();
                }
            }
        }
        
        /// <summary>
        /// Synchronize filtering subscription with settings annoying settings 
        /// </summary>
        private void SyncFilterSubscriptionsWithAnnoyancesSettings()
        {
            // An empty list means none of the annoyance filters exist. Every annoyance that is on
            // is then queued for install, and nothing is queued for disable.
            var filters = _filterSubscriptionStateService.GetInstalledFilterSubscriptions(null, default(FilterSubscriptionType)).ToList();

            var annoyances = _annoyancesSettingsService.AnnoyancesSettings;
    
            // With no settings there is nothing to apply. Filters are left untouched rather than
            // treated as all off.
            if (annoyances == null)
            {
                Logger.Info($@"Annoyance Settings is null.");
                return;
            }
            
            // Ids are collected first so the service gets one call per direction, not one call per
            // filter.
            var installedSubscriptionIds = new List<int>();
            var uninstalledSubscriptionIds = new List<int>();

            // Handling cookie notices filter
            ProcessAnnoyanceFilter(CookieNoticesFilterId, annoyances.BlockCookieNotices, filters, installedSubscriptionIds, uninstalledSubscriptionIds);
            
            // Handling popups filter
            ProcessAnnoyanceFilter(PopupsFilterId, annoyances.BlockPopups, filters, installedSubscriptionIds, uninstalledSubscriptionIds);
            
            // Handling widgets filter
            ProcessAnnoyanceFilter(WidgetsFilterId, annoyances.BlockWidgets, filters, installedSubscriptionIds, uninstalledSubscriptionIds);
            
            // Handling mobile app
            ProcessAnnoyanceFilter(MobileAppBannersFilterId, annoyances.BlockMobileAppBanners, filters, installedSubscriptionIds, uninstalledSubscriptionIds);
            
            // Handling other
            ProcessAnnoyanceFilter(OtherAnnoyancesFilterId, annoyances.BlockOtherAnnoyances, filters, installedSubscriptionIds, uninstalledSubscriptionIds);
            
            // Only enabling asks for filter download, since a newly installed filter needs its
            // rules fetched. Either list may be empty, and both calls are still made.
            _filterSubscriptionService.UpdateFilterSubscriptionState(installedSubscriptionIds, true, null, true, FilterSubscriptionType.Standard);
            // Disabling keeps the subscription installed and only turns it off.
            _filterSubscriptionService.UpdateFilterSubscriptionState(uninstalledSubscriptionIds, false, null, false, FilterSubscriptionType.Standard);
        }

        /// <summary>
        /// Handles the installation or uninstallation logic for an annoyance filter
        /// </summary>
        /// <param name="filterId">Filter identifier</param>
        /// <param name="shouldBeEnabled">True if filter should be enabled</param>
        /// <param name="currentFilters">Current installed filter subscriptions</param>
        /// <param name="filtersToInstall">Collection to add filter IDs that need to be installed</param>
        /// <param name="filtersToUninstall">Collection to add filter IDs that need to be uninstalled</param>
        private static void ProcessAnnoyanceFilter(
            int filterId, 
            bool shouldBeEnabled, 
            IEnumerable<FilterSubscription> currentFilters,
            List<int> filtersToInstall,
            List<int> filtersToUninstall)
        {
            // Find filter subscription
            var currentFilterSubscription = FindFilterSubscriptionInGroup(filterId, currentFilters);
            
            // Not exists - need to install only if enable
            if (currentFilterSubscription == null)
            {
                // A filter that is absent and should be off already matches the settings, so there
                // is nothing to disable.
                if (!shouldBeEnabled)
                    return;
                
                // An absent filter that should be on goes to the install list, the same list used
                // for enabling existing ones.
                Logger.Info($@"Filter #{filterId} does not exist - need to install");
                filtersToInstall.Add(filterId);
            }
            else
            {
                // State in store equals
                if (currentFilterSubscription.IsEnabled == shouldBeEnabled)
                {
                    // Ids whose state already matches are left out of both lists, so unchanged
                    // filters cause no service calls.
                    Logger.Info($@"Filter #{filterId} state not changed - skipping");
                }
                else
                {
                    // For example, an installed filter with IsEnabled false and shouldBeEnabled
                    // true goes to filtersToInstall. The reverse case goes to filtersToUninstall.
                    var to = shouldBeEnabled ? filtersToInstall : filtersToUninstall;
                    var action = shouldBeEnabled ? @"Enable" : @"Disable";
                    Logger.Info($@"{action} filter #{filterId}");
                    to.Add(filterId);
                }
            }
        }
        
        
        /// <summary>
        /// Find installed filter subscription
        /// </summary>
        private static FilterSubscription FindFilterSubscriptionInGroup(int filterId, IEnumerable<FilterSubscription> filters)
        {
            // Only the filter id is matched, despite the method name. If the list holds the same
            // id twice, the first entry decides.
            return filters.FirstOrDefault(f => f.FilterId == filterId);
        }
        #endregion
        
        #region FROM FILTER SUBSCRIPTION - TO STORE - FILTER CHANGES LISTENER HANDLING

        /// <summary>
        /// Event handler that processes actions when filters in the filtering service are updated
        /// </summary>
        private void OnFiltersChanged(ServiceFiltersChangedMessage m)
        {
            // A filters-changed message is raised for any filter, not only annoyance ones. The
            // throttled sync then compares all five flags.
            FiltersListenerOnBeginExecute();
        }
        
        /// <summary>
        /// Trigger sync settings changed filters with throttling interval
        /// </summary>
        private void FiltersListenerOnBeginExecute()
        {
            // This early check avoids scheduling while paused. The flag is checked again under the
            // lock.
            if (IsBidirectionalSyncPaused())
                return;
            
            // In case if it is duplicated call making double sync
            ThrottleEvent.Throttle(OnFiltersChangedThrottleKey, FilterListenerOnExecuteAction, _throttleFilterInterval);
        }
        
        /// <summary>
        /// Handles changes to filter subscription state and syncs to annoyance settings when enabled
        /// </summary>
        private void FilterListenerOnExecuteAction()
        {
            // This uses the same lock as the settings direction, so the two syncs never run at the
            // same time.
            lock (_lock)
            {
                // Pause or Dispose may have happened after the throttled call was scheduled.
                if (IsBidirectionalSyncPaused())
                    return;
                
                // Both settings listeners are removed, annoyance and protection. Saving settings
                // below would otherwise trigger a settings-to-filters sync.
                try
                {
                    // Prevent execution reentrant call
                    UnsubscribeFromSettingsChanged();

                    // If this throws, the finally block still restores the settings listeners.
                    SyncSettingsWithFilterSubscriptions();
                }
                finally
                {
                    // Resume listening unless sync was paused
                    if (!_isBidirectionalSyncPaused)
                        SubscribeToSettingsChanged();
                }   
            }
        }

        /// <summary>
        /// Updates annoyance settings based on current filter subscription states
        /// </summary>
        private void SyncSettingsWithFilterSubscriptions()
        {
            // Settings are derived from the installed list, so a missing filter counts as off.
            var filters = _filterSubscriptionStateService.GetInstalledFilterSubscriptions(null, default(FilterSubscriptionType)).ToList();

            // If blocking is off and no filter of the annoyances group is installed, the sync
            // stops. Otherwise an empty filter list would reset all five flags to false. For
            // example, with no filters installed every IsFilterEnabled returns false.
            if (!_protectionSettingsService.ProtectionSettings.IsAnnoyancesBlockingEnabled
                && !IsPossibleAnnoyanceFilterInstalled(filters))
            {
                Logger.Verbose(@"Possible annoyance filters is not installed and annoyances blocking is not enabled - skip sync");
                return;
            }
            
            // Make deep copy
            var annoyancesSettings = _annoyancesSettingsService.AnnoyancesSettings.Copy();
            
            // Update settings from filters
            annoyancesSettings.BlockCookieNotices = IsFilterEnabled(CookieNoticesFilterId, filters);
            // The same five ids are used as in the settings-to-filters direction. Keep both lists
            // in step.
            annoyancesSettings.BlockPopups = IsFilterEnabled(PopupsFilterId, filters);
            annoyancesSettings.BlockWidgets = IsFilterEnabled(WidgetsFilterId, filters);
            annoyancesSettings.BlockMobileAppBanners = IsFilterEnabled(MobileAppBannersFilterId, filters);
            annoyancesSettings.BlockOtherAnnoyances = IsFilterEnabled(OtherAnnoyancesFilterId, filters);
            
            // If nothing changed, skip
            if (_annoyancesSettingsService.AnnoyancesSettings.Equals(annoyancesSettings))
                return;
        
            // Save annoyance settings to store
            _annoyancesSettingsService.AnnoyancesSettings = annoyancesSettings;
        }
        
        /// <summary>
        /// Check is filter installed and enabled
        /// </summary>
        private static bool IsFilterEnabled(int filterId, IEnumerable<FilterSubscription> filters)
        {
            // Absent and disabled filters both give false.
            var filter = FindFilterSubscriptionInGroup(filterId, filters);
            return filter != null && filter.IsEnabled;
        }
        
        /// <summary>
        /// Checks if any possible annoyance filters are installed
        /// </summary>
        /// <param name="filters">Current list of installed filters</param>
        private static bool IsPossibleAnnoyanceFilterInstalled(IEnumerable<FilterSubscription> filters)
        {
            // Any installed filter in group 4 counts, enabled or not.
            return filters.Any(f => f.GroupId == AnnoyancesGroupId);
        }
        #endregion

        /// <summary>
        /// Temporarily stop any synchronization process
        /// </summary>
        public void PauseBidirectionalSync()
        {
            // This takes the same lock as the sync actions, so a running sync completes before the
            // listeners are removed.
            lock (_lock)
            {
                // The flag is set before unsubscribing. Both finally blocks read it, so a sync
                // finishing later does not resubscribe.
                _isBidirectionalSyncPaused = true;
                UnsubscribeFromMessageChannels();
            }
        }
        
        /// <summary>
        /// Resumes synchronization after being paused
        /// </summary>
        public void ResumeBidirectionalSync()
        {
            lock (_lock)
            {
                // Only the settings listeners are restored here. The filters listener comes back
                // from the finally block of the call below.
                _isBidirectionalSyncPaused = false;
                SubscribeToSettingsChanged();
            }
            
            // This runs an immediate, unthrottled settings-to-filters sync, so changes made while
            // paused are pushed to filters. It takes the lock itself.
            ExecuteSettingsListenerAction();
        }

        /// <summary>
        /// This is also called outside the lock from the begin-execute methods. That read is only
        /// an early skip, and the locked call repeats it.
        /// </summary>
        private bool IsBidirectionalSyncPaused()
        {
            if (_isBidirectionalSyncPaused)
            {
                Logger.Verbose(@"Bidirectional sync is currently paused - skip execution");
                return true;
            }

            return false;
        }
        
        #region Hub subscription management
        /// <summary>
        /// Subscribe or resubscribe for changes in settings
        /// </summary>
        private void SubscribeToSettingsChanged()
        {
            // The null checks make resubscribing safe to repeat. An existing subscription is not
            // doubled.
            if (_onSettingsChangedToken == null)
                _onSettingsChangedToken = _hub.Subscribe<ServiceAnnoyancesSettingsChangedMessage>(OnAnnoyancesSettingsChanged);

            if (_onProtectionSettingsChangedToken == null)
                _onProtectionSettingsChangedToken = _hub.Subscribe<ServiceProtectionSettingsChangedMessage>(OnProtectionSettingsChanged);
        }
        
        /// <summary>
        /// Subscribe or resubscribe for changes in filters
        /// </summary>
        private void SubscribeToFiltersChanged()
        {
            // This is only subscribed when no token is held, so repeated calls do not register the
            // handler twice.
            if (_onFiltersChangedToken == null)
                _onFiltersChangedToken = _hub.Subscribe<ServiceFiltersChangedMessage>(OnFiltersChanged);
        }
        
        /// <summary>
        /// Remove subscription for changes in settings
        /// </summary>
        private void UnsubscribeFromSettingsChanged()
        {
            // Each token is set to null after disposing, so the subscribe methods know to
            // subscribe again.
            _onSettingsChangedToken?.Dispose();
            _onSettingsChangedToken = null;
            
            _onProtectionSettingsChangedToken?.Dispose();
            _onProtectionSettingsChangedToken = null;
        }
        
        /// <summary>
        /// Remove subscription for changes in filters
        /// </summary>
        private void UnsubscribeFromFiltersChanged()
        {
            _onFiltersChangedToken?.Dispose();
            _onFiltersChangedToken = null;
        }
        
        /// <summary>
        /// Unsubscribe from all message listeners
        /// </summary>
        private void UnsubscribeFromMessageChannels()
        {
            UnsubscribeFromSettingsChanged();
            UnsubscribeFromFiltersChanged();
        }
        #endregion
        
        /// <summary>
        /// Cleanup resources and unsubscribe from events
        /// </summary>
        public void Dispose()
        {
            lock (_lock)
            {
                // Setting the paused flag makes throttled actions that are still pending return
                // without work after disposal.
                _isBidirectionalSyncPaused = true;
                UnsubscribeFromMessageChannels();
            }
        }
    }
}
