/*
 * Moves user-added URL parameters from the old stripped-parameters list into a new custom filter
 * of removeparam rules, and turns on a built-in filter subscription when URL stripping was on.
 * Apply first builds the custom filter from the current settings and then runs the enable step.
 * Both steps write into the updated configuration, which is cast to the obsolete settings type to
 * reach its subscriptions, rules and per-type enabled maps. Parameters that match the built-in
 * default list are left out of the new filter.
 */
namespace Sollenix.Service.Upgrade.Migration;

using System;
using System.Collections.Generic;
using System.Linq;
using Commons.Model.AdBlocker;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.SettingsUpgrade.Migration;
using SolleNix.Utils.Workaround;
using static Sollenix.Commons.RustConstants;
using Global.Settings;
using SolleNix.Utils.Base.DateTimeProviders;
using Commons.Localization;
using Commons.Model.Settings;
using Global.Model.Settings;
using Models.Models.Obsolete.Settings;
using Global.Model.AdBlocker;
using Service.AdBlocker;
using Service.Database;

[MigrationConfig(config: 16, nameof(MigrationMoveFromStripUrlListToFilter), "7.12.4154")]
[TempWorkaround("We are deleting StrippedUrlParameters and moving to dedicated filter, so we need to move user url param from StrippedUrlParameters to filter")]
public class MigrationMoveFromStripUrlListToFilter : IMigration<SettingsConfiguration>
{
    private const string KNOWN_APP_LIST_UPDATE_VERSION = "7.12.4154";
    /// <summary>
    /// Prefix put before each kept parameter to form a rule; for example, the parameter ref becomes
    /// $removeparam=ref.
    /// </summary>
    private const string REMOVEQUERY = "$removeparam=";
    /// <summary>
    /// Key in the Standard enabled map for the built-in filter that UpgradeDedicatedFilter switches
    /// on.
    /// </summary>
    private const int SOLLENIX_SANITIZE_FILTER_SUBSCRIPTION_SETTINGS_ID = 17;
    private const string RESCUE_FILTER_SUBSCRIPTION_NAME = "Stripped URL parameters";
    private const string STRIP_URL_FILTER_DESCRIPTION = "Rules migrated from the stripped URL parameters list";
    private const string FILTER_VERSION = "1.0.0.0";

    /// <summary>
    /// Parameters treated as defaults; Except removes these from the user's list so that only the
    /// other parameters are migrated.
    /// </summary>
    private static readonly List<string> _defaultParameters = new List<string>()
    {
        "utm_source",
        "utm_medium",
        "utm_term",
        "utm_campaign",
        "utm_content",
        "utm_name",
        "utm_cid",
        "utm_reader",
        "utm_viz_id",
        "utm_pubreferrer",
        "utm_swu",
        "fb_source",
        "adgroupid",
        "adid",
        "gclid",
        "oq",
        "raw_query"
    };

    public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
    {
        // Only the current configuration's protection settings are checked here, and a null value
        // skips both steps.
        if (currentSettingsConfiguration.ProtectionSettings == null)
        {
            Logger.Info("SettingsMigration: ProtectionSettings was null");
            return;
        }

        MigratePortionsFromStripUrlListToDedicatedFilter(currentSettingsConfiguration, updatedSettingsConfiguration);

        UpgradeDedicatedFilter(currentSettingsConfiguration, updatedSettingsConfiguration);
    }

