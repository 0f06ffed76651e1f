/*
 * Carries the user's enabled annoyance filter subscriptions over to per-filter annoyance settings.
 * Each annoyance filter id from the helper is set on when a subscription with that id is installed
 * and off otherwise, and any match also turns on annoyance blocking. When blocking is still off
 * after that pass, a second pass sets every annoyance id on.
 */
using System.Linq;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.SettingsUpgrade.Migration;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Commons.Utils;
using Sollenix.Global.Settings;
using Sollenix.Service.AdBlocker;
using Logger = SolleNix.Utils.Base.Logging.Logger;

namespace Sollenix.Service.Upgrade.Migration
{
    /// <summary>
    /// Migration to AnnoyancesFilters
    /// </summary>
    [MigrationConfig(28.0f, "MigrationFiltersToAnnoyanceSettings", "8.0.5112")]
    public class MigrationFiltersToAnnoyanceSettings : IMigration<SettingsConfiguration>
    {
        /// <summary>
        /// Based on the version formatter: release_number.build_number
        /// </summary>
        private const string MigrationVersion = "8.0.5112";

        private readonly IFilterSubscriptionStateService _filterSubscriptionStateService;

        /// <summary>
        /// Initializes a new instance of the <see cref="MigrationFiltersToAnnoyanceSettings" /> class.
        /// <param name="filterSubscriptionStateService"> Object that checks, in which filter list user is subs crabbed </param>
        /// </summary>
        public MigrationFiltersToAnnoyanceSettings(IFilterSubscriptionStateService filterSubscriptionStateService)
        {
            _filterSubscriptionStateService = filterSubscriptionStateService;
        }

        /// <inheritdoc />
        public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
        {
            // get the ids of the enabled installed filter lists
            var installedFilterIds = _filterSubscriptionStateService.GetInstalledFilterSubscriptions(true, default(FilterSubscriptionType))
                .Select(x => x.FilterId)
                .ToList();

            // The same AnnoyancesSettings object is passed to every helper call in both loops.
            var annoyanceSettings = updatedSettingsConfiguration.AnnoyancesSettings;

            foreach (var id in AnnoyancesFiltersHelper.GetAnnoyancesAllFilterIds())
            {
                // Example: with annoyance ids A and B and only A installed, A is set on, B is set
                // off, and blocking is enabled.
                if (installedFilterIds.Contains(id))
                {
                    // The flag is only ever set to true here, never reset to false.
                    updatedSettingsConfiguration.ProtectionSettings.IsAnnoyancesBlockingEnabled = true;
                    AnnoyancesFiltersHelper.SetAnnoyanceSettingsForFilterId(id, annoyanceSettings, true);
                }
                else
                {
                    AnnoyancesFiltersHelper.SetAnnoyanceSettingsForFilterId(id, annoyanceSettings, false);
                }
            }

            // Annoyances should be enabled by default
            if (updatedSettingsConfiguration.ProtectionSettings.IsAnnoyancesBlockingEnabled)
            {
                // Reached when the flag is true after the first loop, which includes the case
                // where it was already true in the updated settings before this migration ran.
                Logger.Info("Successfully migrated annoyances filters");
            }
            else
            {
                Logger.Info("User had no annoyance filters subscriptions. Annoyances are enabled by default");
                // Overrides every false written by the first loop, so a user with no annoyance
                // subscriptions ends up with all annoyance filters on while
                // IsAnnoyancesBlockingEnabled stays false.
                foreach (var id in AnnoyancesFiltersHelper.GetAnnoyancesAllFilterIds())
                {
                    AnnoyancesFiltersHelper.SetAnnoyanceSettingsForFilterId(id, annoyanceSettings, true);
                }
            }
        }

    }
}
