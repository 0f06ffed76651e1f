using System;
using System.Collections.Generic;
using System.Linq;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Ipc.Events;
using Sollenix.Service.AdBlocker;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Collections;
using SolleNix.Utils.Threading;
using TinyMessenger;

namespace Sollenix.Service.Settings.FilterSettingsSync
{
    /// <summary>
    /// Handles synchronization of tracking protection settings with filter subscription states
    /// </summary>
    /// <remarks>
    /// This service maintains bidirectional sync between tracking protection settings (store)
    /// and filter subscriptions, ensuring that changes in either direction are reflected in the other.
    /// </remarks>
    public class TrackingProtectionSyncService : ITrackingProtectionSyncService, IDisposable
    {
        #region Constants
        
        /// <summary>
        /// Interval for throttling TP settings updates
        /// </summary>
        private readonly TimeSpan _throttleInterval = new TimeSpan(hours: 0, minutes: 0, seconds: 1);
        
        /// <summary>
        /// Interval for throttling filter updates
        /// </summary>
        private readonly TimeSpan _throttleFilterInterval = new TimeSpan(hours: 0, minutes: 0, seconds: 1);
        
        /// <summary>
        /// Identifier for throttle key for this store updates 
        /// </summary>
        private const string OnSettingsChangedThrottleKey = @"TrackingOnSettingsChangedThrottleKey";
        
        /// <summary>
        /// Identifier for throttle key for filters updates
        /// </summary>
        private const string OnFiltersChangedThrottleKey = @"TrackingOnFiltersChangedThrottleKey";

        /// <summary>
        /// Tracking protection filter identifier
        /// </summary>
        private const int TrackingProtectionFilterId = 3;

        /// <summary>
        /// URL tracking parameters filter identifier
        /// </summary>
        private const int UrlTrackingFilterId = 17;
        #endregion

        #region Private fields

        /// <summary>
        /// Hub for publishing and subscribing to messages between service components
        /// </summary>
        private readonly ITinyMessengerHub _hub;

        /// <summary>
        /// Subscription token for TP settings change events
        /// </summary>
        private TinyMessageSubscriptionToken _onSettingsChangedToken;

        /// <summary>
        /// Subscription token for filter subscription change events
        /// </summary>
        private TinyMessageSubscriptionToken _onFiltersChangedToken;
        
        /// <summary>
        /// Flag indicating whether bidirectional synchronization is currently paused
        /// </summary>
        private bool _isBidirectionalSyncPaused;

        /// <summary>
        /// Service for accessing filter subscription states
        /// </summary>
        private readonly IFilterSubscriptionStateService _filterSubscriptionStateService;

        /// <summary>
        /// Service for managing filter subscriptions
        /// </summary>
        private readonly IFilterSubscriptionService _filterSubscriptionService;

        /// <summary>
        /// Service for accessing and modifying protection settings
        /// </summary>
        private readonly IProtectionSettingsService _protectionSettingsService;

        /// <summary>
        /// Synchronization object for thread safety in reentrant calls
        /// </summary>
        private readonly object _lock = new object();
        #endregion
        
        /// <summary>
        /// Constructor
        /// </summary>
        public TrackingProtectionSyncService(
            ITinyMessengerHub hub,
            IFilterSubscriptionStateService filterSubscriptionStateService,
            IFilterSubscriptionService filterSubscriptionService,
            IProtectionSettingsService protectionSettingsService)
        {
            // Dependencies are stored before subscribing, so handlers never see unset fields.
            _hub = hub;
            _filterSubscriptionStateService = filterSubscriptionStateService;
            _filterSubscriptionService = filterSubscriptionService;
            _protectionSettingsService = protectionSettingsService;

            SubscribeToSettingsChanged();
            
            SubscribeToFiltersChanged();
        }
        #region TP SETTINGS TO FILTER

        /// <summary>
        /// Handles changes to tracking protection settings and synchronizes with filter subscriptions
        /// </summary>
        private void OnProtectionSettingsChanged(ServiceProtectionSettingsChangedMessage m)
        {
            // Any protection-settings change triggers this sync, not only changes to tracking
            // protection.
            SettingsListenerBeginExecute();
        }

        private void SettingsListenerBeginExecute()
        {
            // This check only avoids scheduling work. The flag is checked again under the lock.
            if (IsBidirectionalSyncPaused())
                return;

            // Sync settings to store with throttling interval in case if it is duplicated call making double sync
            ThrottleEvent.Throttle(OnSettingsChangedThrottleKey, ExecuteSettingsListenerAction, _throttleInterval);
        }
        