    /// <summary>
    /// Sets the built-in filter's entry in the Standard map to true when the old strip-URL flag was
    /// on; when the flag was off, the map is not touched rather than set to false.
    /// </summary>
    private static void UpgradeDedicatedFilter(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
    {
        var stripUrlFilterState = currentSettingsConfiguration.ProtectionSettings.StealthModeSettings.StripUrl;

        if (!stripUrlFilterState)
        {
            return;
        }

        ((OldSettingsConfiguration)updatedSettingsConfiguration).FilterSubscriptionSettings[FilterSubscriptionType.Standard][SOLLENIX_SANITIZE_FILTER_SUBSCRIPTION_SETTINGS_ID] = true;
    }

    private void MigratePortionsFromStripUrlListToDedicatedFilter(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
    {
        var stripUrlSettings = currentSettingsConfiguration?.ProtectionSettings?.StealthModeSettings;

        if (stripUrlSettings?.StrippedUrlParameters == null)
        {
            Logger.Info("SettingsMigration: StripUrlList is empty, will skip migration portion");
            return;
        }

        // Except also drops duplicates, so a parameter listed twice yields one rule; for example,
        // [utm_source, ref, ref] gives [ref].
        var filteredUrlParameters = stripUrlSettings.StrippedUrlParameters.Except(_defaultParameters).ToList();

        if (filteredUrlParameters.Count == 0)
        {
            return;
        }

        var filteredUrlParametersWithRemoveQueryPrefix = filteredUrlParameters.ConvertAll(b => REMOVEQUERY + b);
        // The id is worked out from the current configuration's subscriptions, while the new
        // subscription is added to the updated configuration.
        var filterId = GetAvailableFilterIdForCreatedFilterSubscription(currentSettingsConfiguration);

        // create dedicated filter
        var createdFilterSubscription = new FilterSubscription()
        {
            Name = RESCUE_FILTER_SUBSCRIPTION_NAME,
            Description = STRIP_URL_FILTER_DESCRIPTION,
            Version = FILTER_VERSION,
            LastUpdateTime = DateTimeUtils.Now,
            FilterId = filterId,
            GroupId = 0,
            DisplayNumber = 0,
            IsTrusted = true,
            IsCustom = true,
            IsEditable = true,
            LastUpdateCheckTime = DateTimeUtils.Now,
            Localizations = null
        };

        // and move portions from StripUrl field to that dedicated filter
        var filterSubscriptionRules = new FilterSubscriptionRules()
        {
            FilterId = createdFilterSubscription.FilterId,
            Rules = filteredUrlParametersWithRemoveQueryPrefix,
            DisabledRules = new List<string>()
        };

        ((OldSettingsConfiguration)updatedSettingsConfiguration).FilterSubscriptions.Add(createdFilterSubscription);
        ((OldSettingsConfiguration)updatedSettingsConfiguration).FilterSubscriptionRules.Add(filterSubscriptionRules);

        // The new filter's enabled state follows the old strip-URL flag, so when the feature was
        // off the migrated rules start disabled.
        var filterSubscriptionSetting = currentSettingsConfiguration.ProtectionSettings.StealthModeSettings.StripUrl;
        ((OldSettingsConfiguration)updatedSettingsConfiguration).FilterSubscriptionSettings[FilterSubscriptionType.Standard][filterId] = filterSubscriptionSetting;
    }

    // when we are creating custom filter - we will take the most lowest (of user filter) filter id - and decrement by 1
    // This is because user filter verification were enforced AFTER migration was written
    private static int GetAvailableFilterIdForCreatedFilterSubscription(SettingsConfiguration settingsConfiguration)
    {
        // Only custom-group subscriptions that also have an entry in the Standard map take part;
        // for example, ids 1005 and 1003 give a minimum of 1003 and a result of 1002.
        var userFilterSettings = ((OldSettingsConfiguration)settingsConfiguration).FilterSubscriptionSettings[FilterSubscriptionType.Standard];
        var smallestFilterId = FilterListManagerConstants.SmallestFilterId;
        var availableFilterId = ((OldSettingsConfiguration)settingsConfiguration).FilterSubscriptions.Where(b => b.GroupId == FilterListManagerConstants.CustomGroupId && userFilterSettings.ContainsKey(b.FilterId)).Min(b => b.FilterId);
        if (availableFilterId != smallestFilterId)
        {
            var availableFilterIdMinuntOne = availableFilterId - 1;
            return availableFilterIdMinuntOne;
        }

        // When the minimum equals FilterListManagerConstants.SmallestFilterId, no decrement is
        // made and -1 is returned.
        return -1;
    }
}
