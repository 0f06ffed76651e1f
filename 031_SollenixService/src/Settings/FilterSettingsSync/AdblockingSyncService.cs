/*
 * Keeps three filter subscriptions and the matching ProtectionSettings flags in step in both
 * directions over a TinyMessenger hub. A protection-settings-changed message goes through
 * ThrottleEvent.Throttle to ReconcileSettings, which enables or disables filter 2, filter 10 and
 * the user filter to match the settings. A filters-changed message goes the same way to
 * SyncFilters2Settings, which writes the filters' enabled state back into a copy of the settings.
 * Each pass runs under ListLock and drops the opposite subscription while it works, resubscribing
 * in a finally block, so messages of the other kind published meanwhile do not reach this service.
 * Callers can pause the settings-to-filters direction; resuming first copies filter state into the
 * settings.
 */
using System.Collections.Generic;
using System.Linq;

namespace Sollenix.Service.Settings.FilterSettingsSync
{
    public class AdblockingSyncService : IAdblockingSyncService, System.IDisposable
    {
        /// <summary>
        /// Subscription that drives settings-to-filters passes; it is null after
        /// PauseSettingsSyncToFilters and is set again at the end of every
        /// SyncFilters2SettingsThrottle call.
        /// </summary>
        private TinyMessenger.TinyMessageSubscriptionToken SettingsSyncAdblockingTokenProperty;

        /// <summary>
        /// Subscription that drives filters-to-settings passes; ReconcileSettingsThrottle disposes
        /// it and subscribes a new one around each settings-to-filters pass.
        /// </summary>
        private TinyMessenger.TinyMessageSubscriptionToken FiltersSyncAdblockingTokenProperty;

        private readonly TinyMessenger.ITinyMessengerHub hub;

        private readonly Sollenix.Service.AdBlocker.IFilterSubscriptionStateService filterSubscriptionStateService;

        private readonly Sollenix.Service.AdBlocker.IFilterSubscriptionService filterSubscriptionService;

        private readonly IProtectionSettingsService protectionSettingsService;

        /// <summary>
        /// Serializes both sync passes and the pause, so the token swaps and the reads and writes
        /// of filters and settings never interleave.
        /// </summary>
        private readonly object ListLock;

        /// <summary>
        /// Despite its name, this one-second timeout is the one passed to the throttle on the
        /// filters-changed path.
        /// </summary>
        private readonly System.TimeSpan ReconcileSettingsThrottleTimeout;

        /// <summary>
        /// One-second timeout passed to the throttle on the protection-settings-changed path.
        /// </summary>
        private readonly System.TimeSpan ReconcileProtectionSettingsThrottleTimeout;
        
        public AdblockingSyncService(TinyMessenger.ITinyMessengerHub hub, Sollenix.Service.AdBlocker.IFilterSubscriptionStateService filterSubscriptionStateService, Sollenix.Service.AdBlocker.IFilterSubscriptionService filterSubscriptionService, IProtectionSettingsService protectionSettingsService)
        {
            this.ListLock = new object();
            this.ReconcileSettingsThrottleTimeout = new System.TimeSpan(0, 0, 1);
            this.ReconcileProtectionSettingsThrottleTimeout = new System.TimeSpan(0, 0, 1);
            this.hub = hub;
            this.filterSubscriptionStateService = filterSubscriptionStateService;
            this.filterSubscriptionService = filterSubscriptionService;
            this.protectionSettingsService = protectionSettingsService;
            // Both subscriptions are created here, so both sync directions are live as soon as the
            // constructor returns.
            this.SettingsSyncAdblockingTokenProperty = this.hub.Subscribe<Sollenix.Ipc.Events.ServiceProtectionSettingsChangedMessage>(OnProtectionSettingsChanged);
            this.FiltersSyncAdblockingTokenProperty = this.hub.Subscribe<Sollenix.Ipc.Events.ServiceFiltersChangedMessage>(OnFiltersChanged);
        }

        private void OnProtectionSettingsChanged(Sollenix.Ipc.Events.ServiceProtectionSettingsChangedMessage message)
        {
            this.ProcessProtectionSettings();
        }

        private void ProcessProtectionSettings()
        {
            // Bursts of settings messages share one throttle key, with this method handed over as
            // the work to run.
            SolleNix.Utils.Threading.ThrottleEvent.Throttle(LogMessages.Adblockingonsettingschangedthrottlekey(), this.ReconcileSettingsThrottle, this.ReconcileProtectionSettingsThrottleTimeout);
        }

