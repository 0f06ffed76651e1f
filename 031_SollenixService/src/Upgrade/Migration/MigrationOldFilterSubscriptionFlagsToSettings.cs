/*
 * Walks every filter subscription of the current configuration and writes its installed and
 * enabled state into the updated configuration's per-type enabled maps. Apply only iterates, and
 * the decision for each subscription is made in TurnOnIfThisFilterIsInImport.
 */
namespace Sollenix.Service.Upgrade.Migration;

using System.Collections.Generic;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.SettingsUpgrade.Migration;
using SolleNix.Utils.Workaround;
using Commons.Model.AdBlocker;
using Global.Settings;
using Models.Models.Obsolete.Settings;

/// <summary>
/// MigrationOldFilterSubscriptionFlagsToSettings moves the flags of FilterSubscriptions to FilterSubscriptionSettings.
///
/// In short:
///     Installed filters are turned on or off according to their IsEnabled flag,
///     uninstalled filters are removed from the settings.
/// </summary>
[MigrationConfig(config: 6, nameof(MigrationOldFilterSubscriptionFlagsToSettings), "7.10.3918", allowedInDownloadedConfigsStorage: false)]
[TempWorkaround("Pulls obsolete boolean values from FilterSubscription to FilterSubscriptionSettings")]
public class MigrationOldFilterSubscriptionFlagsToSettings : IMigration<SettingsConfiguration>
{
    private const string KNOWN_APP_LIST_UPDATE_VERSION = "7.10.3918";

    public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
    {
        // Both configurations are cast to the obsolete settings type, which exposes the
        // subscription list and the per-type enabled maps.
        if (currentSettingsConfiguration == null || ((OldSettingsConfiguration)currentSettingsConfiguration).FilterSubscriptions == null)
        {
            Logger.Info("SettingsMigration: Skip migration TurnOnIfThisFilterIsInImport");
            return;
        }

        // Subscriptions are handled in list order, so with duplicate ids the flags of the last one
        // win.
        foreach (var sub in ((OldSettingsConfiguration)currentSettingsConfiguration).FilterSubscriptions)
        {
            TurnOnIfThisFilterIsInImport(sub, updatedSettingsConfiguration);
        }
    }

    private static void TurnOnIfThisFilterIsInImport(FilterSubscription filterSubscription, SettingsConfiguration settingsConfig)
    {
        Logger.Info("SettingsMigration: Migrate filter subscription: {0}", filterSubscription.Name);

        // The IsDns flag, converted by UpgradeHelper, selects which subscription-type map is
        // edited.
        var filterSubscriptionType = UpgradeHelper.IsDnsToFilterSubscriptionType(filterSubscription.IsDns);
        var filterSubscriptionSettings = ((OldSettingsConfiguration)settingsConfig).FilterSubscriptionSettings[filterSubscriptionType];

        // An uninstalled subscription loses any existing entry; when there is no entry, the call
        // simply ends without error.
        if (!filterSubscription.IsInstalled)
        {
            Logger.Info("SettingsMigration: Skip uninstalled filter {0}", filterSubscription.Name);

            if (!filterSubscriptionSettings.ContainsKey(filterSubscription.FilterId))
            {
                return;
            }

            filterSubscriptionSettings.Remove(filterSubscription.FilterId);
            Logger.Info("SettingsMigration: Remove the scenario definition for the {0} filter subscription for {1}", filterSubscription.Name, filterSubscriptionType.ToString());
            return;
        }

        var turnOnOrOff = filterSubscription.IsEnabled ? "ON" : "OFF";

        Logger.Info("SettingsMigration: Turning {1} {2} for {0} filter subscription", filterSubscription.Name, turnOnOrOff, filterSubscriptionType.ToString());

        // The indexer adds or overwrites, so an installed subscription ends up with exactly its
        // IsEnabled value; for example, an earlier true is replaced by false.
        filterSubscriptionSettings[filterSubscription.FilterId] = filterSubscription.IsEnabled;
    }
}
