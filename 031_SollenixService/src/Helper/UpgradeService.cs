/*
 * Decides at service start whether stored settings must be initialised, upgraded or rolled back,
 * by comparing the application version saved in preferences with the running product version. An
 * empty saved version leads to a first-run path: it verifies and imports the bundled default
 * settings, migrates V5 data when present and starts the application executable. An older saved
 * version re-imports the defaults, notifies the client and removes retired preference entries. A
 * newer saved version backs up the database, wipes the preferences and then takes the first-run
 * path. Every outcome ends with the current version written back to preferences.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using Sollenix.Commons.Application;
using Sollenix.Commons.Files;
using Sollenix.Commons.Orm;
using Sollenix.Commons.Threading;
using Sollenix.Commons.Utils;
using Sollenix.Global.Model.Userscripts;
using Sollenix.Global.Settings;
using Sollenix.Ipc.Events;
using Sollenix.Service.AdBlocker;
using Sollenix.Service.Communication;
using Sollenix.Service.Database;
using Sollenix.Service.Settings;
using Sollenix.Service.Update;
using Sollenix.Service.Userscripts;
using TinyIoC;

namespace Sollenix.Service.Helper
{
    /// <summary>
    /// Coordinates the upgrade flow over the injected preference, settings, userscript, filter and
    /// update services; DoUpgrade is the entry point, and VerifyDefaultSettings is also exposed
    /// statically.
    /// </summary>
    public class UpgradeService : IUpgradeService
    {
        public UpgradeService(
            IPreferencesService preferenceService,
            IProtectionSettingsService protectionSettingsService,
            IUserscriptService userscriptService,
            IFilterSubscriptionService filterSubscriptionService,
            ISettingService settingService,
            ISettingsTransferService settingsTransferService,
            IUpdateService updateService
        )
        {
            _preferenceService = preferenceService;
            _protectionSettingsService = protectionSettingsService;
            _settingService = settingService;
            _settingsTransferService = settingsTransferService;
            _userscriptService = userscriptService;
            _filterSubscriptionService = filterSubscriptionService;
            _updateService = updateService;
        }

        #region Public methods

        /// <summary>
        /// Any exception from the chosen path is logged rather than rethrown, and the finally block
        /// still saves the current version, so the same transition is not attempted again on the
        /// next start.
        /// </summary>
        public void DoUpgrade()
        {
            try
            {
                Logger.Info("Check if we should apply upgrade script");

                var appVersionFromPreferences = _preferenceService.GetApplicationVersion();

                // A null or empty stored version means none was ever saved, which is treated as a
                // first run.
                if (string.IsNullOrEmpty(appVersionFromPreferences))
                {
                    ApplyDefaultSettingsAndMigrateV5ToV6();
                    return;
                }

                Logger.Info("Application version from preferences: {0}", appVersionFromPreferences);

                var compareResult = VersionUtils.CompareVersions(appVersionFromPreferences,
                    ApplicationUtils.ProductVersion);
                // Equal versions need no work; the finally block still rewrites the same version.
                if (compareResult == 0)
                {
                    Logger.Info("No need in upgrade.");
                    return; // Nothing to do
                }

                // A negative result means the stored version is older than the running one, so the
                // upgrade script applies.
                if (compareResult < 0)
                {
                    ApplyUpgradeScript(appVersionFromPreferences, ApplicationUtils.ProductVersion);
                    return;
                }

                if (compareResult > 0)
                {
                    ApplyRollbackScript(appVersionFromPreferences, ApplicationUtils.ProductVersion);
                    return;
                }
            }
            catch (Exception e)
            {
                Logger.Error("Error on check for upgrade need: {0}.", e);
            }
            finally
            {
                // Runs after every branch, including the early returns and a caught exception.
                _preferenceService.SaveApplicationVersion(ApplicationUtils.ProductVersion);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Verification happens before anything is imported, and a failure throws
        /// ProtocolException, which the caller does not catch here. The defaults are imported
        /// before the migration runs, so any values the migration writes land after the defaults.
        /// </summary>
        private void ApplyDefaultSettingsAndMigrateV5ToV6()
        {
            Logger.Info(
                "Application first run. Apply default settings and check if we need to apply migration script 5.X=>6.X");

            if (!VerifyDefaultSettings())
            {
                string errorMsg = string.Format(
                    "Importing default settings from {0} failed with an error: imported settings don't pass verification",
                    Locations.DefaultSettingsPath);

                throw new ProtocolException(errorMsg);
            }

            _settingsTransferService.Import(Locations.DefaultSettingsPath, true);

            MigrateV5Data();

            _settingService.InitializeEnvironmentSpecificSettings();
            _updateService.CleanupUpdateData();

            StartApplication();
        }

        /// <summary>
        /// Any failure in detection or migration is logged as a warning and swallowed, so first-run
        /// setup continues with the imported defaults alone.
        /// </summary>
        private void MigrateV5Data()
        {
            try
            {
                if (LegacyUtils.CheckIsMigrationNeed())
                {
                    try
                    {
                        LegacyUtils.MigrateLegacyData(_preferenceService, _protectionSettingsService, _userscriptService,
                            _filterSubscriptionService);

                        NotifyClientAboutUpgrade();
                    }
                    finally
                    {
                        // The legacy files are deleted even when the migration or the notification
                        // throws, so they do not remain after an attempted migration.
                        CleanupFiles();
                    }
                }
                else
                {
                    Logger.Info("This is not update from V5 to V6, doing nothing");
                }
            }
            catch (Exception e)
            {
                Logger.Warn("Error while migrating V5 data: {0}.", e);
            }
        }

        /// <summary>
        /// An error at any step is logged and swallowed, so the steps after it, such as the schema
        /// change and file protection, are skipped. DoUpgrade then still saves the new version.
        /// </summary>
        private void ApplyUpgradeScript(string appVersionFromPreferences, string thisApplicationVersion)
        {
            try
            {
                Logger.Info("We need to apply upgrade script {0}=>{1}", appVersionFromPreferences,
                    thisApplicationVersion);

                _settingsTransferService.Import(Locations.DefaultSettingsPath, true);

                // StartApplication hands the launch to a delayed callback instead of starting the
                // process inline.
                StartApplication();
                NotifyClientAboutUpgrade();

                // Cleaning old update data to prevent any Sollenix folder to remain on the users machine after upgrade
                _updateService.CleanupUpdateData();

                UpgradeSchema();

                // Protection is applied only after the schema change has finished working on the
                // preferences.
                AccessControlUtils.ProtectFile(Locations.DatabasePath);
                AccessControlUtils.ProtectDirectory(Locations.TempDirectory);
            }
            catch (Exception e)
            {
                Logger.Error("Error while upgrading to version: {0} Error: {1}", thisApplicationVersion, e);
            }
        }

        /// <summary>
        /// Resolves its mappers from the service locator rather than from the constructor, removes
        /// the two retired userscript dictionaries from the preferences and then calls Vacuum on
        /// the preference data mapper.
        /// </summary>
        private static void UpgradeSchema()
        {
            var dataMapper = ServerServiceLocator.IoC.Resolve<DataMapper<PreferenceEntry>>();
            var preferencesMapper = ServerServiceLocator.IoC.Resolve<PreferencesMapper>();

            // Remove the "userscripts_beta" & "userscripts_stable" properties
            preferencesMapper.Remove<Dictionary<string, UserscriptMeta>>("userscripts_beta");
            preferencesMapper.Remove<Dictionary<string, UserscriptMeta>>("userscripts_stable");

            dataMapper.Vacuum();
        }

        /// <summary>
        /// The order matters: the database is zipped before its preference rows are deleted, and
        /// only then does the first-run path re-import the defaults. There is no catch here, so a
        /// verification failure on that path reaches DoUpgrade's catch and the protection calls at
        /// the end are skipped.
        /// </summary>
        private void ApplyRollbackScript(string fromVersion, string thisApplicationVersion)
        {
            Logger.Info("Existing database's application version {0} greater than the current application version {1}, so we should reset to default settings and backup these settings further", fromVersion, thisApplicationVersion);

            // Clears the locale file, the initialize flag file, the browsing security database and
            // the driver temp entry before the reset.
            FileUtils.DeleteQuetly(Locations.LocaleFile);
            FileUtils.DeleteQuetly(Locations.InitializeFlagFile);
            FileUtils.DeleteQuetly(Locations.BrowsingSecurityDatabasePath);
            FileUtils.DeleteQuetly(Locations.DriverTempDirectory);

            //backup settings and reset to default
            BackupOldSettings(fromVersion);

            var mapper = ServerServiceLocator.IoC.Resolve<DataMapper<PreferenceEntry>>();
            mapper.DeleteAll();
            mapper.Vacuum();

            ApplyDefaultSettingsAndMigrateV5ToV6();

            AccessControlUtils.ProtectFile(Locations.DatabasePath);
            AccessControlUtils.ProtectDirectory(Locations.TempDirectory);
        }

        #endregion

        #region Services

        /// <summary>
        /// Removes the legacy database, the initialize flag file and the legacy browsing security
        /// database after a migration attempt.
        /// </summary>
        private void CleanupFiles()
        {
            FileUtils.DeleteQuetly(Locations.LegacyDatabasePath);
            FileUtils.DeleteQuetly(Locations.InitializeFlagFile);
            FileUtils.DeleteQuetly(Locations.LegacyBrowsingSecurityDatabasePath);
        }

        /// <summary>
        /// Starts the application executable through ProcessRunner on a callback delayed by 10
        /// milliseconds.
        /// </summary>
        private void StartApplication()
        {
            ThreadingUtils.Delay(() => ProcessRunner.StartProcessFromService(Locations.SollenixExecutablePath),
                TimeSpan.FromMilliseconds(10));
        }

        /// <summary>
        /// Sends a message only when the stored update info has a non-empty version. The message
        /// carries the release notes link and whether the WFP driver is enabled, and it goes
        /// through Schedule on the communication service.
        /// </summary>
        private void NotifyClientAboutUpgrade()
        {
            var currentUpdateInfo = _preferenceService.GetUpdateInfo();
            if (currentUpdateInfo != null && !string.IsNullOrEmpty(currentUpdateInfo.Version))
            {
                Logger.Info("Sending upgrade notification to UI");

                var communicationService = ServerServiceLocator.IoC.Resolve<ICommunicationService>();
                var networkConfigurationService = ServerServiceLocator.IoC.Resolve<INetworkConfigurationService>();

                var serverInfo = new ServiceUpdateSuccessMessage();
                serverInfo.ReleaseNotesUrl = currentUpdateInfo.MoreInfoUrl;
                serverInfo.IsWfpDriverEnabled = networkConfigurationService.NetworkSettings.IsWfpDriverEnabled;

                communicationService.Schedule(serverInfo);
            }
            else
            {
                Logger.Info("No update info found");
            }
        }

        /// <summary>
        /// Backs up only the database file, into an archive whose path is derived from the old
        /// version, then creates the import-failed marker file and protects both files.
        /// </summary>
        private void BackupOldSettings(string fromVersion)
        {
            //creates a zip file with the old version suffix
            string fullFileToArchiveName = Locations.CreateBackupSettingsPath(fromVersion);

            var filesToBackup = new List<string>();

            filesToBackup.Add(Locations.DatabasePath);

            // The archive is written before the rollback deletes the preference rows, so it holds
            // the settings of the newer version.
            ZipUtils.Zip(filesToBackup, fullFileToArchiveName);
            AccessControlUtils.ProtectFile(fullFileToArchiveName);

            // Creating the import failed file
            FileUtils.Touch(Locations.ImportFailedFile);
            // The marker gets the same protection as the backup archive.
            AccessControlUtils.ProtectFile(Locations.ImportFailedFile);

            Logger.Info("Backup file for the settings with version {0} has been successfully created and stored in {1}", fromVersion, fullFileToArchiveName);
        }
        #endregion

        #region Check db signature

        /// <summary>
        /// Returns true only when the file length equals the expected byte count and its SHA-256
        /// digest equals the expected string. The length check comes first, so a file of the wrong
        /// size is never hashed. A missing file, an open error or any mismatch returns false and is
        /// logged at verbose level; nothing is thrown.
        /// </summary>
        public static bool VerifyDefaultSettings()
        {
            try
            {
                using (var fs = new FileStream(Locations.DefaultSettingsPath, FileMode.Open))
                {
                    if (fs.Length != 3011241L)
                    {
                        Logger.Verbose("Verifying of {0} failed: file has been changed or corrupted", Locations.DefaultSettingsPath);
                        return false;
                    }

                    // Nothing has been read from the stream yet, so the whole file is hashed.
                    var hash = FileUtils.GetSha256Hash(fs);

                    if (StringUtils.Equals(hash, "74d05b0f327eca2342382730261c84ce4e615ad2c60a6dd9b1a6adfa98299873"))
                        return true;
                }

                // Reached when the hash does not match; a length mismatch returns earlier.
                Logger.Verbose("Verifying of {0} failed: file has been changed or corrupted", Locations.DefaultSettingsPath);
                return false;
            }
            catch (Exception ex)
            {
                Logger.Verbose("Verifying of {0} failed with an error {1}", Locations.DefaultSettingsPath, ex);
                return false;
            }
        }

        #endregion

        #region Private fields

        /// <summary>
        /// All fields are set once in the constructor; the migration passes four of them to
        /// LegacyUtils.
        /// </summary>
        private readonly IPreferencesService _preferenceService;
        private readonly IUpdateService _updateService;
        private readonly IProtectionSettingsService _protectionSettingsService;
        private readonly IUserscriptService _userscriptService;
        private readonly IFilterSubscriptionService _filterSubscriptionService;
        private readonly ISettingService _settingService;
        private readonly ISettingsTransferService _settingsTransferService;

        #endregion
    }
}
