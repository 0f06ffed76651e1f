using System.Collections.Generic;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.SettingsUpgrade.Migration;
using SolleNix.Utils.Workaround;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Global.Settings;
using Sollenix.Service.Models.Models.Obsolete.Settings;
using FilterSubscription = Sollenix.Commons.Model.AdBlocker.FilterSubscription;

namespace Sollenix.Service.Upgrade.Migration
{
    /// <summary>
    /// Restores filters subscription settings, that were lost in 7.10.3918
    /// </summary>    
    [MigrationConfig(7, nameof(MigrationRestoreFilterSubscriptionSettings), null, new[] { MigrationDate, DeprecatedMigrationDate }, true, true, false, 0)]
    [TempWorkaround("Restores filters subscription settings, that were lost in 7.10.3918")]
    public class MigrationRestoreFilterSubscriptionSettings : IMigration<SettingsConfiguration>
    {
        private const string MigrationDate = "7.10.3918";
        private const string DeprecatedMigrationDate = "7.10.3920";

        /// <summary>
        /// Applies a migration
        /// </summary>
        /// <param name="currentSettingsConfiguration"></param>
        /// <param name="updatedSettingsConfiguration"></param>
        public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
        {
            Logger.Info("Execute filter subscription settings restore migration");

            // We have to use older configuration's filter list
            // because of deprecated filters may be missing in the updated configuration
            var filters = ((OldSettingsConfiguration)currentSettingsConfiguration).FilterSubscriptions;
            // The source list comes from the current configuration, but the settings are written
            // into the updated one.
            RestoreFilterSubscriptionSettings(filters, updatedSettingsConfiguration);

        }

        /// <summary>
        /// Fix filter settings
        /// </summary>
        /// <param name="filters">Filter subscriptions</param>
        /// <param name="currentConfiguration">Current settings</param>
        private static void RestoreFilterSubscriptionSettings(List<FilterSubscription> filters, SettingsConfiguration currentConfiguration)
        {
            foreach (var subscription in filters)
            {
                // IsDns selects which settings map, keyed by subscription type, the filter belongs
                // to.
                var type = UpgradeHelper.IsDnsToFilterSubscriptionType(subscription.IsDns);

                // The cast throws InvalidCastException when the configuration is not an
                // OldSettingsConfiguration.
                var oldConfiguration = (OldSettingsConfiguration)currentConfiguration;
                var filterSubscriptionSettings = oldConfiguration.FilterSubscriptionSettings[type];
                // A filter in the default common set counts as having settings, so it is not
                // copied into the map.
                var existedInDefaults = oldConfiguration.DefaultCommonFiltersSubscription.ContainsKey(subscription.FilterId);

                // Only installed filters with no entry in either place are restored. Uninstalled
                // filters stay without settings.
                if (!(filterSubscriptionSettings.ContainsKey(subscription.FilterId) | existedInDefaults) && subscription.IsInstalled)
                {
                    // If the filter subscription is installed and doesn't have settings in the file, it is likely one of those 
                    // that disappeared due to the expiration date. We should add them back all back to settings.
                    Logger.Info("Lost filter subscription settings detected: {0}, {1} - {2}", subscription.FilterId, type, subscription.IsEnabled);
                    // The indexer adds the missing id with the filter's own enabled flag. For
                    // example, filter 42 enabled gives the entry 42 = true.
                    filterSubscriptionSettings[subscription.FilterId] = subscription.IsEnabled;
                }
            }
        }

    }
}