        private void ReconcileSettingsThrottle()
        {
            lock (this.ListLock)
            {
                // Unsubscribes from filter changes before this pass updates filters, so the
                // updates it makes do not start a filters-to-settings pass.
                this.FiltersSyncAdblockingTokenProperty?.Dispose();
                try
                {
                    this.ReconcileSettings();
                }
                finally
                {
                    // Runs even when ReconcileSettings throws, so the filters-changed subscription
                    // is always restored.
                    this.FiltersSyncAdblockingTokenProperty = this.hub.Subscribe<Sollenix.Ipc.Events.ServiceFiltersChangedMessage>(OnFiltersChanged);
                }
            }
        }

        private void ReconcileSettings()
        {
            // Read once into a list so the three lookups below scan the same snapshot.
            var installedFilters = this.filterSubscriptionStateService.GetInstalledFilterSubscriptions(new bool?(), new Sollenix.Commons.Model.AdBlocker.FilterSubscriptionType[1]).ToList();

            Sollenix.Global.Model.Settings.ProtectionSettings protectionSettings = this.protectionSettingsService.ProtectionSettings;
            // With no settings there is nothing to reconcile against, so no filter is touched.
            if ((object)protectionSettings == null)
            {
                SolleNix.Utils.Base.Logging.Logger.Warn(LogMessages.Methodnamereconcilesettings());
                return;
            }

            List<int> filtersToDisable = new List<int>();
            List<int> filtersToEnable = new List<int>();
            // The flag for filter 10 is inverted: BlockSearchAdsAndSelfPromotion = true gives
            // shouldBeEnabled = false, so an enabled filter 10 goes to filtersToDisable.
            CollectFilterChange(2, protectionSettings.BasicProtectionEnabled, installedFilters, filtersToDisable, filtersToEnable);
            CollectFilterChange(10, !protectionSettings.BlockSearchAdsAndSelfPromotion, installedFilters, filtersToDisable, filtersToEnable);
            CollectFilterChange(Sollenix.Commons.RustConstants.UserFilterId, protectionSettings.UserRulesEnabled, installedFilters, filtersToDisable, filtersToEnable);

            // Make changes
            this.filterSubscriptionService.UpdateFilterSubscriptionState(filtersToEnable, true, null, true, Sollenix.Commons.Model.AdBlocker.FilterSubscriptionType.Standard);
            // The enable list is applied before the disable list; either list may be empty when
            // every filter already matches.
            this.filterSubscriptionService.UpdateFilterSubscriptionState(filtersToDisable, false, null, false, Sollenix.Commons.Model.AdBlocker.FilterSubscriptionType.Standard);
        }

        /// <summary>
        /// Sorts one filter into at most one list. Example: absent and should be off gives no
        /// change; absent and should be on gives filtersToEnable; present with IsEnabled already
        /// equal gives a skip; present and different gives the list matching shouldBeEnabled.
        /// </summary>
        private static void CollectFilterChange(
            int filterId, bool shouldBeEnabled, List<Sollenix.Commons.Model.AdBlocker.FilterSubscription> installedFilters,
            List<int> filtersToDisable, List<int> filtersToEnable)
        {
            Sollenix.Commons.Model.AdBlocker.FilterSubscription filter = FindFilter(filterId, installedFilters);
            if ((object)filter == null)
            {
                if (!shouldBeEnabled)
                {
                    return;
                }

                SolleNix.Utils.Base.Logging.Logger.Info(LogMessages.Methodnameaddafterill(), filterId);
                filtersToEnable.Add(filterId);
                return;
            }

            if (filter.IsEnabled == shouldBeEnabled)
            {
                SolleNix.Utils.Base.Logging.Logger.Info(LogMessages.Methodnameskippingilluid(), filterId);
                return;
            }

            List<int> targetList = shouldBeEnabled ? filtersToEnable : filtersToDisable;
            string action = shouldBeEnabled ? LogMessages.Enable() : LogMessages.Disable();
            SolleNix.Utils.Base.Logging.Logger.Info(LogMessages.methodname_enable_disablingilluid(), action, filterId);
            targetList.Add(filterId);
        }

