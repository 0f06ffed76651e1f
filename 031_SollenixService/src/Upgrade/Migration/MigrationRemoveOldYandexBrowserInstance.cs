namespace Sollenix.Service.Upgrade.Migration;

using System.Linq;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.SettingsUpgrade.Migration;
using SolleNix.Utils.Workaround;
using Global.Settings;

/// <summary>
///     Remove the old yandex browser installed application by old name only once
///     this class cleans the old application (yandex browser) which had broke name
///     proxies
///     and this migration fixes it,i.e,it removes the old one.
/// </summary>
[MigrationConfig(18, nameof(MigrationRemoveOldYandexBrowserInstance), "7.13.4242")]
[TempWorkaround("Remove the old yandex browser installed application by old name only once")]
public class MigrationRemoveOldYandexBrowserInstance : IMigration<SettingsConfiguration>
{
    private const string KNOWN_APP_LIST_UPDATE_VERSION = "7.13.4242";

    public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
    {
        // When no "bro.exe" entry is present, the migration ends with nothing changed.
        if (updatedSettingsConfiguration.NetworkSettings.FilteredApplications.FirstOrDefault(b => b.Name == "bro.exe") == null)
        {
            Logger.Warn("Settings Migration: We don't have the old yandex instance - skipping the migration of it MigrationRemoveOldYandexBrowserInstance");
            return;
        }

        // The index is needed for RemoveAt. Since the entry was just found, -1 is not expected
        // here.
        var indexOfYandexBroBrokenProxyApp = updatedSettingsConfiguration.NetworkSettings.FilteredApplications.FindIndex(b => b.Name == "bro.exe");

        if (indexOfYandexBroBrokenProxyApp == -1)
        {
            Logger.Error("Could not find the value of yandex in the list: {0}", "bro.exe");
            return;
        }

        // Only the first "bro.exe" entry is removed. Any later duplicates stay in the list.
        updatedSettingsConfiguration.NetworkSettings.FilteredApplications.RemoveAt(indexOfYandexBroBrokenProxyApp);

        Logger.Info("Migration::MigrationRemoveOldYandexBrowserInstance: Removing the item: {0}", "bro.exe");
    }
}
