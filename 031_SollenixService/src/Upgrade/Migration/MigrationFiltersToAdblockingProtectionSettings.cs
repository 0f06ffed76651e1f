using System.Linq;
using SolleNix.Utils.Base.Logging;
using Logger = SolleNix.Utils.Base.Logging.Logger;
using SolleNix.Utils.SettingsUpgrade.Migration;
using Sollenix.Commons;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Commons.Utils;
using Sollenix.Global.Settings;
using Sollenix.Service.AdBlocker;

namespace Sollenix.Service.Upgrade.Migration
{
    /// <summary>
    /// Migration to Adblocking protection module.
    /// </summary>
    [MigrationConfig(33.0f, "MigrationFiltersToAdblockingProtectionSettings", "8.0.5432")]
    public class MigrationFiltersToAdblockingProtectionSettings : IMigration<SettingsConfiguration>
    {
        /// <summary>
        /// Based on the version formatter: release_number.build_number
        /// </summary>
        private const string MigrationVersion = "8.0.5432";

        private readonly IFilterSubscriptionStateService _filterSubscriptionStateService;

        /// <summary>
        /// Initializes a new instance of the <see cref="MigrationFiltersToAdblockingProtectionSettings" /> class.
        /// <param name="filterSubscriptionStateService"> Object that checks, in which filter list user is subs crabbed </param>
        /// </summary>
        public MigrationFiltersToAdblockingProtectionSettings(IFilterSubscriptionStateService filterSubscriptionStateService)
        {
            _filterSubscriptionStateService = filterSubscriptionStateService;
        }

        /// <inheritdoc />
        public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
        {
            // Only enabled subscriptions count, so a filter that is disabled but installed reads
            // as off.
            var installedFilterIds = _filterSubscriptionStateService.GetInstalledFilterSubscriptions(true, default(FilterSubscriptionType))
                .Select(x => x.FilterId)
                .ToList();

            // Basic protection is handled by the filter list with id == 2
            var basicProtectionEnabled = installedFilterIds.Contains(2);
            // Basic protection follows filter list 2 exactly, so it is turned off when that list
            // is absent.
            updatedSettingsConfiguration.ProtectionSettings.BasicProtectionEnabled = basicProtectionEnabled;
            Logger.Info("Enabled basic protection: {0}", basicProtectionEnabled);

            // Search ads and self promotion are handled by the filter list with id == 10
            // If this filter subscription is enabled, then we need to allow these items
            // Otherwise, we need to block them
            var homeAppSearchHintsEnabled = installedFilterIds.Contains(10);
            // The mapping is inverted: when list 10 is enabled, blocking is set to false, and when
            // it is absent, blocking is set to true.
            updatedSettingsConfiguration.ProtectionSettings.BlockSearchAdsAndSelfPromotion = !homeAppSearchHintsEnabled;
            Logger.Info("Enabled block search ads and self promotion: {0} (filter subscription enabled: {1})", !homeAppSearchHintsEnabled, homeAppSearchHintsEnabled);

            // User rules are on only if the user filter subscription is installed and enabled.
            var userRulesEnabled = installedFilterIds.Contains(RustConstants.UserFilterId);
            updatedSettingsConfiguration.ProtectionSettings.UserRulesEnabled = userRulesEnabled;
            Logger.Info("Enabled user rules: {0}", userRulesEnabled);
        }
    }
}