        /// <summary>
        /// Returns the first filter with that id, or null when none is installed.
        /// </summary>
        private static Sollenix.Commons.Model.AdBlocker.FilterSubscription FindFilter(int filterId, List<Sollenix.Commons.Model.AdBlocker.FilterSubscription> filters)
        {
            return filters.FirstOrDefault(filter => filter.FilterId == filterId);
        }

        private void OnFiltersChanged(Sollenix.Ipc.Events.ServiceFiltersChangedMessage message)
        {
            this.ProcessFiltersChanges();
        }

        private void ProcessFiltersChanges()
        {
            SolleNix.Utils.Threading.ThrottleEvent.Throttle(LogMessages.Adblockingonfilterschangedthrottlekey(), this.SyncFilters2SettingsThrottle, this.ReconcileSettingsThrottleTimeout);
        }

        private void SyncFilters2SettingsThrottle()
        {
            lock (this.ListLock)
            {
                // Unsubscribes from settings changes before this pass writes settings, so its own
                // write does not start a settings-to-filters pass.
                this.SettingsSyncAdblockingTokenProperty?.Dispose();
                try
                {
                    this.SyncFilters2Settings();
                }
                finally
                {
                    this.SettingsSyncAdblockingTokenProperty = this.hub.Subscribe<Sollenix.Ipc.Events.ServiceProtectionSettingsChangedMessage>(OnProtectionSettingsChanged);
                }
            }
        }

        private void SyncFilters2Settings()
        {
            var protectionSettings = this.protectionSettingsService.ProtectionSettings;
            if ((object)protectionSettings == null)
            {
                SolleNix.Utils.Base.Logging.Logger.Warn(LogMessages.Protectionsettingsisnull());
                return;
            }

            var installedFilters = this.filterSubscriptionStateService.GetInstalledFilterSubscriptions(new bool?(), new Sollenix.Commons.Model.AdBlocker.FilterSubscriptionType[1]).ToList();

            // Works on a deep copy so the untouched original can be compared against it below.
            var newSettings = SolleNix.Utils.Collections.DeepCopyExtension.Copy<Sollenix.Global.Model.Settings.ProtectionSettings>(protectionSettings);
            newSettings.BasicProtectionEnabled = IsFilterEnabled(2, installedFilters);
            // Inverse mapping of ReconcileSettings: an enabled filter 10 gives
            // BlockSearchAdsAndSelfPromotion = false.
            newSettings.BlockSearchAdsAndSelfPromotion = !IsFilterEnabled(10, installedFilters);
            newSettings.UserRulesEnabled = IsFilterEnabled(Sollenix.Commons.RustConstants.UserFilterId, installedFilters);

            // Skips the write when the three flags already match, so an unchanged state is not
            // stored again.
            if (protectionSettings.Equals(newSettings))
            {
                return;
            }

            this.protectionSettingsService.ProtectionSettings = newSettings;
        }

        private static bool IsFilterEnabled(int filterId, List<Sollenix.Commons.Model.AdBlocker.FilterSubscription> filters)
        {
            Sollenix.Commons.Model.AdBlocker.FilterSubscription filter = FindFilter(filterId, filters);
            // A filter that is not installed counts as disabled; for example, an absent user
            // filter gives UserRulesEnabled = false.
            return (object)filter != null && filter.IsEnabled;
        }

        /// <summary>
        /// Stops settings changes from driving filter updates until a filters-to-settings pass
        /// subscribes again; it does not touch the filters-changed subscription.
        /// </summary>
        public void PauseSettingsSyncToFilters()
        {
            lock (this.ListLock)
            {
                this.SettingsSyncAdblockingTokenProperty?.Dispose();
                this.SettingsSyncAdblockingTokenProperty = null;
            }
        }

        public void ResumeSettingsSyncToFilters()
        {
            // Calls the locked pass directly, not through the throttle, so filter state is copied
            // into settings before the settings subscription returns in its finally block.
            this.SyncFilters2SettingsThrottle();
        }

        /// <summary>
        /// Unsubscribes both handlers from the hub; the tokens are disposed without taking
        /// ListLock.
        /// </summary>
        public void Dispose()
        {
            this.SettingsSyncAdblockingTokenProperty?.Dispose();
            this.FiltersSyncAdblockingTokenProperty?.Dispose();
        }
    }
}
