/*
 * Brings the local settings database in line with the installed product version when DoUpgrade
 * runs. First it deletes obsolete files, checks the bundled default database by size and SHA-256,
 * and tries to pull filter metadata. Then the stored version picks the path. With no version, a
 * fresh database is built from the defaults. An equal version returns early when the initialize
 * flag file exists. An older or test version runs an upgrade with a settings backup. A newer
 * version runs a downgrade that empties and rebuilds the database. On every path the install flag
 * is deleted and the product version is saved. An error becomes fatal only when no version was
 * stored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using SolleNix.CrashReporter;
using SolleNix.Updater;
using SolleNix.Utils.Base;
using SolleNix.Utils.Base.DriverInstaller;
using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Client;
using SolleNix.Utils.Files;
using SolleNix.Utils.Ipc.Events;
using SolleNix.Utils.Orm;
using SolleNix.Utils.Workaround;
using Sollenix.Commons.Application;
using Sollenix.Commons.Settings;
using Sollenix.Commons.Utils;
using Sollenix.Global.Model.Settings;
using Sollenix.Ipc.Events;
using Sollenix.Service.Application;
using Sollenix.Service.Database;
using Sollenix.Service.FilterListManager;
using Sollenix.Service.Settings;
using Sollenix.Service.Settings.SettingsTransfer;

using FileUtils = Sollenix.Commons.Files.FileUtils;
using Logger = SolleNix.Utils.Base.Logging.Logger;
using StringUtils = SolleNix.Utils.Common.StringUtils;
using VersionUtils = SolleNix.Utils.Application.VersionUtils;

namespace Sollenix.Service.Upgrade
{
    /// <summary>
    /// Contains methods that know how to upgrade this particular version of SolleNix.
    /// </summary>
    public class UpgradeService : IUpgradeService
    {
        private readonly IPreferencesService _preferenceService;
        private readonly IUpdateService _updateService;
        private readonly ISettingService _settingService;
        private readonly ISettingsImportService _settingsImportService;
        private readonly ICommunicationService _communicationService;
        private readonly INetworkConfigurationService _networkConfigurationService;

        private readonly IDataMapper _dataMapper;
        private readonly IFilterManagerService _filterManagerService;
        private readonly ICrashReportService _crashReportService;
        private readonly UpgradeActions _actionService;

        /// <summary>
        /// These are static, so one mutex reference is shared by all instances. UpgradeMutexLock
        /// guards its creation in TerminateAgentsAndWaitForBrowserAssistant and its release in
        /// ReleaseUpgradeMutex. MutexTimeout is five minutes and is passed to
        /// TimeoutReleasingMutex.
        /// </summary>
        private static readonly object UpgradeMutexLock = new object();
        private static TimeoutReleasingMutex _upgradeMutex;
        private static readonly TimeSpan MutexTimeout = TimeSpan.FromMinutes(5);
        private readonly IAgentLaunchService _agentLaunchService;

        #region Variable and flags for upgrade

        /// <summary>
        /// different 7.x versions have different update URL and migration files
        /// </summary>
        private const string MigrationFilesPrefix = "7.";

        /// <summary>
        /// Default database: sha256 hash
        /// </summary>
        private const string DefaultDatabaseSha256 = "3fdb545ef21c3552957762d24c084b4a72bb69a8dcbcb0c36c71b9d18e624552";

        /// <summary>
        /// 7.4 database size
        /// </summary>
        private const long DefaultDatabaseSize = 25198458;

        #region hotfix for updating to 8.0.5256.0

        private const string ProductVersion74Beta2 = "7.5.3296";

        /// <summary>
        /// App versions on user PC, that contain test version 77.7.7777.0
        /// </summary>
        private const string TestVersion = "77.7.7777.0";

        #endregion

        #endregion

        public UpgradeService(IPreferencesService preferenceService, ISettingService settingService, ISettingsImportService settingsImportService, IUpdateService updateService, ICommunicationService communicationService, INetworkConfigurationService networkConfigurationService, ICrashReportService crashReportService, IDataMapper dataMapper, IFilterManagerService filterManagerService, IAgentLaunchService agentLaunchService, UpgradeActions upgradeActions)
        {
            Logger.InfoStartCreating<UpgradeService>(this);

            this._preferenceService = preferenceService;
            this._settingService = settingService;
            this._updateService = updateService;
            this._agentLaunchService = agentLaunchService;
            this._settingsImportService = settingsImportService;
            this._communicationService = communicationService;
            this._networkConfigurationService = networkConfigurationService;
            this._crashReportService = crashReportService;
            this._dataMapper = dataMapper;
            this._filterManagerService = filterManagerService;
            this._actionService = upgradeActions;

            Logger.InfoCompleteCreating<UpgradeService>(this);
        }

        /// <summary>
        /// An exception counts as fatal only if the stored version is still empty after the
        /// failure. For example, on first launch a corrupted default database throws
        /// ProtocolException, and GetApplicationVersion returns empty, so the crash reporter
        /// aborts. The finally block still runs first, so the product version is already saved when
        /// the abort happens.
        /// </summary>
        public void DoUpgrade()
        {
            Exception fatalException = null;
            try
            {
                string previousAppVersion;
                try
                {
                    // Clean some unnecessary files
                    CleanupObsoleteData();

                    // A size or hash mismatch throws, so the outer catch ends the whole run before
                    // any import can read the default database.
                    if (!VerifyDefaultSettings())
                    {
                        throw new ProtocolException(CommonStrings.Upgrade_DefaultSettingsCorrupted + Locations.DefaultSettingsPath + CommonStrings.Upgrade_DefaultSettingsCorruptedPostfix);
                    }

                    Logger.Info(CommonStrings.Upgrade_AttemptingFiltersPull);
                    // A failed metadata pull is logged and ignored, so filters never block the
                    // upgrade.
                    try
                    {
                        _filterManagerService.PullMetadata();
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(CommonStrings.Upgrade_FiltersPullError, ex);
                    }

                    previousAppVersion = _preferenceService.GetApplicationVersion();
                    // A null or empty stored version means first launch. The method builds the
                    // database from defaults, notifies clients, and skips the version comparison.
                    // The finally block then records the current version.
                    if (string.IsNullOrEmpty(previousAppVersion))
                    {
                        CreateNewDatabase();
                        PostNewDatabaseCreatedMessage();
                        return;
                    }

                    Logger.Info(CommonStrings.Upgrade_VersionFormat, previousAppVersion);

                    // The branches below treat a negative result as the stored version being older
                    // than the running product and zero as the same version.
                    var versionResult = VersionUtils.CompareVersions(previousAppVersion, ApplicationUtils.ProductVersion);

                    // A stored version containing the test marker forces the upgrade branch. For
                    // example, 77.7.7777.0 compared with an 8.x product gives a positive result
                    // and would otherwise take the downgrade path.
                    var needTestApplicationMigration = NeedTestApplicationMigration(previousAppVersion);

                    if (versionResult == 0)
                    {
                        Logger.Info(CommonStrings.Upgrade_VersionOrUpdatedBuildMessage);

                        // For the same version, the initialize flag file ends the run here.
                        // Without the flag, the method only logs and falls through to the finally
                        // block; no migration runs.
                        if (File.Exists(Locations.InitializeFlagFile))
                        {
                            // do nothing
                            return;
                        }

                        Logger.Info(CommonStrings.Upgrade_WizardFlagNotFound);
                    }
                    else if (needTestApplicationMigration || versionResult < 0)
                    {
                        // Upgrade
                        PerformUpgradeMigration(previousAppVersion, ApplicationUtils.ProductVersion, needTestApplicationMigration);
                    }
                    else
                    {
                        // Downgrade
                        PerformDowngradeMigration(previousAppVersion, ApplicationUtils.ProductVersion);
                    }
                }
                catch (Exception ex)
                {
                    // The version is read again to grade the failure. If none was ever stored, the
                    // error happened during a first launch and is escalated after cleanup.
                    previousAppVersion = _preferenceService.GetApplicationVersion();
                    if (string.IsNullOrEmpty(previousAppVersion))
                    {
                        fatalException = ex;
                    }

                    Logger.Error(CommonStrings.Upgrade_FailureMessage, ex);
                }
            }
            finally
            {
                // The finally block also runs on the early returns above. Agent scheduling,
                // install-flag removal and the version write therefore happen on every path,
                // including failures.
                _agentLaunchService.ScheduleAgentRunIfNeeded();

                // Removing install flag for all users after migration
                // every one working under service should run upgrade
                // when install flag removed we must rewrite version
                // database to indicate that upgrade was performed
                FileUtils.DeleteQuietly(Locations.InstallFlagFile);
                _preferenceService.SaveApplicationVersion(ApplicationUtils.ProductVersion);
            }

            if (fatalException != null)
            {
                // The abort comes after the finally block, so the version write has already
                // completed.
                _crashReportService.AbortWithException(fatalException);
            }
        }

        /// <summary>
        /// This is the first-launch path, and also the last step of a downgrade after the database
        /// was emptied. It imports the bundled defaults, then applies upgrade actions, initializes
        /// environment-specific settings, clears leftover update data and schedules the agent run.
        /// </summary>
        private void CreateNewDatabase()
        {
            Logger.Info(CommonStrings.Upgrade_FirstLaunchMessage);

            _settingsImportService.Import(Locations.DefaultSettingsPath, true, true);

            // The version is read after the import, so ApplyUpgradeActions gets whatever the store
            // holds at that point.
            var oldVersion = _preferenceService.GetApplicationVersion();
            ApplyUpgradeActions(oldVersion);

            _settingService.InitializeEnvironmentSpecificSettings();

            // Cleanup update data
            _updateService.CleanupUpdateData();

            // Schedule agent run
            _agentLaunchService.ScheduleAgentRun();
        }

        /// <summary>
        /// The mutex is taken before the core upgrade and is not released here. ReleaseUpgradeMutex
        /// has to be called separately.
        /// </summary>
        private void PerformUpgradeMigration(string previousAppVersion, string currentAppVersion, bool isTestNeeded = false)
        {
            TerminateAgentsAndWaitForBrowserAssistant(previousAppVersion);
            PerformUpgradeCore(previousAppVersion, currentAppVersion, isTestNeeded);
        }

        private static void TerminateAgentsAndWaitForBrowserAssistant(string oldVersionString)
        {
            try
            {
                // Only stored versions starting with "7." create the mutex. For example, "6.3.1"
                // or "8.0.5" return here, and _upgradeMutex stays as it was.
                if (!StringUtils.StartsWith(oldVersionString, MigrationFilesPrefix))
                {
                    Logger.Verbose(CommonStrings.Upgrade_NoMutexForProduct, oldVersionString);
                    return;
                }

                // Creation happens under the lock so it cannot interleave with
                // ReleaseUpgradeMutex.
                lock (UpgradeMutexLock)
                {
                    _upgradeMutex = new TimeoutReleasingMutex(Sollenix.Commons.Constants.SERVICE_UPGRADE_IN_PROGRESS_MUTEX_ID, MutexTimeout);
                }

                Logger.Verbose(CommonStrings.Upgrade_UpgradeMutexSet);
            }
            catch (Exception ex)
            {
                // A failure is only logged; the upgrade continues without the mutex.
                Logger.Error(CommonStrings.Upgrade_TerminateAgentsError, ex);
            }
        }

        public void ReleaseUpgradeMutex()
        {
            Logger.Info(CommonStrings.Upgrade_ReleaseMutex);

            // When no mutex was created, as after a non-7.x upgrade, only the log line has an
            // effect. Clearing the field makes a repeated call do nothing.
            lock (UpgradeMutexLock)
            {
                _upgradeMutex?.Release();
                _upgradeMutex = null;
            }
        }

        /// <summary>
        /// Perform product upgrade
        /// </summary>
        private void PerformUpgradeCore(string oldVersionString, string currentVersionString, bool isTestRequired)
        {
            try
            {
                Logger.Info(CommonStrings.Upgrade_UpgradingProductFormat, oldVersionString, currentVersionString);
                
                // The backup runs first, so the database and the filter manager directory are
                // zipped before any import overwrites them.
                MakeSettingsBackup(oldVersionString);
                
                if (isTestRequired)
                {
                    // For a test build, settings come from a backup whose file path contains the
                    // test version. If none is found, an empty string is passed to Import
                    // unchanged.
                    var backupPath = FindTestSettingsBackup();
                    _settingService.Import(backupPath, false);

                    Logger.Info(CommonStrings.Upgrade_TestApplicationImportSettings);
                }
                else
                {
                    // Otherwise the bundled defaults are imported. The third argument is false
                    // here but true in CreateNewDatabase.
                    _settingsImportService.Import(Locations.DefaultSettingsPath, true, false);

                    Logger.Info(CommonStrings.Upgrade_ImportedDefaultSettingsMessage);
                }

                _agentLaunchService.ScheduleAgentRun();

                ApplyUpgradeActions(oldVersionString);
                // Success is published only after the upgrade actions have run, so clients are
                // told after the settings are final.
                PublishUpgradeFinished(oldVersionString, currentVersionString);

                // Cleanup update data
                _updateService.CleanupUpdateData();

                // Update access ACLs
                UpdateAccessControlList();
            }
            catch (Exception ex)
            {
                // Any failure after the call starts is logged and sent to clients as an upgrade
                // failure. It never reaches DoUpgrade's catch, so it is never fatal.
                Logger.Error(CommonStrings.Upgrade_UpgradeToVersionFailedFormat, currentVersionString, ex);

                PublishUpgradeFailed(currentVersionString);
            }
        }

        private void ApplyUpgradeActions(string oldAppVersion)
        {
            _actionService.ApplyUpgradeActions(oldAppVersion);
        }

        private void CleanupServiceData()
        {
            // Deletes every top-level .dll in the program data directory except a file whose path
            // ends with Locations.DatabasePath.
            foreach (var filePath in Directory.GetFiles(Locations.ProgramDataDirectory, "*.dll"))
            {
                var isDatabaseFile = StringUtils.EndsWithIgnoreCase(filePath, Locations.DatabasePath);
                if (isDatabaseFile) continue;

                Logger.Info(CommonStrings.Upgrade_DeletingFileFromServiceDirectory, filePath);
                FileUtils.DeleteQuietly(filePath);
            }
        }

        /// <summary>
        /// Runs when the stored version is newer than the product. The order is: remove the locale
        /// and initialize flag files, delete the service .dll files, back up under the newer stored
        /// version, notify clients, empty and vacuum the database, then rebuild from defaults. The
        /// backup precedes DeleteAll, so the newer version's data survives in the zip.
        /// </summary>
        private void PerformDowngradeMigration(string oldAppVersionString, string currentAppVersionString)
        {
            Logger.Info(CommonStrings.Upgrade_DowngradeProductFormat, oldAppVersionString, currentAppVersionString);

            FileUtils.DeleteQuietly(Locations.LocaleFile);
            FileUtils.DeleteQuietly(Locations.InitializeFlagFile);

            CleanupServiceData();
            MakeSettingsBackup(oldAppVersionString);
            PostDowngradeFailedMessage();
            _dataMapper.DeleteAll();
            _dataMapper.Vacuum();

            CreateNewDatabase();

            // Update access ACLs
            UpdateAccessControlList();
        }

        /// <summary>
        /// Compares sha256 hash of default settings database with expected.
        /// Should be called before an attempt to use it.
        /// </summary>
        /// <returns>True if hashes match, false - otherwise.</returns>
        public static bool VerifyDefaultSettings()
        {
            try
            {
                // FileMode.Open throws when the file is missing, and the catch below turns that
                // into false.
                using (var stream = new FileStream(Locations.DefaultSettingsPath, FileMode.Open))
                {
                    // Checking the length first avoids hashing a file of the wrong size. The
                    // expected length is DefaultDatabaseSize, 25198458 bytes.
                    if (stream.Length != DefaultDatabaseSize)
                    {
                        Logger.Verbose(CommonStrings.Upgrade_DefaultSettingsHasWrongSizeFormat, Locations.DefaultSettingsPath);
                        return false;
                    }

                    if (StringUtils.Equals(FileUtils.GetSha256Hash(stream), DefaultDatabaseSha256))
                    {
                        return true;
                    }

                    Logger.Verbose(CommonStrings.Upgrade_DefaultSettingsHasWrongSizeFormat, Locations.DefaultSettingsPath);
                    return false;
                }
            }
            catch (Exception ex)
            {
                Logger.Verbose(CommonStrings.Upgrade_DefaultSettingsCheckFailed, Locations.DefaultSettingsPath, ex);
                return false;
            }
        }

        private void MakeSettingsBackup(string version)
        {
            // The backup name comes from the version passed in. Both upgrade and downgrade pass
            // the previously stored version.
            var backupPath = Locations.CreateBackupSettingsPath(version);

            // make database with settings backup
            ZipUtils.Zip(new List<string>
                {
                    Locations.DatabasePath,
                    Locations.FilterManagerDirectory
                },
                backupPath);

            // The new zip is protected right away. UpdateAccessControlList covers only the
            // database and directories, not this file.
            AccessControlUtils.ProtectFile(backupPath, false);
            Logger.Info(CommonStrings.Upgrade_CreatedSettingsBackupForVersion, version, backupPath);
        }

        private void PostDowngradeFailedMessage()
        {
            Logger.Info(CommonStrings.Upgrade_PostDowngradeFailedMessage);
            var message = new ServiceSettingsUpgradeFailedMessage();
            // Scheduled, like the success messages; only PublishUpgradeFailed uses Publish.
            _communicationService.Schedule(message);
        }

        private void CleanupObsoleteData()
        {
            Logger.Verbose(CommonStrings.Upgrade_CleaningObsoleteDataFormat, Locations.ProgramDataDirectory);
            // Each path is deleted quietly, so a path that is already gone does not stop
            // DoUpgrade.
            FileUtils.DeleteQuietly(Locations.LegacyDatabasePath);
            FileUtils.DeleteQuietly(Locations.DriverTempDirectory);
            FileUtils.DeleteQuietly(Locations.BrowsingSecurityDatabasePath);
            FileUtils.DeleteQuietly(Locations.LegacyBrowsingSecurityDatabasePath);
            Logger.Verbose(CommonStrings.Upgrade_ObsoleteDataCleanedFormat, Locations.ProgramDataDirectory);
        }

        #region Service communication

        private void PublishUpgradeFailed(string oldVersionString)
        {
            var message = new ServiceUpgradeFailedMessage(oldVersionString);
            _communicationService.Publish(message);
        }

        /// <summary>
        /// Sends message with result of upgrade on success
        /// </summary>
        private void PublishUpgradeFinished(string oldVersionString, string currentVersionString)
        {
            try
            {
                Logger.Info(CommonStrings.Upgrade_UpgradeFinished);

                // Missing update info or a missing URL becomes an empty string, so the success
                // message never carries null.
                var updateInfoUrl = _preferenceService.GetUpdateInfo()?.MoreInfoUrl;
                if (updateInfoUrl == null)
                {
                    updateInfoUrl = string.Empty;
                }

                var upgradeToCurrentCoreVersion = UpdateCoreRequired(oldVersionString, currentVersionString);

                // The reboot flag is read here and deleted in the finally block, even if building
                // or scheduling the message throws. It is reported at most once.
                var rebootRequired = File.Exists(Locations.RebootRequiredFlagFile);

                // The third argument is true when the driver is anything other than the NDIS (WinpkFilter) one.
                var message = new ServiceUpdateSuccessMessage(updateInfoUrl, upgradeToCurrentCoreVersion, _networkConfigurationService.NetworkSettings.DriverType != DriverType.Ndis, oldVersionString, rebootRequired);

                _communicationService.Schedule(message);
            }
            finally
            {
                FileUtils.DeleteQuietly(Locations.RebootRequiredFlagFile);
            }
        }

        private void PostNewDatabaseCreatedMessage()
        {
            var message = new ServiceDatabaseCreateSuccessMessage();
            _communicationService.Schedule(message);
        }

        #endregion

        /// <summary>
        /// Returns true only when the upgrade crosses 6.0.1179.0, from below it to at or above it.
        /// For example, 5.9.0 to 7.4.0 gives true, while 6.0.1179.0 to 7.4.0 and 5.8.0 to 5.9.0
        /// give false. After the two early returns, the final expression is true whenever it is
        /// reached.
        /// </summary>
        private bool UpdateCoreRequired(string oldVersionString, string newVersionString)
        {
            if (VersionUtils.CompareVersions(oldVersionString, "6.0.1179.0") >= 0)
            {
                return false;
            }

            if (VersionUtils.CompareVersions(newVersionString, "6.0.1179.0") < 0)
            {
                return false;
            }

            return VersionUtils.CompareVersions(oldVersionString, "6.0.1179.0") < 0 && VersionUtils.CompareVersions(newVersionString, "6.0.1179.0") >= 0;
        }

        /// <summary>
        /// Temp method for detection settings from test versions 77.7.7777.0
        /// </summary>
        [TempWorkaround("Get backup file path if previous version contains 77.7.7777.0")]
        private string FindTestSettingsBackup()
        {
            // The service backup directory is searched first, and the general backup directory
            // only when it has no match. Directory.GetFiles throws for a missing directory, and
            // PerformUpgradeCore's catch handles that.
            var path = GetBackupFile(Locations.ServiceBackupDirectory)
                ?? GetBackupFile(Locations.BackupDirectory);

            if (string.IsNullOrEmpty(path))
            {
                Logger.Verbose(CommonStrings.Upgrade_TestBackupNotFound);

                return string.Empty;
            }

            return path;
        }

        private static string GetBackupFile(string backupDirectory)
        {
            // Takes the first file whose full path contains the test version anywhere. The order
            // follows Directory.GetFiles, which does not sort.
            return Directory.GetFiles(backupDirectory)
                .FirstOrDefault(file => file.Contains(TestVersion));
        }

        /// <summary>
        /// Temp method for detection settings from test versions 77.7.7777.0
        /// </summary>
        [TempWorkaround("Return true if previous version application contains 77.7.7777.0")]
        private bool NeedTestApplicationMigration(string fileName)
        {
            // DoUpgrade passes the stored version string here, only after ruling out null or
            // empty. The match is a substring match, so any text containing 77.7.7777.0 qualifies.
            if (!fileName.Contains(TestVersion))
            {
                Logger.Verbose(CommonStrings.Upgrade_FileDoesNotContainTestVersionFormat, fileName);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Protects the database, the filter manager, temp and core directories.
        /// </summary>
        private static void UpdateAccessControlList()
        {
            // Runs at the end of both a successful upgrade and a downgrade. The settings backup
            // zip is protected separately in MakeSettingsBackup.
            AccessControlUtils.ProtectFile(Locations.DatabasePath, false);
            AccessControlUtils.ProtectDirectory(Locations.FilterManagerDirectory);
            AccessControlUtils.ProtectDirectory(Locations.TempDirectory);
            AccessControlUtils.ProtectDirectoryWithContent(Locations.CoreDirectory, false);
        }
    }
}
