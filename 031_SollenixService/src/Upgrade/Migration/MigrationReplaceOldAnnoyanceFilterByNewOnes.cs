/*
 * Replaces an installed common-type filter whose subscription URL equals NewAnnoyancesFilterUrl
 * with the five filters listed in _newSocialFiltersIds. It takes one snapshot of installed
 * subscriptions and removes the matched filter. It then adds whichever listed ids the snapshot
 * lacks, and enables those added ones only when the removed filter had been enabled. It does
 * nothing when no subscriptions are returned or no filter matches the URL.
 */
using System.Collections.Generic;
using System.Linq;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.SettingsUpgrade.Migration;
using SolleNix.Utils.Workaround;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Global.Settings;
using Sollenix.Service.AdBlocker;

namespace Sollenix.Service.Upgrade.Migration
{
    /// <summary>
    /// Removes the old annoyance filter and install new one
    /// </summary>
    [MigrationConfig(MigrationNumber, nameof(MigrationReplaceOldAnnoyanceFilterByNewOnes), MigrationDate, null, true, true, false, 0)]
    [TempWorkaround("Removes the old annoyance filter and install new one")]
    public class MigrationReplaceOldAnnoyanceFilterByNewOnes : IMigration<SettingsConfiguration>
    {
        private const string MigrationDate = "7.21.5036";
        private const float MigrationNumber = 26;

        /// <summary>
        /// Ids installed in place of the removed filter; idsToInstall keeps this order, minus any
        /// ids already installed.
        /// </summary>
        private readonly List<int> _newSocialFiltersIds = new List<int>
        {
            18,
            20,
            21,
            19,
            22
        };
        
        /// <summary>
        /// New annoyances filter url
        /// </summary>
        private const string NewAnnoyancesFilterUrl = "https://filters.example/windows/filters/14.txt";

        private readonly IFilterSubscriptionStateService _filterSubscriptionStateService;
        private readonly IFilterSubscriptionService _filterSubscriptionService;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="filterSubscriptionStateService">Filter subscription state service instance</param>
        /// <param name="filterSubscriptionService">Filter subscription service instance</param>
        public MigrationReplaceOldAnnoyanceFilterByNewOnes(IFilterSubscriptionStateService filterSubscriptionStateService,
            IFilterSubscriptionService filterSubscriptionService)
        {
            _filterSubscriptionStateService = filterSubscriptionStateService;
            _filterSubscriptionService = filterSubscriptionService;
        }

        /// <summary>
        /// Applies logic for filter subscriptions
        /// </summary>
        /// <param name="currentSettingsConfiguration"><inheritdoc /></param>
        /// <param name="updatedSettingsConfiguration"><inheritdoc /></param>
        public void Apply(SettingsConfiguration currentSettingsConfiguration,
            SettingsConfiguration updatedSettingsConfiguration)
        {
            // Only Common-type subscriptions are requested, so a matching filter of another type
            // is not seen and the migration skips.
            var installedFilters = _filterSubscriptionStateService.GetInstalledFilterSubscriptions(null, new[] { FilterSubscriptionType.Common });
            if (installedFilters == null)
            {
                Logger.Info(@"Filters haven't been installed yet");
                return;
            }

            // Materialized once so the URL lookup and the per-id Any checks below all scan the
            // same fixed list.
            installedFilters = installedFilters.ToList();
            var oldAnnoyancesFilter = installedFilters.FirstOrDefault(b => b.SubscriptionUrl == NewAnnoyancesFilterUrl);
            if (oldAnnoyancesFilter == null)
            {
                Logger.Verbose("Old annoyances filter isn't installed, migration skipped");
                return;
            }

            // Read before removal, because this flag decides at the end whether the new filters
            // are switched on.
            var isOldAnnoyancesFilterWasEnabled = oldAnnoyancesFilter.IsEnabled;

            _filterSubscriptionService.RemoveFilterSubscription(oldAnnoyancesFilter.FilterId);

            var idsToInstall = new List<int>();

            foreach (var id in _newSocialFiltersIds)
            {
                // Checked against the snapshot taken before removal; e.g. if 20 and 22 are already
                // installed, idsToInstall becomes 18, 21, 19.
                if (installedFilters.Any(b => b.FilterId == id))
                {
                    Logger.Verbose("The new social filter with id {0} already installed, skipping it", id);
                    continue;
                }
                
                idsToInstall.Add(id);
            }
            
            // Returning here also skips the enabling step, so when every listed id was already
            // installed their existing states stay as they were, while the old filter has still
            // been removed.
            if (!idsToInstall.Any())
            {
                Logger.Info("All new social filters are already installed, skipping");
                return;
            }
            
            _filterSubscriptionService.AddFilterSubscription(idsToInstall);

            if (!isOldAnnoyancesFilterWasEnabled)
            {
                Logger.Verbose("Old annoyance filter wasn't enabled, so no need to enable new ones");
                return;
            }
            
            foreach (var id in idsToInstall)
            {
                // Each id gets its own call with a one-element list, and all are set to enabled.
                _filterSubscriptionService.UpdateFilterSubscriptionState(new List<int> { id }, true, isEnabledByDefault: true);
            }
        }
    }
}
