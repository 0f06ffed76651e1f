namespace Sollenix.Service.Upgrade.Migration;

using Global.Settings;

using SolleNix.Utils.SettingsUpgrade.Migration;
using SolleNix.Utils.Workaround;

/// <summary>
/// MigrationOldFilterSubscriptionFlagsToSettingsOnImport handles the flags of FilterSubscriptions on Import.
///
/// In short:
///     During the import - the flags of the imported filter subscriptions are moved to FilterSubscriptionSettings.
/// </summary>
[MigrationConfig(config: 2, nameof(MigrationOldFilterSubscriptionFlagsToSettingsOnImport), "7.10.3918", null, false)]
[TempWorkaround("Pulls obsolete boolean values from FilterSubscription to FilterSubscriptionSettings")]
public class MigrationOldFilterSubscriptionFlagsToSettingsOnImport : IMigration<SettingsConfiguration>
{
    private const string KNOWN_APP_LIST_UPDATE_VERSION = "7.10.3918";

    public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
    {
        // The updated config is passed as both source and target. The flags are read from the
        // imported subscriptions and written into the settings of that same object.
        var migrationOldFilterSubscriptionFlagsToSettings = new MigrationOldFilterSubscriptionFlagsToSettings();
        migrationOldFilterSubscriptionFlagsToSettings.Apply(updatedSettingsConfiguration, updatedSettingsConfiguration);
    }
}
