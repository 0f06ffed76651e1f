/*
 * Rebuilds the regional filter list of the updated settings from the language groups service and
 * the installed filter subscriptions. Each group with exactly one filter id becomes a
 * RegionalFilterSetting, enabled when a subscription for that id exists and is enabled; other
 * groups are dropped. With no language groups, the migration returns early and leaves the existing
 * list untouched.
 */
using System.Collections.Generic;
using System.Linq;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.SettingsUpgrade.Migration;
using Sollenix.Commons;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Settings;
using Sollenix.Service.AdBlocker;

namespace Sollenix.Service.Upgrade.Migration
{
    /// <summary>
    /// Migration to RegionalFilter settings.
    /// </summary>
    /// <inheritdoc />
    [MigrationConfig(34.0f, "MigrationFiltersToRegionalFilterSettings", "8.0.5432")]
    public class MigrationFiltersToRegionalFilterSettings : IMigration<SettingsConfiguration>
    {
        /// <summary>
        /// Based on the version formatter: release_number.build_number
        /// </summary>
        private const string MigrationVersion = "8.0.5432";

        private readonly IFilterSubscriptionStateService _filterSubscriptionStateService;
        private readonly IFilterLanguageGroupsService _filterLanguageGroupsService;

        /// <summary>
        /// Initializes a new instance of the <see cref="MigrationFiltersToRegionalFilterSettings" /> class.
        /// </summary>
        public MigrationFiltersToRegionalFilterSettings(IFilterSubscriptionStateService filterSubscriptionStateService, IFilterLanguageGroupsService filterLanguageGroupsService)
        {
            _filterSubscriptionStateService = filterSubscriptionStateService;
            _filterLanguageGroupsService = filterLanguageGroupsService;
        }

        /// <inheritdoc />
        public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
        {
            var regionalFilters = _filterLanguageGroupsService.FiltersLanguageGroups;
            if (regionalFilters == null || regionalFilters.Length == 0)
            {
                Logger.Warn("Unable to apply language specific filtering because filter language group locate updated to null");
                // Returning here keeps whatever RegionalFilters the updated settings already had.
                return;
            }
            // Get subscribed filter lists
            var filterSubscriptions = _filterSubscriptionStateService.GetInstalledFilterSubscriptions(null, default(FilterSubscriptionType));

            // Maps each filter id to its IsEnabled flag; ToDictionary throws if two subscriptions
            // share a FilterId, which ends the migration with that exception.
            var filterIdToIsEnabledMap = filterSubscriptions
                .ToDictionary(x => x.FilterId, x => x.IsEnabled);

            var regionalFilterSettings = new List<RegionalFilterSetting>();

            foreach (var regionalFilter in regionalFilters)
            {
                var filterIds = regionalFilter.FilterIds;
                // Only groups with exactly one filter id are migrated; null, empty and multi-id
                // groups are skipped, which is why First below cannot fail.
                if (filterIds == null || filterIds.Length != 1)
                {
                    // Older versions of the client had one filter id per language
                    continue;
                }

                var filterId = filterIds.First();

                // Creating uid from sorted language codes - old clients saved languages like "ru:uk" and "uk:ru" as different ids
                var uid = string.Join(":", regionalFilter.LanguageCodes.OrderBy(x => x));
                // Region keeps the original order while Uid is sorted: the codes ["uk", "ru"] give
                // Region "uk,ru" and Uid "ru:uk".
                var regionName = string.Join(",", regionalFilter.LanguageCodes);

                var isEnabled = false;
                // A filter id with no installed subscription stays disabled.
                if (filterIdToIsEnabledMap.TryGetValue(filterId, out var isFilterSubscriptionEnabled))
                {
                    isEnabled = isFilterSubscriptionEnabled;
                }

                var regionalFilterSetting = new RegionalFilterSetting
                {
                    Uid = uid,
                    Region = regionName,
                    Enabled = isEnabled,
                };

                regionalFilterSettings.Add(regionalFilterSetting);
            }

            // The new list replaces any existing one rather than merging with it.
            updatedSettingsConfiguration.ProtectionSettings.RegionalFilters = regionalFilterSettings;

            // The count equals the number of single-id groups, not the number of enabled ones.
            Logger.Info("Migrated {0} regional filters in regional filter settings", regionalFilterSettings.Count);
        }
    }
}
