/*
 * Holds the service's one-off upgrade steps, each a public method tagged with UpgradeConfig
 * carrying a number, its own name and a version constant. The steps fix up state left by earlier
 * installs. Some rewrite or delete registry values and keys, some move or delete flag, backup and
 * install files, and some remove entries from the advanced settings. One step republishes the
 * license so clients see it as expired. The settings steps share RemoveSettingByKey, which saves
 * through the preferences service and then pushes the saved object into the advanced settings
 * service. The file steps share MoveFileIfExistsAndTargetNotExists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using SolleNix.Utils.Base.DateTimeProviders;
using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Client;
using SolleNix.Utils.Ipc.Events;
using SolleNix.Utils.SettingsUpgrade;
using SolleNix.Utils.Workaround;
using Sollenix.Commons.Settings;
using Sollenix.Ipc.Events;
using Sollenix.Service.Settings;
using Microsoft.Win32;
using SolleNix.Utils.Base;
using SolleNix.Utils.Common;
using Sollenix.Global.Model.License;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Database;
using Sollenix.Service.License;

namespace Sollenix.Service.Upgrade
{
    public class UpgradeActions : UpgradeActionsBase
    {
        #region Constants

        /// <summary>
        /// Version strings passed to UpgradeConfig, one per step; the ADVANCED_SETTINGS_* constants
        /// below are keys of advanced-settings entries.
        /// </summary>
        private const string UPGRADE_CHECK_FORBID_CHECK_UPDATE = "7.16.4534.0";
        private const string UPGRADE_MOVE_STARTUP_KEY_TO_CORRECT_HIVE = "7.11.4105";
        private const string UPGRADE_MOVE_FLAGS_TO_NEW_DIRECTORY = "7.13.4170";
        private const string UPGRADE_NEW_EXPIRED_LICENSE_SCREEN = "7.14.4307.0";
        private const string UPGRADE_REMOVE_DNS_BLOCKING_MODE_SETTING = "7.15.4343";
        private const string ADVANCED_SETTINGS_DNS_BLOCKING_MODE = "AdvancedSettingsDnsBlockingMode";
        private const string ADVANCED_SETTINGS_HANDLE_KT_DPI = "AdvancedSettingsHandleKtDpi";
        private const string UPGRADE_DELETE_OBSOLETE_REGISTRY_FOLDER = "7.15.4474.0";
        private const string UPGRADE_DELETE_OBSOLETE_REGISTRY_RUN_FOLDER = "7.16.4501.0";
        private const string UPGRADE_DELETE_OBSOLETE_INSTALL_FOLDER = "7.17.4583.0";
        private const string UPGRADE_REMOVE_OLD_START_MENU_FOLDER = "7.16.0.0";
        private const string UPGRADE_REMOVE_HANDLE_KT_DPI_SETTING = "7.17.4661.0";
        private const string ADVANCED_SETTINGS_BLOCK_WFP_TEREDO = "AdvancedSettingsBlockWfpTeredo";
        private const string UPGRADE_REMOVE_WFP_TEREDO_BLOCK_SETTINGS = "7.18.4779.0";
        private const string ADVANCED_SETTINGS_USE_LOCAL_HOST_FOR_INJECTIONS = "AdvancedSettingsUseLocalhostForInjections";
        private const string ADVANCED_SETTINGS_USE_TLS13 = "AdvancedSettingsUseTls13";
        private const string UPGRADE_REMOVE_OBSOLETE_ADVANCED_SETTINGS = "7.21.4950.0";
        private const string UPGRADE_MOVE_FLAG_FILES_TO_DIRECTORY = "7.21.5023.0";
        private const string UPGRADE_MOVE_BACKUPS_TO_SUBDIRECTORIES = "8.1.5679.0";

        // Names these steps read that the first commit does not define: the update-check registry values are
        // Commons' AllowCheckUpdates/ForbidCheckUpdates (the same AG-28200 change); the product folder, registry
        // key and startup value are "Sollenix" (the step's own text, RegistryConstants.SOLLENIX_REG_KEY,
        // Global.Constants.STARTUP_KEY); the two update-check values and the new KT DPI key are written from
        // their names, the key in the form of the keys above.
        private const string ELEVATION_COMMAND = Sollenix.Commons.Constants.ALLOW_CHECK_UPDATES;
        private const string NEW_UPDATE_FORBIDDEN = Sollenix.Commons.Constants.FORBID_CHECK_UPDATES;
        /// <summary>
        /// Both update-check registry values hold one of these two strings rather than a boolean.
        /// </summary>
        private const string AG_CHECK_UPDATE_COMMAND = "AG_CHECK_UPDATE_COMMAND";
        private const string NO_CHECK_UPDATE_COMMAND = "NO_CHECK_UPDATE_COMMAND";
        private const string UPGRADE_PRODUCT_INSTALL_COMMON_DIR = "Sollenix";
        private const string UPGRADE_REGISTRY_PRODUCT_NAME = "Sollenix";
        private const string UPGRADE_STARTUP_KEY_NAME = Global.Constants.STARTUP_KEY;
        private const string ADVANCED_SETTINGS_HANDLE_KT_DPI_FORCE = "AdvancedSettingsHandleKtDpiForce";

        #endregion

        #region Private members

        /// <summary>
        /// Advanced settings service
        /// </summary>
        private readonly IAdvancedSettingsService _advancedSettingsService;

        /// <summary>
        /// IPC communications service
        /// </summary>
        private readonly ICommunicationService _communicationService;
        
        /// <summary>
        /// License service
        /// </summary>
        private readonly ILicenseService _licenseService;

        /// <summary>
        /// Preferences service
        /// </summary>
        private readonly IPreferencesService _preferencesService;

        #endregion

        #region Constructor

        /// <summary>
        /// Stores the services; only UpgradeNewExpiredLicenseScreen checks its service for null.
        /// </summary>
        public UpgradeActions(
            IAdvancedSettingsService advancedSettingsService,
            ILicenseService licenseService,
            ICommunicationService communicationService,
            IPreferencesService preferencesService)
        {
            _advancedSettingsService = advancedSettingsService;
            _licenseService = licenseService;
            _communicationService = communicationService;
            _preferencesService = preferencesService;
        }

        #endregion

        /// <summary>
        /// Converts the update-check registry value read under ELEVATION_COMMAND into the inverted
        /// value stored under NEW_UPDATE_FORBIDDEN, then deletes the old value in every case.
        /// </summary>
        [TempWorkaround("Invert logic for \"allow updates\" (AG-28200)")]
        [UpgradeConfig(22, nameof(UpgradeCheckForbidCheckUpdate), UPGRADE_CHECK_FORBID_CHECK_UPDATE)]
        public void UpgradeCheckForbidCheckUpdate()
        {
            var registryKey = Sollenix.Commons.Constants.SOLLENIX_REGISTRY_KEY;

            var oldCheckUpdateCommand = RegistryUtils.GetValue<string>(registryKey, ELEVATION_COMMAND);
            Logger.Info($"[{nameof(UpgradeCheckForbidCheckUpdate)}] Old check update command: {oldCheckUpdateCommand}");

            var newCheckUpdateForbidden = RegistryUtils.GetValue<string>(registryKey, NEW_UPDATE_FORBIDDEN);
            // The comparison ignores case, so any casing of AG_CHECK_UPDATE_COMMAND counts as
            // already converted and is left untouched.
            var isNewCheckUpdateForbiddenSet = newCheckUpdateForbidden.EqualsIgnoreCase(AG_CHECK_UPDATE_COMMAND);
            Logger.Info($"[{nameof(UpgradeCheckForbidCheckUpdate)}] Check the new update forbidden command (should be \"{AG_CHECK_UPDATE_COMMAND}\"): {isNewCheckUpdateForbiddenSet}");

            if (isNewCheckUpdateForbiddenSet)
            {
                Logger.Info($"[{nameof(UpgradeCheckForbidCheckUpdate)}] New check update command has the correct value, no need to reset");
            }
            else
            {
                // The mapping is inverted: an old NO_CHECK_UPDATE_COMMAND becomes
                // AG_CHECK_UPDATE_COMMAND, and any other old value becomes
                // NO_CHECK_UPDATE_COMMAND, so a missing old value ends up as
                // NO_CHECK_UPDATE_COMMAND.
                Logger.Info($"[{nameof(UpgradeCheckForbidCheckUpdate)}] Converting old update forbidden value into a new one");

                // Save it as a new check forbid value
                var updateForbidden = oldCheckUpdateCommand.EqualsIgnoreCase(NO_CHECK_UPDATE_COMMAND) ?
                    AG_CHECK_UPDATE_COMMAND : 
                    NO_CHECK_UPDATE_COMMAND;

                // Any existing new value is cleared first, then the converted string is written.
                RegistryUtils.DeleteValueIfNeeded(registryKey, NEW_UPDATE_FORBIDDEN);
                RegistryUtils.SetValue(registryKey, NEW_UPDATE_FORBIDDEN, updateForbidden);
            }

            // Runs on both branches, so the old value is gone whether or not a conversion
            // happened.
            RegistryUtils.DeleteValueIfNeeded(registryKey, ELEVATION_COMMAND);

            var newValue = RegistryUtils.GetValue<string>(registryKey, NEW_UPDATE_FORBIDDEN);
            Logger.Info($"[{nameof(UpgradeCheckForbidCheckUpdate)}] New check update command is now: {newValue}");
        }

        [UpgradeConfig(13, nameof(UpgradeDeleteObsoleteInstallFolder), UPGRADE_DELETE_OBSOLETE_INSTALL_FOLDER)]
        [TempWorkaround("After adding support for the 64-bit version, some users still have a Sollenix folder in Program Files (x86)")]
        public void UpgradeDeleteObsoleteInstallFolder()
        {
            // An x86 system has no separate Program Files (x86) folder, so the step does nothing
            // there.
            if (WindowsTools.IsX86System)
            {
                Logger.Verbose("Nothing to delete on x86 systems");
                return;
            }

            // Built from the ProgramFiles(x86) environment variable plus the product folder name.
            var oldInstallationPath = $@"{Environment.GetEnvironmentVariable("ProgramFiles(x86)")}\{UPGRADE_PRODUCT_INSTALL_COMMON_DIR}";

            // Skipped when the folder is absent, or when it is the folder the service is running
            // from (compared case-insensitively), so the running install is never deleted.
            if (!Directory.Exists(oldInstallationPath) ||
                string.Equals(oldInstallationPath, Locations.CurrentDomainDirectory, StringComparison.OrdinalIgnoreCase))
            {
                Logger.Verbose($"[{nameof(UpgradeDeleteObsoleteInstallFolder)}] Obsolete folder does not exist");
                return;
            }

            FileUtils.DeleteQuietly(oldInstallationPath);
        }

        [UpgradeConfig(11, nameof(UpgradeDeleteObsoleteRegistryFolder), UPGRADE_DELETE_OBSOLETE_REGISTRY_FOLDER)]
        [TempWorkaround("After adding support for the 64-bit version, some users still have a folder in WOW64")]
        public void UpgradeDeleteObsoleteRegistryFolder()
        {
            // On x86 there is no separate 32-bit registry view to clean.
            if (WindowsTools.IsX86System)
            {
                Logger.Verbose("Nothing to delete on x86 systems");
                return;
            }

            var keyPath = $@"{RegistryConstants.SOFTWARE_64_KEY}{UPGRADE_REGISTRY_PRODUCT_NAME}";

            try
            {
                // DeleteSubKeyTree throws when the key does not exist, so a missing key ends up in
                // the catch below as a warning rather than failing the upgrade.
                Registry.LocalMachine.DeleteSubKeyTree(keyPath);                
            }
            catch (Exception ex)
            {
                Logger.Warn($"[InstallationHelper.UpgradeDeleteObsoleteRegistryFolder] Error {ex.Message} on obsolete 64-bit folder delete");
            }
        }

        [UpgradeConfig(12, nameof(UpgradeDeleteObsoleteRegistryRunFolder), UPGRADE_DELETE_OBSOLETE_REGISTRY_RUN_FOLDER)]
        [TempWorkaround("After adding support for the 64-bit version, some users still have a folder in WOW64/CurrentVersion/Run")]
        public void UpgradeDeleteObsoleteRegistryRunFolder()
        {
            if (WindowsTools.IsX86System)
            {
                Logger.Verbose("Nothing to delete on x86 systems");
                return;
            }

            // The same key path as UpgradeDeleteObsoleteRegistryFolder; here only the
            // startup-named value is removed from it.
            var hivePath = $"{RegistryConstants.SOFTWARE_64_KEY}{UPGRADE_REGISTRY_PRODUCT_NAME}";

            try
            {
                // Delete Win32 RUN from autostart
                RegistryUtils.DeleteValueIfNeeded(hivePath, UPGRADE_STARTUP_KEY_NAME);
            }
            catch (Exception ex)
            {
                Logger.Warn($"[InstallationHelper.UpgradeDeleteObsoleteRegistryFolder] Error {ex.Message} on obsolete 64-bit folder delete");
            }
        }

        /// <summary>
        /// Moves every *.flag file found directly in ProgramData (not in subfolders) into the flags
        /// directory.
        /// </summary>
        [UpgradeConfig(14, nameof(UpgradeMoveFlagsToNewDirectory), UPGRADE_MOVE_FLAGS_TO_NEW_DIRECTORY)]
        [TempWorkaround("Move flags to new directory if needed")]
        public void UpgradeMoveFlagsToNewDirectory()
        {
            var files = Directory.GetFiles(Locations.ProgramDataDirectory, "*.flag");

            foreach (var filePath in files)
            {
                var fileName = Path.GetFileName(filePath);
                var newFile = Path.Combine(Locations.FlagsDirectory, fileName);
                // File.Move throws when the destination exists, so an older copy in the flags
                // directory is deleted first and the ProgramData version wins.
                if (File.Exists(newFile))
                {
                    File.Delete(newFile);
                }

                // Not wrapped in a try block, so an IO failure here leaves the exception to the
                // caller.
                File.Move(filePath, newFile);
            }
        }

        /// <summary>
        /// Moves the startup value out of the Run key under SOFTWARE_64_KEY and re-creates it
        /// through UpgradeHelper.AddToStartup.
        /// </summary>
        [UpgradeConfig(10, nameof(UpgradeMoveStartupKeyToCorrectHive), UPGRADE_MOVE_STARTUP_KEY_TO_CORRECT_HIVE)]
        [TempWorkaround("In case of x64 system move startup flag to WOW6432Node hive. Task: https://tracker.example/browse/AG-15916")]
        public void UpgradeMoveStartupKeyToCorrectHive()
        {
            if (WindowsTools.IsX86System)
            {
                Logger.Info($"[UpgradeMoveStartupKeyToCorrectHive] System is not x64, nothing to do");
                return;
            }

            // Opened writable because the value is deleted from it below.
            var startupRegistryKey = RegistryUtils.GetRegistryKey(RegistryConstants.SOFTWARE_64_KEY + RegistryConstants.CURRENT_VERSION_RUN_KEY, true);
            if (startupRegistryKey == null)
            {
                Logger.Info($"[UpgradeMoveStartupKeyToCorrectHive] Cannot open startup registry key, error occured");
                return;
            }

            // A missing value means nothing to move, so AddToStartup is not called and startup is
            // not enabled by this step.
            var startupValue = startupRegistryKey.GetValue(UPGRADE_STARTUP_KEY_NAME);
            if (startupValue == null)
            {
                Logger.Info($"[UpgradeMoveStartupKeyToCorrectHive] Startup key not exists, nothing to do");
                return;
            }
            else
            {
                // Removes the startup value from this hive
                startupRegistryKey.DeleteValue(UPGRADE_STARTUP_KEY_NAME);
            }

            // Creates the startup value according to the advanced settings
            UpgradeHelper.AddToStartup(_advancedSettingsService);
        }

        /// <summary>
        /// Makes a still-valid license look expired and broadcasts it, so listeners react as they
        /// would to an expiry.
        /// </summary>
        [UpgradeConfig(20, nameof(UpgradeNewExpiredLicenseScreen), UPGRADE_NEW_EXPIRED_LICENSE_SCREEN)]
        [TempWorkaround("New expired license screen Upgrade")]
        public void UpgradeNewExpiredLicenseScreen()
        {
            var now = DateTimeUtils.Now;

            // The check covers a missing service, missing info and no expiration date. An already
            // expired license returns early. A date exactly equal to now is not earlier than now,
            // so it goes on.
            if (_licenseService == null ||
                _licenseService.LicenseInfo == null ||
                _licenseService.LicenseInfo.ExpirationDate == null ||
                _licenseService.LicenseInfo.ExpirationDate < now)
            {
                Logger.Verbose($"[Upgrade] License is currently expired. Will not send an event");
                return;
            }

            // Cheat expiration date to trigger an event
            var licenseInfo = _licenseService.LicenseInfo;
            // One minute in the past, so it is already expired: with now at 12:00 both dates
            // become 11:59.
            var newExpirationDate = now.AddMinutes(-1);
            licenseInfo.ExpirationDate = newExpirationDate;
            licenseInfo.OverridenExpirationDate = newExpirationDate;

            // Assigned back so the service holds the changed info before the message is published
            // with the same object.
            _licenseService.LicenseInfo = licenseInfo;
            _communicationService.Publish(new ServiceLicenseInfoChangedMessage(licenseInfo));
        }

        [TempWorkaround("Remove DNS_BLOCKING_MODE settings value")]
        [UpgradeConfig(19, nameof(UpgradeRemoveDnsBlockingModeSetting), UPGRADE_REMOVE_DNS_BLOCKING_MODE_SETTING)]
        public void UpgradeRemoveDnsBlockingModeSetting()
        {
            RemoveSettingByKey(ADVANCED_SETTINGS_DNS_BLOCKING_MODE);
        }

        [TempWorkaround("Remove Sollenix folder from start menu (AG-25728)")]
        [UpgradeConfig(21, nameof(UpgradeRemoveOldStartMenuFolder), UPGRADE_REMOVE_OLD_START_MENU_FOLDER)]
        public void UpgradeRemoveOldStartMenuFolder()
        {
            // Deletes CommonStartMenu\Sollenix\<startup key name>; DeleteQuietly is used so an
            // absent path does not stop the upgrade.
            FileUtils.DeleteQuietly(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonStartMenu), UPGRADE_PRODUCT_INSTALL_COMMON_DIR, UPGRADE_STARTUP_KEY_NAME));
        }
        
        /// <summary>
        /// Carries the old HandleKtDpi value over to the AdvancedSettingsHandleKtDpiForce entry,
        /// then drops the old entry.
        /// </summary>
        [TempWorkaround("Save HANDLE_KT_DPI setting value in new advanced setting then remove from db")]
        [UpgradeConfig(22, nameof(UpgradeRemoveHandleKtDpiSetting), UPGRADE_REMOVE_HANDLE_KT_DPI_SETTING)]
        public void UpgradeRemoveHandleKtDpiSetting()
        {
            // Fetched before RemoveSettingByKey fetches and saves its own copy; the Force entry is
            // looked up in this earlier object.
            var advancedSettings = _preferencesService.GetAdvancedSettings();
            var v = RemoveSettingByKey(ADVANCED_SETTINGS_HANDLE_KT_DPI);
            var setting = advancedSettings?.AdvancedSettingsEntries?.FirstOrDefault(s => s.Key == ADVANCED_SETTINGS_HANDLE_KT_DPI_FORCE);

            // Nothing is copied when the Force entry is absent or the old entry was not found (or
            // held null).
            if (setting == null || v == null)
            {
                return;
            }

            // Only the entry object is changed here; this method does not call
            // SaveAdvancedSettings.
            setting.Value = v;
        }

        [TempWorkaround("Remove WfpTeredoBlock settings value")]
        [UpgradeConfig(23, nameof(UpgradeRemoveWfpTeredoBlockSettings), UPGRADE_REMOVE_WFP_TEREDO_BLOCK_SETTINGS)]
        public void UpgradeRemoveWfpTeredoBlockSettings()
        {
            RemoveSettingByKey(ADVANCED_SETTINGS_BLOCK_WFP_TEREDO);
        }

        [TempWorkaround("Remove obsolete advanced settings value")]
        [UpgradeConfig(24, nameof(UpgradeRemoveObsoleteAdvancedSettings), UPGRADE_REMOVE_OBSOLETE_ADVANCED_SETTINGS)]
        public void UpgradeRemoveObsoleteAdvancedSettings()
        {
            // Each key is removed, saved and synced independently; a missing one is only logged.
            RemoveSettingByKey(ADVANCED_SETTINGS_USE_LOCAL_HOST_FOR_INJECTIONS);
            RemoveSettingByKey(ADVANCED_SETTINGS_USE_TLS13);
        }

        [TempWorkaround("Migrate flag files to FlagsDirectory")]
        [UpgradeConfig(25, nameof(UpgrateMigrateFlagFiles), UPGRADE_MOVE_FLAG_FILES_TO_DIRECTORY)]
        public void UpgrateMigrateFlagFiles()
        {
            // Each move is independent: the helper catches its own errors, so a failure on
            // pending.flag does not stop update.flag.
            MoveFileIfExistsAndTargetNotExists(
                Path.Combine(Locations.ProgramDataDirectory, "pending.flag"),
                Locations.PendingFlagFile);
            MoveFileIfExistsAndTargetNotExists(
                Path.Combine(Locations.ProgramDataDirectory, "update.flag"),
                Locations.UpdateFlagFile);
        }
        
        /// <summary>
        /// Moves the specified source file to the target path.
        /// (copies it if the file does not exist at the target path, then deletes the source file)
        /// </summary>
        /// <param name="source">Source file name</param>
        /// <param name="target">Target file path</param>
        private void MoveFileIfExistsAndTargetNotExists(string source, string target)
        {
            try
            {
                // A missing source is the normal case once the step has run; it is logged and
                // nothing else happens.
                if (!File.Exists(source))
                {
                    Logger.Warn($"[Upgrade.MoveFileIfExistsAndTargetNotExists] {source} file does not exist");
                    return;
                }

                // The copy happens only when the target is absent; an existing target is kept as
                // it is.
                if (!File.Exists(target))
                {
                    Logger.Info($"[Upgrade.MoveFileIfExistsAndTargetNotExists] {target} file already exists, copy and delete original");
                    // CreateDirectory does nothing when the folder already exists, so the copy has
                    // somewhere to land.
                    Directory.CreateDirectory(Path.GetDirectoryName(target)); // Just in case...
                    File.Copy(source, target);
                }

                Logger.Verbose($"[Upgrade.MoveFileIfExistsAndTargetNotExists] Deleting original {source} file");
                // The source is deleted whether it was copied or the target already existed.
                // Because the copy comes first, a failed copy throws before this line and the
                // source remains.
                File.Delete(source);

                Logger.Info($"[Upgrade.MoveFileIfExistsAndTargetNotExists] {source} file moved to {target}");
            }
            catch (Exception ex)
            {
                // Any IO or access error is logged and swallowed so the upgrade goes on.
                Logger.Error($"[Upgrade.MoveFileIfExistsAndTargetNotExists] Cannot delete {source} file or move it to {target}", ex);
            }
        }
        
        [TempWorkaround("Move backups into the Service and UI subdirectories")]
        [UpgradeConfig(26, nameof(UpgradeMoveBackupsToSubdirectories), UPGRADE_MOVE_BACKUPS_TO_SUBDIRECTORIES)]
        public void UpgradeMoveBackupsToSubdirectories()
        {
            // The common backup directory's files are split between the service and UI backup
            // subdirectories by FilesMoverUtils.
            FilesMoverUtils.MoveFilesToSubdirectories(Locations.BackupDirectory, Locations.ServiceBackupDirectory, Locations.UiBackupDirectory);
        }
        
        /// <summary>
        /// Removes setting from the AdvancedSettings.AdvancedSettingsEntries list by its key
        /// </summary>
        /// <param name="key">Key name</param>
        /// <returns>Setting value</returns>
        private object RemoveSettingByKey(string key)
        {
            var advancedSettings = _preferencesService.GetAdvancedSettings();
            // List.Find returns the first entry with the key, so when the key is duplicated only
            // one entry is removed per call. A null settings object or entry list yields null just
            // like a missing key.
            var setting = advancedSettings?.AdvancedSettingsEntries?.Find(s => s.Key == key);
            if (setting == null)
            {
                Logger.Verbose("UpgradeActions/ RemoveSettingByKey with " + key + " key is not found");
                return null;
            }

            // The same entry object is removed, so its Value stays readable for the return below.
            advancedSettings.AdvancedSettingsEntries.Remove(setting);

            // The list change is persisted through the preferences service before the advanced
            // settings service is updated.
            _preferencesService.SaveAdvancedSettings(advancedSettings);
            // Writes the saved object into the private _advancedSettings field by reflection, so
            // later reads through the service see the removal. If the service's concrete type has
            // no such field, GetField returns null and this is skipped.
            _advancedSettingsService.GetType().GetField("_advancedSettings", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.SetValue(_advancedSettingsService, advancedSettings);

            // Returns the removed value (which may itself be null), letting
            // UpgradeRemoveHandleKtDpiSetting carry it over to another key.
            return setting.Value;
        }
    }
}