        private void ExecuteSettingsListenerAction()
        {
            // The lock keeps this direction, the opposite direction, Pause/Resume and Dispose from
            // interleaving.
            lock (_lock)
            {
                // Pause or Dispose may have happened after the throttled call was scheduled.
                if (IsBidirectionalSyncPaused())
                    return;
                
                try
                {
                    // The filters listener is removed before the filter updates below, so they are
                    // not synced back into the preset.
                    UnsubscribeFromFiltersChanged();

                    SyncFilterSubscriptionsWithTpFilterSettings();
                }
                finally
                {
                    // Listening resumes only while not paused. Pause and Dispose therefore leave
                    // the listener off.
                    if (!_isBidirectionalSyncPaused)
                        SubscribeToFiltersChanged();
                }   
            }            
        }

        /// <summary>
        /// Synchronize filtering subscription with settings tracking protection settings
        /// </summary>
        private void SyncFilterSubscriptionsWithTpFilterSettings()
        {
            // A missing filter in this list is treated as not installed, and is installed if the
            // preset wants it on.
            var filters = _filterSubscriptionStateService.GetInstalledFilterSubscriptions(null, default(FilterSubscriptionType)).ToList();

            var generalSettings = _protectionSettingsService.GeneralTrackingProtectionSettings;
            // The general settings and the preset must both be present before any filter is
            // changed.
            if (generalSettings == null)
            {
                Logger.Warn($@"TrackingProtectionSettings is null");
                return;
            }

            // Ids are collected so each direction takes one service call.
            var installedSubscriptionIds = new List<int>();
            var uninstalledSubscriptionIds = new List<int>();
            
            // Handle selected preset when it refers to custom
            var preset = _protectionSettingsService.TrackingProtectionSettingsPreset;
            // The preset holds the two flags that decide the filters. Without it nothing is
            // changed.
            if (preset == null)
            {
                Logger.Warn($"TrackingProtectionSettingsPreset is null.");
                return;
            }

            // Handling filter with ID 3 (Tracking URL parameters)
            ProcessFilter(TrackingProtectionFilterId, preset.BlockTrackers, filters, installedSubscriptionIds, uninstalledSubscriptionIds);
            
            // Handling filter with ID 17 (Strip tracking parameters from url)
            ProcessFilter(UrlTrackingFilterId, preset.StripUrl, filters, installedSubscriptionIds, uninstalledSubscriptionIds);

            // Only enabling downloads rules. Both calls are made even with empty lists.
            _filterSubscriptionService.UpdateFilterSubscriptionState(installedSubscriptionIds, true, null, true, FilterSubscriptionType.Standard);
            _filterSubscriptionService.UpdateFilterSubscriptionState(uninstalledSubscriptionIds, false, null, false, FilterSubscriptionType.Standard);
        }

