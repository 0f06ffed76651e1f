/*
 * Fills each application's empty trusted-root-certificate alias list from the matching entry in
 * the known and user-added application lists. Apply joins both lists into one and passes each
 * application to UpgradeApp. UpgradeApp looks the application up by executable name and copies
 * that entry's aliases. The number of applications changed is only logged.
 */
namespace Sollenix.Service.Upgrade.Migration
{
    using System.Collections.Generic;
    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.SettingsUpgrade.Migration;
    using Global.Model.Protobuf;
    using Global.Model.Settings;
    using Global.Settings;

    /// <summary>
    /// Adding trustedRootCertificates alias to apps
    /// </summary>
    [MigrationConfig(41, nameof(MigrationTrustedRootCertificateAliasesForApps), "8.1.5682.0")]
    public class MigrationTrustedRootCertificateAliasesForApps : IMigration<SettingsConfiguration>
    {
        private const string KNOWN_APP_LIST_UPDATE_VERSION = "8.1.5682.0";

        public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
        {
            // The current configuration gates the whole migration, although its list is used only
            // when the updated configuration has none.
            if (currentSettingsConfiguration?.Applications == null)
            {
                Logger.Verbose("SettingsMigration: Skip adding trustedRootCertificateAliases to apps on migrating");
                return;
            }

            // Falls back to the current list, so when the updated configuration has no
            // applications, the current objects are edited and then assigned to it.
            var applications = updatedSettingsConfiguration.Applications ?? currentSettingsConfiguration.Applications;
            if (applications == null)
            {
                Logger.Warn("SettingsMigration: Apps list in the new config is null");
                return;
            }

            var applicationsLists = updatedSettingsConfiguration.ApplicationsLists;
            if (applicationsLists == null)
            {
                Logger.Warn("SettingsMigration: Applications lists collection in the new config is null");
                return;
            }

            var knownApplications = new List<KnownApplication>();
            // Known entries come before user-added ones in the combined list that UpgradeHelper
            // searches.
            knownApplications.AddRange(UpgradeHelper.GetKnownApplicationsList(applicationsLists, ApplicationsListType.Known));
            knownApplications.AddRange(UpgradeHelper.GetKnownApplicationsList(applicationsLists, ApplicationsListType.UserAdded));

            var trustedRootCertificateAliasesSetCount = 0;
            foreach (var application in applications)
            {
                var trustedRootCertificateAliasesSet = UpgradeApp(application, knownApplications);
                if (trustedRootCertificateAliasesSet)
                {
                    trustedRootCertificateAliasesSetCount++;
                }
            }

            // Assigning back matters in the fallback case, where the list came from the current
            // configuration.
            updatedSettingsConfiguration.Applications = applications;
            Logger.Info("SettingsMigration: Added trustedRootCertificateAliases to {0} apps", trustedRootCertificateAliasesSetCount);
        }

        private static bool UpgradeApp(Application settingsApp, List<KnownApplication> knownApplications)
        {
            // Any existing alias, even a single one, blocks the copy, so a repeated run adds no
            // duplicate aliases.
            if (settingsApp.TrustedRootCertificateAliases.Count > 0)
            {
                Logger.Verbose("SettingsMigration: Alias for root certificates for the {0} is already set", settingsApp.Path);
                return false;
            }

            var knownApplication = UpgradeHelper.FindKnownApplicationByExecutableName(settingsApp.Path, knownApplications);
            // A missing match, a null alias list or an empty one all leave the application
            // unchanged and return false.
            if (knownApplication == null || knownApplication.TrustedRootCertificateAliases == null || knownApplication.TrustedRootCertificateAliases.Count == 0)
            {
                Logger.Verbose("SettingsMigration: Known application or root certificate alias for the {0} is not found or empty ", settingsApp.Path);
                return false;
            }

            // All aliases of the known entry are appended; for example, an entry with two aliases
            // gives the application two.
            settingsApp.TrustedRootCertificateAliases.AddRange(knownApplication.TrustedRootCertificateAliases);
            Logger.Info("SettingsMigration: Adding trusted root certificate aliases to the {0}", settingsApp.Path);
            return true;
        }
    }
}
