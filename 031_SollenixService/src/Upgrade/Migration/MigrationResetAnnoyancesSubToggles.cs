/*
 * Turns every annoyance sub-toggle back on when the annoyances feature is off, every checked
 * sub-toggle is off, and neither of two services gives a reason to keep that state. The feature
 * flag and the toggles are read from the updated configuration. Consented user choices come from
 * the preferences service and installed subscriptions from the filter state service, both passed
 * in through the constructor.
 */
namespace Sollenix.Service.Upgrade.Migration;

using System.Collections.Generic;
using System.Linq;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.SettingsUpgrade.Migration;
using Commons.Model.AdBlocker;
using Global.Model.AdBlocker;
using Global.Settings;
using AdBlocker;
using Database;
using Global.Model.Settings;

/// <summary>
/// Resets annoyances sub-toggles to their default values if all annoyances are disabled due to:
///   a) SolleNix-branded cookie/popup banners have been filtered out by another filter (not "Cookie Notices" or "Social Media" filters)
///   b) The Annoyances protection feature is disabled and the network rules have not been automatically unchecked.
///      The rules should be unchecked by default during the download of "Cookie Notices" / "Social Media" filters list
/// </summary>
[MigrationConfig(36, nameof(MigrationResetAnnoyancesSubToggles), "8.0.5476.0")]
public class MigrationResetAnnoyancesSubToggles : IMigration<SettingsConfiguration>
{
    private const string KNOWN_APP_LIST_UPDATE_VERSION = "8.0.5476.0";
    /// <summary>
    /// Group id that marks annoyance subscriptions in both service queries.
    /// </summary>
    private const int ANNOYANCES_GROUP_ID = 4;

    /// <summary>
    /// Source of the list of installed and all subscriptions used by both checks.
    /// </summary>
    private readonly IFilterSubscriptionStateService _filterSubscriptionStateService;
    private readonly IPreferencesService _preferencesService;

    public MigrationResetAnnoyancesSubToggles(IFilterSubscriptionStateService filterSubscriptionStateService, IPreferencesService preferencesService)
    {
        _filterSubscriptionStateService   = filterSubscriptionStateService;
        _preferencesService          = preferencesService;
    }

    public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
    {
        if (updatedSettingsConfiguration.ProtectionSettings.IsAnnoyancesBlockingEnabled)
        {
            Logger.Verbose("SettingsMigration: Annoyances protection is enable - skip");
            return;
        }

        var annoyancesSettings = updatedSettingsConfiguration.AnnoyancesSettings;
        if (annoyancesSettings == null)
        {
            Logger.Warn("SettingsMigration: Annoyances protection is disabled, but annoyances settings is null - skip");
            return;
        }

        // Any single enabled toggle stops the reset; BlockSocialButtons is not among the checked
        // toggles, yet it is set to true below.
        if (annoyancesSettings.BlockCookieNotices
            || annoyancesSettings.BlockPopups
            || annoyancesSettings.BlockWidgets
            || annoyancesSettings.BlockMobileAppBanners
            || annoyancesSettings.BlockOtherAnnoyances)
        {
            Logger.Verbose("SettingsMigration: Some of annoyances toggles is enabled - skip");
            return;
        }

        // Either of these two checks alone is enough to leave the toggles off; their order only
        // affects which message is logged.
        if (IsSolleNixBannersRuleUserConsentAllowed())
        {
            Logger.Info("SettingsMigration: Keep changes because SolleNix branded banners filter has been unblocked by another filter");
            return;
        }

        if (IsAnnoyancesFilterUpdated())
        {
            Logger.Info("SettingsMigration: Keep changes because annoyances filter are updated by the new version");
            return;
        }

        Logger.Info("SettingsMigration: Some of the following circumstances worked:\n" +
                    "   a) SolleNix-branded cookie/popup banners has been filtered out by another filter (not \"Cookie Notices\" or \"Social Media\" filters)\n" +
                    "   b) The Annoyances protection feature is disabled and the network rules has not been automatically unchecked. \n" +
                    "      The rules should be unchecked by default during the download of \"Cookie Notices\" / \"Social Media\" filters list\n" +
                    "   As a workaround, restore annoyances sub-toggles to their default values.");

        // Reached only when the feature is off and all five checked toggles are false; all six
        // toggles, social buttons included, become true while the feature flag itself stays off.
        annoyancesSettings.BlockCookieNotices   = true;
        annoyancesSettings.BlockPopups          = true;
        annoyancesSettings.BlockWidgets         = true;
        annoyancesSettings.BlockMobileAppBanners = true;
        annoyancesSettings.BlockOtherAnnoyances  = true;
        annoyancesSettings.BlockSocialButtons   = true;
    }

    private bool IsSolleNixBannersRuleUserConsentAllowed()
    {
        // A null consent list counts as no consent, so the reset may go ahead.
        var userConsents = _preferencesService.GetFilterUserConsents();
        if (userConsents == null)
        {
            return false;
        }

        // Ids are collected into a set so that each consent check is a single lookup.
        var annoyanceFilterIds = new HashSet<int>(_filterSubscriptionStateService.GetAllFilterSubscriptions()
                                                                                 .Where(s => s.GroupId == ANNOYANCES_GROUP_ID)
                                                                                 .Select(s => s.FilterId));

        // True when at least one consent is agreed and belongs to a group-4 filter; for example,
        // an agreed consent for a filter in group 2 does not count.
        return userConsents.Any(e => e.IsUserAgreed && annoyanceFilterIds.Contains(e.FilterId));
    }

    /// <summary>
    /// Passing enabledValue as null fetches both enabled and disabled user filters. Only enabled ones
    /// in group 4 count.
    /// </summary>
    private bool IsAnnoyancesFilterUpdated()
    {
        // Any installed, enabled Standard subscription in the annoyances group makes this true.
        return _filterSubscriptionStateService
            .GetInstalledFilterSubscriptions(enabledValue: null, FilterSubscriptionType.Standard)
            .ToList()
            .Any(st => st.GroupId == ANNOYANCES_GROUP_ID && st.IsEnabled);
    }
}