        /// <summary>
        /// Handles the installation or uninstallation logic for a specified filter
        /// </summary>
        /// <param name="filterId">Filter identifier</param>
        /// <param name="shouldBeEnabled">True if filter should be enabled</param>
        /// <param name="currentFilters">Current installed filter subscriptions</param>
        /// <param name="filtersToInstall">Collection to add filter IDs that need to be installed</param>
        /// <param name="filtersToUninstall">Collection to add filter IDs that need to be uninstalled</param>
        private static void ProcessFilter(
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
                // An absent filter that should be off already matches, so it is not queued.
                if (!shouldBeEnabled)
                    return;
                
                Logger.Info($@"Filter #{filterId} does not exist - need to install");
                filtersToInstall.Add(filterId);
            }
            else
            {
                // State in store equals
                if (currentFilterSubscription.IsEnabled == shouldBeEnabled)
                {
                    Logger.Info($@"Filter #{filterId} state not changed - skipping");
                }
                else
                {
                    // For example, an installed, disabled filter with shouldBeEnabled true goes to
                    // the install list.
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
            // The filter id alone is matched, and the first entry wins.
            return filters.FirstOrDefault(f => f.FilterId == filterId);
        }
        #endregion

        #region FROM FILTER SUBSCRIPTION - TO STORE
        
        /// <summary>
        /// Handles changes to filter subscription states and synchronizes with tracking protection settings
        /// </summary>
        private void OnFiltersChanged(ServiceFiltersChangedMessage m)
        {
            // Any filter change leads to a comparison of just the two tracking filters.
            FiltersListenerOnBeginExecute();
        }
        
        private void FiltersListenerOnBeginExecute()
        {
            if (IsBidirectionalSyncPaused())
                return;
            
            // Bursts within one second merge into one sync.
            ThrottleEvent.Throttle(OnFiltersChangedThrottleKey, FilterListenerOnExecuteAction, _throttleFilterInterval);
        }
        
        private void FilterListenerOnExecuteAction()
        {
            // This uses the same lock as the settings direction.
            lock (_lock)
            {
                // The flag is checked again because pausing may have happened after scheduling.
                if (IsBidirectionalSyncPaused())
                    return;
                
                try
                {
                    // The settings listener is removed, so saving the preset does not restart the
                    // settings-to-filters sync.
                    UnsubscribeFromSettingsChanged();

                    SyncSettingsWithFilterSubscriptions();
                }
                finally
                {
                    // The listener comes back unless paused.
                    if (!_isBidirectionalSyncPaused)
                        SubscribeToSettingsChanged();
                }   
            }
        }
        
        /// <summary>
        /// Synchronize settings tracking protection settings with filtering subscriptions 
        /// </summary>
        private void SyncSettingsWithFilterSubscriptions()
        {
            var generalSettings =_protectionSettingsService.GeneralTrackingProtectionSettings;
            // Both must be non-null, matching the other direction, before the preset is written.
            if (generalSettings == null)
            {
                Logger.Warn($@"TrackingProtectionSettings is null");
                return;
            }

            // An absent filter gives false for its flag.
            var filters = _filterSubscriptionStateService.GetInstalledFilterSubscriptions(null, default(FilterSubscriptionType)).ToList();
            
            var preset = _protectionSettingsService.TrackingProtectionSettingsPreset;
            if (preset == null)
            {
                Logger.Warn($"TrackingProtectionSettingsPreset is null.");
                return;
            }
            
            // The flags are derived only from filters 3 and 17.
            var blockTrackers = IsFilterEnabled(TrackingProtectionFilterId, filters);
            var stripUrl = IsFilterEnabled(UrlTrackingFilterId, filters);
            
            // If filters states was not changed
            if (preset.BlockTrackers == blockTrackers && preset.StripUrl == stripUrl)
                return;
            
            // Set again - to trigger changes for listeners
            var newPreset = preset.Clone();
            newPreset.BlockTrackers = blockTrackers;
            newPreset.StripUrl = stripUrl;
            _protectionSettingsService.TrackingProtectionSettingsPreset = newPreset;
        }
        
        /// <summary>
        /// Check is filter installed and enabled
        /// </summary>
        private static bool IsFilterEnabled(int filterId, IEnumerable<FilterSubscription> filters)
        {
            var filter = FindFilterSubscriptionInGroup(filterId, filters);
            return filter != null && filter.IsEnabled;
        }
        #endregion

        #region Hub subscription management

        /// <summary>
        /// Temporary disable bidirectional tp subscription sync
        /// </summary>
        public void PauseBidirectionalSync()
        {
            // This takes the lock, so a running sync completes first.
            lock (_lock)
            {
                // The flag is set before unsubscribing. The finally blocks read it, so they do not
                // resubscribe.
                _isBidirectionalSyncPaused = true;
                UnsubscribeFromMessageChannels();
            }
        }
        
        /// <summary>
        /// Resume bidirectional tp subscription sync
        /// </summary>
        public void ResumeBidirectionalSync()
        {
            lock (_lock)
            {
                // Only the settings listener is restored. The filters listener returns through the
                // finally block of the call below.
                _isBidirectionalSyncPaused = false;
                SubscribeToSettingsChanged();
            }
            
            // This is an immediate, unthrottled push from preset to filters, covering changes made
            // while paused. It takes the lock itself.
            ExecuteSettingsListenerAction();
        }
        
        private bool IsBidirectionalSyncPaused()
        {
            // This is read outside the lock by the begin-execute methods, and only as an early
            // skip.
            if (_isBidirectionalSyncPaused)
            {
                Logger.Verbose(@"Bidirectional sync is currently paused - skip execution");
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Subscribe or resubscribe for changes in settings
        /// </summary>
        private void SubscribeToSettingsChanged()
        {
            // The null check prevents registering the handler twice.
            if (_onSettingsChangedToken == null)
                _onSettingsChangedToken = _hub.Subscribe<ServiceProtectionSettingsChangedMessage>(OnProtectionSettingsChanged);
        }
        
        /// <summary>
        /// Subscribe or resubscribe for changes in filters
        /// </summary>
        private void SubscribeToFiltersChanged()
        {
            if (_onFiltersChangedToken == null)
                _onFiltersChangedToken = _hub.Subscribe<ServiceFiltersChangedMessage>(OnFiltersChanged);
        }
        
        /// <summary>
        /// Remove subscription for changes in settings
        /// </summary>
        private void UnsubscribeFromSettingsChanged()
        {
            // Setting the token to null lets SubscribeToSettingsChanged register again.
            _onSettingsChangedToken?.Dispose();
            _onSettingsChangedToken = null;
        }
        
        /// <summary>
        /// Remove subscription for changes in filters
        /// </summary>
        private void UnsubscribeFromFiltersChanged()
        {
            // Setting the token to null lets SubscribeToFiltersChanged register again.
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
        
        public void Dispose()
        {
            lock (_lock)
            {
                // The paused flag makes throttled actions that are still pending return after
                // disposal.
                _isBidirectionalSyncPaused = true;
                UnsubscribeFromMessageChannels();
            }
        }
    }
}
