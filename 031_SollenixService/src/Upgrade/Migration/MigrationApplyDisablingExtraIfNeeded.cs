/*
 * Turns off, in the updated configuration, each subscribed filter that
 * DefaultExperimentalFiltersSubscription lists, once for every subscription type listed against
 * it. The guard reads the current configuration, while all reads and writes after it use the
 * updated one.
 */
using Sollenix.Core;
using Sollenix.Global.Settings;
using Sollenix.Service.Models.Models.Obsolete.Settings;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.SettingsUpgrade.Migration;
using SolleNix.Utils.Workaround;

namespace Sollenix.Service.Upgrade.Migration
{
    /// <summary>
    /// Applying the disabling SolleNix Extra if needed migration
    /// </summary>
    [TempWorkaround("Apply the disabling SolleNix Extra filter if needed")]
    [MigrationConfig(8, nameof(MigrationApplyDisablingExtraIfNeeded), NewVersion, null, true, true, true)]
    public class MigrationApplyDisablingExtraIfNeeded : IMigration<SettingsConfiguration>
    {
        private const string NewVersion = "7.10.3957";

        /// <inheritdoc />
        public void Apply(SettingsConfiguration currentSettingsConfiguration,
            SettingsConfiguration updatedSettingsConfiguration)
        {
            if (currentSettingsConfiguration == null || currentSettingsConfiguration.FilterSubscriptions == null)
            {
                Logger.Verbose($"\"{nameof(MigrationApplyDisablingExtraIfNeeded)}\" is skipped");
                return;
            }

            // Each subscribed filter is looked up by FilterId; filters with no entry in
            // DefaultExperimentalFiltersSubscription are left alone.
            foreach (var filterSubscription in updatedSettingsConfiguration.FilterSubscriptions)
            {
                if (updatedSettingsConfiguration.DefaultExperimentalFiltersSubscription.TryGetValue(filterSubscription.FilterId,
                        out var filterSubscriptionTypeList))
                {
                    foreach (var filterSubscriptionType in filterSubscriptionTypeList)
                    {
                        Logger.Info($"Disabling \"{filterSubscription.Name}\" filter for \"{filterSubscriptionType}\" subscription...");
                        
                        // Subscription types with no settings map are skipped, though the message
                        // above is still logged for them.
                        if (updatedSettingsConfiguration.FilterSubscriptionSettings.ContainsKey(filterSubscriptionType))
                        {
                            // Only this filter's flag under this subscription type is set to
                            // false; other filters keep their flags.
                            updatedSettingsConfiguration.FilterSubscriptionSettings[filterSubscriptionType][filterSubscription.FilterId] = false;
                        }
                    }
                }
            }

            Logger.Verbose("Applying the disabling SolleNix Extra if needed migration is done");
        }
    }
}
