/*
 * Copies filter data from an existing settings configuration into an updated one during settings
 * migration. PullOldFilterSettings runs three steps in a fixed order: subscriptions and their
 * groups, then per-type enabled flags, then stored filter rules. The public entry point takes the
 * current configuration first, while the private steps take the updated one first. PullFilterRules
 * is also public and can be called on its own.
 */
using System.Collections.Generic;
using System.Linq;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Global.Settings;
using SolleNix.Utils.Base.Collections;
using SolleNix.Utils.Base.Logging;

namespace Sollenix.Service.FilterListManager.Migrated
{
    /// <summary>
    /// Handles migration of <see cref="SettingsConfiguration"/>, in particular filters and related info
    /// </summary>
    public class OldFiltersSettingsConfigurationPullHelper
    {
        /// <summary>
        /// Supplies the stored rule lists that PullFilterRules copies.
        /// </summary>
        private readonly IOldFiltersPreferencesService _preferencesService;

        public OldFiltersSettingsConfigurationPullHelper(IOldFiltersPreferencesService preferencesService)
        {
            _preferencesService = preferencesService;
        }

        /// <summary>
        /// The main method that handles migration for filters and related info
        /// </summary>
        public void PullOldFilterSettings(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
        {
            // The arguments are swapped here because each step takes the updated configuration
            // first.
            MigrateFilterSubscriptions(updatedSettingsConfiguration, currentSettingsConfiguration);
            MigrateFilterSubscriptionSettings(updatedSettingsConfiguration, currentSettingsConfiguration);
            PullFilterRules(updatedSettingsConfiguration, currentSettingsConfiguration);
        }

        private void MigrateFilterSubscriptions(SettingsConfiguration updatedSettingsConfiguration, SettingsConfiguration currentSettingsConfiguration)
        {
            // Nothing to migrate
            if (currentSettingsConfiguration.FilterSubscriptions == null)
            {
                Logger.Verbose("OldFiltersSettingsConfigurationPullHelper.MigrateFilterSubscriptions: Nothing to migrate");
                return;
            }

            Logger.Info("OldFiltersSettingsConfigurationPullHelper.MigrateFilterSubscriptions called");

            // If the updated configuration has no subscriptions, it receives the current list
            // object itself, so both configurations then share one list.
            if (updatedSettingsConfiguration.FilterSubscriptions == null || updatedSettingsConfiguration.FilterSubscriptions.Count == 0)
            {
                updatedSettingsConfiguration.FilterSubscriptions = currentSettingsConfiguration.FilterSubscriptions;
            }
            else
            {
                var resultSubscriptions = new List<FilterSubscription>();

                foreach (var newSubscription in currentSettingsConfiguration.FilterSubscriptions)
                {
                    var oldSubscription = currentSettingsConfiguration.FilterSubscriptions.FirstOrDefault(s => s.Equals(newSubscription));
                    if (oldSubscription == null)
                    {
                        resultSubscriptions.Add(newSubscription);
                    }
                    else
                    {
                        oldSubscription.UpdateMeta(newSubscription);
                        resultSubscriptions.Add(oldSubscription);
                    }
                }
            }

            // Groups are merged in either branch whenever the current configuration has any, and
            // the union result replaces the updated groups.
            var oldFilterSubscriptionGroups = currentSettingsConfiguration.FilterSubscriptionGroups;
            if (oldFilterSubscriptionGroups != null)
            {
                updatedSettingsConfiguration.FilterSubscriptionGroups = CollectionUtils.UnionCollections(oldFilterSubscriptionGroups, updatedSettingsConfiguration.FilterSubscriptionGroups);
            }

            Logger.Info("OldFiltersSettingsConfigurationPullHelper.MigrateFilterSubscriptions done");
        }

        /// <summary>
        /// Merges enabled flags for one subscription type into currentSettings, which here belongs
        /// to the updated configuration, while oldSettings comes from the existing one. Keys in
        /// both take the old value, keys only in oldSettings are added, and keys only in
        /// currentSettings keep theirs. For example, current {1:true, 2:false} and old {2:true,
        /// 3:false} give {1:true, 2:true, 3:false}.
        /// </summary>
        private void MigrateFilterSubscriptionSettings(FilterSubscriptionSettings currentSettings, FilterSubscriptionSettings oldSettings)
        {
            // A null or empty old map leaves the current flags unchanged.
            if (oldSettings == null || !oldSettings.Any())
            {
                return;
            }

            // Matching keys are collected first and written afterwards, so currentSettings is not
            // changed while it is being enumerated.
            var subscriptionsToMigrate = new Dictionary<int, bool>();
            foreach (var kvp in currentSettings)
            {
                bool value;
                if (oldSettings.TryGetValue(kvp.Key, out value))
                {
                    subscriptionsToMigrate.Add(kvp.Key, value);
                }
            }

            foreach (var filterSettings in subscriptionsToMigrate)
            {
                var state = filterSettings.Value ? "enabled" : "disabled";
                Logger.Info("Enabled state for filter {0}: {1}", filterSettings.Key, state);
                currentSettings[filterSettings.Key] = filterSettings.Value;
            }

            // The contains check keeps the values already written by the previous loop and any
            // flags that only the updated side has.
            foreach (var kvp in oldSettings)
            {
                if (!currentSettings.ContainsKey(kvp.Key))
                {
                    currentSettings[kvp.Key] = kvp.Value;
                }
            }
        }

        /// <summary>
        /// Common flags are merged before custom ones. The updated side is indexed directly, while
        /// the null-conditional on the current side turns a missing settings map into a null
        /// argument, which the inner overload treats as nothing to migrate.
        /// </summary>
        private void MigrateFilterSubscriptionSettings(SettingsConfiguration updatedSettingsConfiguration, SettingsConfiguration currentSettingsConfiguration)
        {
            Logger.Info("MigrateFilterSubscriptionSettings: Migrate common filter settings");
            MigrateFilterSubscriptionSettings(updatedSettingsConfiguration.FilterSubscriptionSettings[FilterSubscriptionType.Common], currentSettingsConfiguration.FilterSubscriptionSettings?[FilterSubscriptionType.Common]);

            Logger.Info("MigrateFilterSubscriptionSettings: Migrate custom filter settings");
            MigrateFilterSubscriptionSettings(updatedSettingsConfiguration.FilterSubscriptionSettings[FilterSubscriptionType.Custom], currentSettingsConfiguration.FilterSubscriptionSettings?[FilterSubscriptionType.Custom]);
        }

        /// <summary>
        /// Handles migration for filter rules
        /// </summary>
        public void PullFilterRules(SettingsConfiguration updatedSettingsConfiguration, SettingsConfiguration currentSettingsConfiguration)
        {
            // Without current subscriptions the method returns before assigning, so the updated
            // configuration keeps its existing rules.
            if (currentSettingsConfiguration.FilterSubscriptions == null)
            {
                Logger.Info("There are no subscriptions in the configuration");
                return;
            }

            Logger.Info("OldFiltersSettingsConfigurationPullHelper.PullFilterRules called");
            var updatedFilterSubscriptionRules = new List<FilterSubscriptionRules>();

            foreach (var subscription in currentSettingsConfiguration.FilterSubscriptions)
            {
                // Both type maps must exist; if either one is null, every subscription is skipped.
                if (currentSettingsConfiguration.FilterSubscriptionSettings[FilterSubscriptionType.Custom] == null || currentSettingsConfiguration.FilterSubscriptionSettings[FilterSubscriptionType.Common] == null)
                {
                    Logger.Trace("No filter settings found for filter with id: {0}", subscription.FilterId);
                    continue;
                }

                bool isEnabled;
                // The Common map is checked first, and the Custom map is consulted only when
                // Common has no entry for the id. A subscription found in neither map is skipped.
                if (!currentSettingsConfiguration.FilterSubscriptionSettings[FilterSubscriptionType.Common].TryGetValue(subscription.FilterId, out isEnabled) &&
                    !currentSettingsConfiguration.FilterSubscriptionSettings[FilterSubscriptionType.Custom].TryGetValue(subscription.FilterId, out isEnabled))
                {
                    Logger.Trace("Filter with id:{0} is not found in Filter Subscriptions", subscription.FilterId);
                    continue;
                }

                // A disabled filter is only logged, and its rules are still migrated.
                if (!isEnabled)
                {
                    Logger.Verbose("Migrating disabled filter");
                }

                // Rules come from the preferences service by filter id, not from the
                // configuration, and a null result skips that subscription.
                var oldRules = _preferencesService.GetFilterSubscriptionRules(subscription.FilterId);
                if (oldRules == null)
                {
                    Logger.Verbose("Rules is not found for filter id: {0} .", subscription.FilterId);
                    continue;
                }

                oldRules.Rules = oldRules.Rules;
                oldRules.DisabledRules = oldRules.DisabledRules;

                updatedFilterSubscriptionRules.Add(oldRules);
            }

            // The collected list replaces the updated configuration's rules as a whole, even when
            // no subscription produced any rules.
            updatedSettingsConfiguration.FilterSubscriptionRules = updatedFilterSubscriptionRules;
            Logger.Info("OldFiltersSettingsConfigurationPullHelper.PullFilterRules done");
        }
    }
}
