/*
 * Imports settings archives and URLs into the running application's settings. The main path is
 * Import(importPath, ...), which may pause the adblocking, annoyances and tracking-protection sync
 * services and always resumes them in a finally block. It reads the current settings through the
 * create helper and passes them to ImportAndApply. That method unzips the archive into a temporary
 * directory, upgrades the raw JSON against the current settings, deserializes it, and applies
 * filter files, protocol migrations and userscript handling. SaveSettings then runs the migration
 * manager and persists the result. Other public members read the default archive to rebuild or
 * compare userscripts, or fetch a whole configuration from a URL.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Sollenix.Commons;
using Sollenix.Commons.Application;
using Sollenix.Commons.Localization;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Commons.Model.Enums;
using Sollenix.Commons.Model.Settings;
using Sollenix.Commons.Settings;
using Sollenix.Core;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Model.Userscripts;
using Sollenix.Global.Settings;
using Sollenix.Network.Core;
using Sollenix.Service.Configuration;
using Sollenix.Service.Configuration.Strategies;
using Sollenix.Service.FilterListManager;
using Sollenix.Service.FilterListManager.Migrated;
using Sollenix.Service.Helper;
using Sollenix.Service.Models.Models.Obsolete.Settings;
using Sollenix.Service.Settings.FilterSettingsSync;
using Sollenix.Service.Settings.SettingConfigurationHelpers;
using Sollenix.Service.Userscripts;
using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Collections;
using SolleNix.Utils.Common;
using SolleNix.Utils.Files;
using SolleNix.Utils.IO.ZLib;
using SolleNix.Utils.Json;
using SolleNix.Utils.Lang;
using SolleNix.Utils.Orm;
using SolleNix.Utils.SettingsUpgrade;
using SolleNix.Utils.SettingsUpgrade.Migration;
using SolleNix.Utils.Workaround;
using FilterListManager;
using Locations = Sollenix.Commons.Settings.Locations;
using ZipUtils = SolleNix.Utils.Common.ZipUtils;
using StringUtils = SolleNix.Utils.Common.StringUtils;
using FileUtils = SolleNix.Utils.Base.Files.FileUtils;
using NumberUtils = Sollenix.Commons.Utils.NumberUtils;

namespace Sollenix.Service.Settings.SettingsTransfer.Impl
{
    /// <summary>
    /// Owns no mutable state of its own beyond the injected services and two static lists. Every
    /// import unzips into its own TempDirectory, which is disposed when the using block that
    /// created it ends, including on an early return or an exception.
    /// </summary>
    public class SettingsImportService : ISettingsImportService
    {
        #region Fields

        /// <summary>
        /// Written into NetworkSettings.SollenixProxyPort by DisableNotDefaultUserscripts when the
        /// imported port is 0 or is listed in _reservedProxyPorts.
        /// </summary>
        private const int TEMP_DEFAULT_PROXY_PORT = 49037;

        /// <summary>
        /// Handed as the last argument to RawSettingsUpdateHelper.UpdateSettings in ImportAndApply.
        /// It is internal, so other code in the same assembly can read it. One entry is
        /// Constants.USERSCRIPTS_DIR.
        /// </summary>
        internal static readonly List<string> _conflictingSettingsList = new List<string>
        {
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            Constants.USERSCRIPTS_DIR,
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            ""
        };

        /// <summary>
        /// Ports an imported configuration may not keep. For example, an imported SollenixProxyPort
        /// of 18090 is replaced by TEMP_DEFAULT_PROXY_PORT before migrations run.
        /// </summary>
        private static readonly List<int> _reservedProxyPorts = new List<int>
        {
            8090,
            18090
        };

        /// <summary>
        /// Used to uninstall userscripts by name in ResetUserscript and FillDefaultUserscripts.
        /// </summary>
        private readonly IUserscriptService _userscriptService;

        /// <summary>
        /// Only used for Vacuum after settings are saved.
        /// </summary>
        private readonly IDataMapper _dataMapper;

        /// <summary>
        /// Passed to SettingConfigurationParseHelper.ParseUserscripts whenever userscripts are read
        /// from an unzipped archive.
        /// </summary>
        private readonly IUserScriptStateService _userscriptStateService;

        /// <summary>
        /// Runs the object-level migrations in SaveSettings, after the raw JSON upgrade and the
        /// protocol migration have already happened in ImportAndApply.
        /// </summary>
        private readonly IMigrationManager<SettingsConfiguration> _migrationManager;

        private readonly ISettingsConfigurationSaveHelper _settingsConfigurationSaveHelper;

        /// <summary>
        /// Pulls values from the old settings into the new ones: in ImportAndApply on upgrade, and
        /// for advanced settings in SaveSettings.
        /// </summary>
        private readonly ISettingsConfigurationPullHelper _settingsConfigurationPullHelper;

        /// <summary>
        /// Builds the current settings snapshot that an import compares against and merges with.
        /// </summary>
        private readonly ISettingsConfigurationCreateHelper _settingsConfigurationCreateHelper;

        private readonly ISettingsUrlFactory _settingsUrlFactory;

        private readonly IEntireConfigurationService _entireConfigurationService;

        /// <summary>
        /// Only used to switch the filter manager locale in UpdateSettingConfigurationIfNeeded.
        /// </summary>
        private readonly IFilterManagerService _filterManagerService;

        /// <summary>
        /// Reloads filter managers after filter files are copied, and reads or creates user filter
        /// rules.
        /// </summary>
        private readonly IFilterManagerStateService _filterManagerStateService;

        private readonly IProtocolMigrationManagerService _protocolMigrationManagerService;

        /// <summary>
        /// This service and the next two are paused and resumed as a group around
        /// Import(importPath, ...) when ShouldPauseSync returns true.
        /// </summary>
        private readonly IAdblockingSyncService _adblockingSyncService;

        private readonly IAnnoyancesSyncService _annoyancesSyncService;

        private readonly ITrackingProtectionSyncService _trackingProtectionSyncService;

        #endregion

        #region Constructor

        /// <summary>
        /// Stores the fifteen injected services between the two creation log calls and does no
        /// other work.
        /// </summary>
        public SettingsImportService(ISettingsConfigurationSaveHelper settingsConfigurationSaveHelper, ISettingsConfigurationPullHelper settingsConfigurationPullHelper, ISettingsConfigurationCreateHelper settingsConfigurationCreateHelper,
            IUserscriptService userscriptService, IDataMapper dataMapper, IUserScriptStateService userScriptStateService, IMigrationManager<SettingsConfiguration> migrationManager, ISettingsUrlFactory settingsUrlFactory, IEntireConfigurationService entireConfigurationService, IFilterManagerService filterManagerService, IFilterManagerStateService filterManagerStateService, IProtocolMigrationManagerService protocolMigrationManagerService, IAdblockingSyncService adblockingSyncService, IAnnoyancesSyncService annoyancesSyncService, ITrackingProtectionSyncService trackingProtectionSyncService)
        {
            Logger.InfoStartCreating(this);
            this._userscriptService = userscriptService;
            this._dataMapper = dataMapper;
            this._userscriptStateService = userScriptStateService;
            this._migrationManager = migrationManager;
            this._settingsConfigurationSaveHelper = settingsConfigurationSaveHelper;
            this._settingsConfigurationPullHelper = settingsConfigurationPullHelper;
            this._settingsConfigurationCreateHelper = settingsConfigurationCreateHelper;
            this._settingsUrlFactory = settingsUrlFactory;
            this._entireConfigurationService = entireConfigurationService;
            this._filterManagerService = filterManagerService;
            this._filterManagerStateService = filterManagerStateService;
            this._protocolMigrationManagerService = protocolMigrationManagerService;
            this._adblockingSyncService = adblockingSyncService;
            this._annoyancesSyncService = annoyancesSyncService;
            this._trackingProtectionSyncService = trackingProtectionSyncService;

            Logger.InfoCompleteCreating(this);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Imports settings from URL
        /// </summary>
        /// <param name="settingsUrl">Url from which settings should bee imported</param>
        public void Import(string settingsUrl)
        {
            // URL overload. It skips the archive pipeline entirely: no temp directory, no
            // migrations and no sync pause happen here.
            Logger.InfoBeforeCall();

            // Reads the configuration from the URL through GetEntireConfiguration, then hands it
            // to the entire-configuration service, which applies it to the current settings.
            var settingsConfiguration = GetEntireConfiguration(settingsUrl);
            _entireConfigurationService.ToCurrentSettings(settingsConfiguration);

            Logger.Verbose("Settings have been imported successfully, settings url {0}", settingsUrl);

            Logger.InfoAfterCall();
        }

        /// <summary>
        /// Gets settings from the specified URL
        /// </summary>
        /// <param name="settingsUrl">Url of settings</param>
        /// <returns>Entire configuration</returns>
        public EntireConfiguration GetEntireConfiguration(string settingsUrl)
        {
            // Delegates fully to the URL factory, so any failure to fetch or parse the URL
            // surfaces from FromUrl.
            return _settingsUrlFactory.FromUrl(settingsUrl);
        }

        /// <returns>Default settings</returns>
        public static SettingsConfiguration GetDefaultSettingsConfiguration()
        {
            // Reads the bundled default archive without touching current settings. Nothing is
            // applied or saved here.
            var defaultSettingsPath = Locations.DefaultSettingsPath;
            // The using block disposes the temp directory after the deserialized object has been
            // built, so the returned value does not depend on the extracted files.
            using (var temp = TempDirectory.Create())
            {
                if (!ZipUtils.UnZip(defaultSettingsPath, temp.Path))
                {
                    // A failed unzip is reported as ZlibException. A missing or empty settings
                    // JSON throws IOException from ReadFromSettings, and a newer protocol version
                    // throws ProtocolException from Deserialize.
                    throw new ZlibException("Can't unzip default file " + defaultSettingsPath);
                }

                var json = ReadFromSettings(temp);
                var settingsConfiguration = Deserialize(json);

                return settingsConfiguration;
            }
        }

        /// <summary>
        /// Import and apply the specified settings archive
        /// </summary>
        /// <param name="importPath">Settings archive path</param>
        /// <param name="isUpgrade">Is it upgrade or not</param>
        /// <param name="onCreate">Function was called upon first creating</param>
        public string Import(string importPath, bool isUpgrade, bool onCreate = false)
        {
            // Decided before the try block, so the finally block resumes exactly the services that
            // were paused. For example, isUpgrade=true with onCreate=false pauses them.
            // isUpgrade=true with onCreate=true does not.
            var isPauseNeeded = ShouldPauseSync(importPath, isUpgrade, onCreate);
            try
            {
                if (isPauseNeeded)
                {
                    // The three services are paused here and resumed in the finally block in the
                    // same order.
                    _adblockingSyncService.PauseSettingsSyncToFilters();
                    _annoyancesSyncService.PauseBidirectionalSync();
                    _trackingProtectionSyncService.PauseBidirectionalSync();
                }

                // Get current settings, modify it through all the migrations and save to database
                var currentSettings = _settingsConfigurationCreateHelper.Create(Constants.SETTINGS_CONFIG_PROTOCOL_VERSION, false);
                // Returns null when an upgrade finds the archive obsolete. SaveSettings treats
                // that null as "import nothing".
                var newSettings = ImportAndApply(importPath, currentSettings, isUpgrade);
                
                // Receives the same currentSettings object that ImportAndApply may already have
                // changed, for example by uninstalling its userscripts or through the pull helper.
                SaveSettings(currentSettings, newSettings, isUpgrade, onCreate);

                Logger.Info("Import complete, import path is {0}", importPath);

                // Return actual version of settings
                var version = newSettings?.ApplicationVersion;
                // Returns null when the imported ApplicationVersion equals the running
                // ProductVersion. It also returns null when nothing was imported, because version
                // is then null and string.Equals(null, ProductVersion) is false, so the null
                // version itself is returned. Any other version string is returned to the caller.
                return string.Equals(version, ApplicationUtils.ProductVersion) ? null : version;
            }
            finally
            {
                if (isPauseNeeded)
                {
                    // Runs even if migration or saving throws, so the sync services are not left
                    // paused by a failed import.
                    _adblockingSyncService.ResumeSettingsSyncToFilters();
                    _annoyancesSyncService.ResumeBidirectionalSync();
                    _trackingProtectionSyncService.ResumeBidirectionalSync();
                }
            }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// True only for a plain import of the bundled default archive. Any upgrade or on-create
        /// call returns false, even with the default path.
        /// </summary>
        internal static bool IsDefaultImportPath(string importPath, bool isUpgrade, bool onCreate)
        {
            // Compares paths with ordinary string equality, so a differently written path to the
            // same file does not match.
            return importPath == Locations.DefaultSettingsPath
                    && !isUpgrade
                    && !onCreate;
        }

        /// <summary>
        /// Available for testing
        /// </summary>
        /// <returns>True if sync should be paused</returns>
        internal static bool ShouldPauseSync(string importPath, bool isUpgrade, bool onCreate)
        {
            // An upgrade that is not part of first creation needs the pause. Trace:
            // isUpgrade=true, onCreate=false gives true.
            var needToImportJson = isUpgrade && !onCreate;
            // A non-upgrade, non-create import of the default archive also needs the pause. Trace:
            // default path, false, false gives true. A user archive with false, false gives false
            // here and false overall.
            var needToFillIfAbsent = IsDefaultImportPath(importPath, isUpgrade, onCreate);

            return needToImportJson || needToFillIfAbsent;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Copies every top-level file from one subdirectory of the unzipped archive into
        /// Locations.FilterManagerDirectory. Existing files with the same name are replaced.
        /// Directory.GetFiles does not descend into nested folders.
        /// </summary>
        private void ReplaceFilterFiles(string tempPath)
        {
            Logger.InfoBeforeCall();
            // The subdirectory name is produced at run time by JsonUtilsExt.I from the byte array
            // and number given.
            var sourceDir = Path.Combine(tempPath, JsonUtilsExt.I(new byte[]
            {
                0x5E
            }, 9491));
            // A missing subdirectory is logged as an error and the method returns without copying
            // anything. The import itself continues.
            if (!Directory.Exists(sourceDir))
            {
                Logger.Error(JsonUtilsExt.R(new byte[]
                {
                    0x23, 0xe, 0x68
                }, 54757), sourceDir);
                return;
            }
            else
                Logger.Info(JsonUtilsExt.a(new byte[]
                {
                    0xf, 0x73, 0x74, 0x56, 0x6c, 0x7a, 0x7e, 0x33, 0xc4, 0xa1, 0x84, 0xc4, 0xb0, 0x88, 0xc5, 0x91,
                    0xc0, 0xad, 0xcb, 0x9b, 0xc6, 0x93, 0xc7, 0x9f, 0xc2, 0xaa, 0xcd, 0xb1, 0xca, 0xa0, 0xc5, 0xb8,
                    0xc6, 0xba, 0xc6, 0xb0, 0xcd, 0xb7, 0xc8, 0xba, 0xd0, 0xbf, 0xc6, 0xa9, 0xcf, 0xb8, 0xc5, 0x78,
                    0x6a, 0x64, 0x6a, 0x5f, 0x5c, 0x50
                }, 42610));
            foreach (var sourcePath in Directory.GetFiles(sourceDir))
            {
                var fileName = Path.GetFileName(sourcePath);
                var destinationPath = Path.Combine(Locations.FilterManagerDirectory, fileName);
                // An existing destination is deleted first so the copy does not collide with it.
                // Both the delete and the copy are the Quietly variants from FileUtils.
                if (File.Exists(destinationPath))
                {
                    FileUtils.DeleteQuietly(destinationPath);
                }
                FileUtils.CopyQuietly(sourcePath, destinationPath);
            }
            Logger.InfoAfterCall();
        }

        /// <summary>
        /// Returns the configuration to save, or null when an upgrade is rejected as obsolete.
        /// Order matters: raw JSON upgrade, filter files, manager reload, deserialize, obsolescence
        /// check, proxy port, protocol migration, userscripts, then the default, upgrade and
        /// non-upgrade branches.
        /// </summary>
        private SettingsConfiguration ImportAndApply(string path, SettingsConfiguration oldSettingsConfiguration, bool isUpgrade)
        {
            using (var temp = TempDirectory.Create())
            {
                Logger.Info("Import settings from {0}, isUpgrade: {1}", path, isUpgrade);

                // Unzip single settings file to temp directory
                if (!ZipUtils.UnZip(path, temp.Path))
                {
                    // The message includes the running ProductVersion alongside the archive path.
                    throw new ZlibException("Can't unzip settings file " + path + ", current version " + ApplicationUtils.ProductVersion);
                }

                // Read every JSON and apply deserialized values
                var tempJsonString = ReadFromSettings(temp);
                // The parsed archive JSON. Below, the current settings are turned into a
                // dictionary as well, through ToString, so both sides can be merged at the raw key
                // level before any model is built.
                var dictTempJsonString = (Dictionary<string, object>)JsonUtilsExt.ToDictionary(tempJsonString);

                // Upgrade new settings raw json presentation to support latest scheme, what will happen below
                // We want to maintain the following policy: first, upgrade the settings to support latest scheme, and only after that try to deserialize it
                // We need it, because even if a setting gets changed inside the scheme version, the deserializer can't parse it because it expects a model of the latest version,
                // in which the specified field is not present
                // We divide the settings upgrade process into two parts - with these routines and the actual migrations that works on deserialized settings objects
                // We do this in order to preserve user settings as much as possible, without loss
                var newSettingsJsonString =
                    RawSettingsUpdateHelper.UpdateSettings((Dictionary<string, object>)JsonUtilsExt.ToDictionary(oldSettingsConfiguration.ToString()),
                                                           dictTempJsonString,
                                                           isUpgrade,
                                                           _conflictingSettingsList); // Parameters to preserve on upgrade

                // An empty SchemeVersion in the current settings drives two steps below: filter
                // files are replaced and user filters are created if absent.
                var oldSchemeEmpty = string.IsNullOrEmpty(oldSettingsConfiguration.SchemeVersion);

                // Need to call SwitchFilters if it is upgrade or on adding json on settings that already exists in backup
                var needFilterUpdate = oldSchemeEmpty || !isUpgrade;

                // Import default settings - old filters need to be saved
                var isDefaultSettings = path == Locations.DefaultSettingsPath;

                // needFilterUpdate is true for every non-upgrade import, and also for an upgrade
                // whose current settings have no scheme. For example, an upgrade over scheme "12"
                // leaves filter files untouched.
                Logger.Verbose("OldSchemeEmpty: {0}, isDefaultSettings: {1}, isUpgrade: {2}", oldSchemeEmpty, isDefaultSettings, isUpgrade);
                if (needFilterUpdate)
                {
                    // Must run before ReloadManagers on the next line, so the reloaded managers
                    // see the copied files.
                    ReplaceFilterFiles(temp.Path);
                }
                // Copy filters before importing user rules to keep order on import
                _filterManagerStateService.ReloadManagers(true);

                // Deserialize updated string to SettingsConfiguration
                var newSettingsConfiguration = Deserialize(newSettingsJsonString);
                // Deserialize may throw here for a missing payload, unparsable data or a newer
                // protocol version, which aborts the whole import before any sync pause is lifted
                // in the caller's finally block.
                var serializationEqual = ShouldCompareMigrationsWith(newSettingsConfiguration, oldSettingsConfiguration);

                // On upgrade the imported settings are kept only if ShouldCompareMigrationsWith
                // approves them. Otherwise null is returned and SaveSettings does nothing.
                if (isUpgrade && !serializationEqual)
                {
                    // Fate of the imported settings is determining here, we need to check if it is newer than previous ones or not
                    Logger.Info("Ignore obsolete settings");
                    return null;
                }

                // Despite the name, the only effect is the proxy-port reset done in
                // DisableNotDefaultUserscripts. It runs before the protocol migration sees the new
                // configuration.
                UpdateValueOfServicesNotInCommon(newSettingsConfiguration);

                // Apply migrations to old settings and update values from new settings
                _protocolMigrationManagerService.ApplyMigration(oldSettingsConfiguration.ProtocolVersion, newSettingsConfiguration, temp);
                // Parse Userscript
                SettingConfigurationParseHelper.ParseUserscripts(newSettingsConfiguration, _userscriptStateService, Path.Combine(temp.Path, Constants.USERSCRIPTS_DIR), Constants.USERSCRIPT_CONFIG_PROTOCOL_VERSION);

                // Some settings don't need to be replaced on import (for example userscripts).
                if (!newSettingsConfiguration.Userscripts.Any())
                {
                    // When the archive carries no userscripts, the current userscripts, their
                    // settings and their GM properties are carried over as a unit.
                    newSettingsConfiguration.Userscripts = oldSettingsConfiguration.Userscripts;
                    newSettingsConfiguration.UserscriptSettings = oldSettingsConfiguration.UserscriptSettings;
                    newSettingsConfiguration.UserscriptGmProperties = oldSettingsConfiguration.UserscriptGmProperties;
                }

                // User filters are created if absent when the current settings had no scheme, or
                // when the default archive is imported.
                if (oldSchemeEmpty || isDefaultSettings)
                {
                    FillEntireExceptionsSettings();
                }


                if (isDefaultSettings)
                {
                    // Passes needFilterUpdate as fromDefault, so the stealth-mode defaults are
                    // only written when filter files were also replaced.
                    ApplyDefaultSettings(newSettingsConfiguration, needFilterUpdate);
                    // A default import is stamped with the running ProductVersion and the Release
                    // channel. Import then returns null for it, because the versions match.
                    newSettingsConfiguration.ApplicationVersion = ApplicationUtils.ProductVersion;
                    newSettingsConfiguration.GeneralSettings.UpdateChannel = UpdateChannel.Release;
                }

                if (isUpgrade)
                {
                    // Done for both DNS and standard subscriptions. Each call drops keys from the
                    // imported subscription settings that the current settings lack.
                    CopyUserFilterRuleOnUpgrade(newSettingsConfiguration,
                                                oldSettingsConfiguration,
                                                FilterSubscriptionType.Dns);
                    CopyUserFilterRuleOnUpgrade(newSettingsConfiguration,
                                                oldSettingsConfiguration,
                                                FilterSubscriptionType.Standard);
                }


                if (isUpgrade)
                {
                    // On upgrade, values are pulled from the current settings into the imported
                    // ones. The default userscripts are then rebuilt in upgrade mode, which copies
                    // enabled state and GM properties from installed counterparts.
                    _settingsConfigurationPullHelper.Pull(oldSettingsConfiguration, newSettingsConfiguration, isDefaultSettings, oldSchemeEmpty);
                    FillDefaultUserscripts(newSettingsConfiguration, oldSettingsConfiguration, true);
                }
                else
                {
                    // Outside an upgrade, the default userscripts are rebuilt first. Every
                    // userscript in the current settings is then uninstalled, and the user config
                    // file is restored from the archive.
                    FillDefaultUserscripts(newSettingsConfiguration, oldSettingsConfiguration, false);

                    ResetUserscript(oldSettingsConfiguration);

                    ApplyDefaultSettings(newSettingsConfiguration);

                    // The destination is the current settings' UserPreferencesPath. An empty path
                    // skips the copy.
                    CopyCriticalFiles(temp, oldSettingsConfiguration.GeneralSettings.UserPreferencesPath);
                }

                return newSettingsConfiguration;
            }
        }

        /// <summary>
        /// On import old settings
        /// </summary>
        private void SaveSettings(SettingsConfiguration oldSettingsConfiguration, SettingsConfiguration newSettingsConfiguration, bool isUpgrade, bool onCreate)
        {
            // A null configuration here comes from an obsolete upgrade in ImportAndApply. Nothing
            // is migrated, saved or vacuumed.
            if (newSettingsConfiguration == null)
            {
                Logger.Verbose("Don't import anything, finish import process");
                return;
            }

            // When true, the migration manager takes the current settings as its source instead of
            // the imported ones.
            var pullDefaults = isUpgrade && !onCreate;

            // Switches the application language and the filter manager locale before migrations
            // run.
            UpdateSettingConfigurationIfNeeded(newSettingsConfiguration);

            // At first, we need to pull advanced settings and user userscripts,
            // because advanced settings that relate to clients
            // can fail the main migration manager and will be excluded from migration
            _settingsConfigurationPullHelper.PullAdvancedSettings(newSettingsConfiguration, oldSettingsConfiguration, isUpgrade);
            // Runs after PullAdvancedSettings, which must come first according to the comment
            // above.
            _migrationManager.ApplyMigrations(pullDefaults ? oldSettingsConfiguration : newSettingsConfiguration, newSettingsConfiguration, isUpgrade);

            // Outside an upgrade, the imported settings take over the version fields of the
            // current settings, so the stored protocol, scheme, wizard and application versions
            // stay those of the running install.
            if (!isUpgrade)
                MergeWithOldSettings(newSettingsConfiguration, oldSettingsConfiguration);

            _settingsConfigurationSaveHelper.SaveSettingsConfiguration(newSettingsConfiguration, isUpgrade);
            // Called only after a successful save. It is not reached when the import was skipped.
            _dataMapper.Vacuum();
        }

        private void ResetUserscript(SettingsConfiguration configuration)
        {
            // Uninstalls every userscript in the given configuration by Meta.Name. An empty list
            // is passed through as is.
            var uninstall = configuration.Userscripts.Select(x => x.Meta.Name).ToList();
            _userscriptService.Uninstall(uninstall);
        }

        /// <summary>
        /// Imports default userscripts from the specified archive
        /// </summary>
        public void ImportDefaultUserscripts(string importPath)
        {
            // Reads the archive, rebuilds its default userscripts against the installed ones,
            // uninstalls every installed userscript, and saves only the userscripts.
            Logger.Info("Import default userscripts from path \"{0}\"", importPath);
            var settings = ReadUserscriptsWithSettings(importPath);
            var oldSettings = _settingsConfigurationCreateHelper.Create(Constants.SETTINGS_CONFIG_PROTOCOL_VERSION, true);

            // The archive settings go first and the installed settings second.
            // FillDefaultUserscripts rewrites the first argument's Userscripts and
            // UserscriptGmProperties.
            FillDefaultUserscripts(settings, oldSettings, false);

            ResetUserscript(oldSettings);

            _settingsConfigurationSaveHelper.SaveUserscripts(settings);
            Logger.Info("Importing completed");
        }

        /// <summary>
        /// Returns userscripts that are not among the default ones
        /// </summary>
        public List<UserscriptInfo> GetNonDefaultUserscripts()
        {
            // Compares installed userscripts with those in the bundled default archive, by
            // Meta.Name.
            var defaultSettingsPath = Locations.DefaultSettingsPath;
            var settings = ReadUserscriptsWithSettings(defaultSettingsPath); // default userscript-assets file 

            // Here some userscripts maybe already created
            var oldSettings = _settingsConfigurationCreateHelper.Create(Constants.SETTINGS_CONFIG_PROTOCOL_VERSION, true);

            // If either side has a null userscript list, an empty list is returned rather than
            // everything that is installed.
            if (settings.Userscripts == null || oldSettings.Userscripts == null)
            {
                return new List<UserscriptInfo>();
            }

            // Despite its name, this set holds the default archive's script names. For example,
            // defaults {A, B} and installed {A, C} return [C].
            var oldUserscripts = new HashSet<string>(settings.Userscripts.Select(x => x.Meta.Name));

            return oldSettings.Userscripts.Where(x => !oldUserscripts.Contains(x.Meta.Name)).ToList();
        }

        /// <summary>
        /// Read settings configuration with userscripts
        /// </summary>
        /// <param name="importPath">path or file</param>
        private SettingsConfiguration ReadUserscriptsWithSettings(string importPath)
        {
            // Unzips, reads and deserializes the archive, then parses its userscripts folder into
            // the same configuration before the temp directory is disposed.
            using (var temp = TempDirectory.Create())
            {
                // Unzip ZIP file to temp directory
                if (!ZipUtils.UnZip(importPath, temp.Path))
                {
                    throw new ZlibException("Can't unzip default userscript file " + importPath + ", current version " + ApplicationUtils.ProductVersion);
                }

                // Read settings json and deserialize it
                var tempJsonString = ReadFromSettings(temp);
                var settings = Deserialize(tempJsonString);
                SettingConfigurationParseHelper.ParseUserscripts(settings, _userscriptStateService, Path.Combine(temp.Path, Constants.USERSCRIPTS_DIR), Constants.USERSCRIPT_CONFIG_PROTOCOL_VERSION);

                return settings;
            }
        }

        /// <summary>
        /// Accepts any protocol version up to the built-in one. For example, a built-in "5" accepts
        /// "4" and "5" and rejects "6". int.Parse throws if either string is not an integer.
        /// </summary>
        private static bool IsProtocolVersionValid(string settingsProtocolVersionString)
        {
            var settingsProtocolVersion = int.Parse(settingsProtocolVersionString);
            var thisVersion = int.Parse(Constants.SETTINGS_CONFIG_PROTOCOL_VERSION);
            return thisVersion >= settingsProtocolVersion;
        }

        private static string ReadFromSettings(TempDirectory temp)
        {
            // Reads the settings JSON file from the root of the unzipped temp directory.
            var json = FileUtils.ReadQuietly(Path.Combine(temp.Path, Constants.SETTINGS_FILE_NAME));
            if (!string.IsNullOrEmpty(json))
            {
                return json;
            }

            // A null or empty read is treated as a missing or corrupted file, so callers never see
            // empty JSON.
            throw new IOException("Calling ReadFromSettings when the JSON file wasn't found or somehow was corrupted");
        }

        /// <summary>
        /// Copy important files from the temp directory to destination
        /// </summary>
        /// <param name="temp"> Backup file with data in temp folder</param>
        /// <param name="destination">Actual files location</param>
        private void CopyCriticalFiles(TempDirectory temp, string destination)
        {
            // A null or empty destination means there is no user preferences file to restore. The
            // method logs and returns.
            if (string.IsNullOrEmpty(destination))
            {
                Logger.Info("No backup file specified, moving to next one");
                return;
            }

            var from = Path.Combine(temp.Path, Constants.USER_CONFIG_FILE_NAME);

            try
            {
                // An archive without the user config file deletes the existing destination file,
                // so the result mirrors the archive. Otherwise the destination is overwritten.
                if (!File.Exists(from))
                {
                    File.Delete(destination);
                }
                else
                {
                    File.Copy(from, destination, true);
                }
            }
            catch (Exception ex)
            {
                // Any copy or delete failure is logged and swallowed, so the import carries on.
                Logger.Error("Error while copying critical files files when recover in active log: {0}", ex);
            }
        }

        /// <summary>
        /// Rejects a null or empty string, patches one known value, deserializes, and accepts the
        /// result only if its protocol version is not newer than the running one.
        /// </summary>
        private static SettingsConfiguration Deserialize(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                throw new ArgumentNullException(nameof(data));
            }

            data = Hack(data); // Version 1.5 hotfix

            // A null result is turned into a NullReferenceException rather than being returned.
            var newSettingsConfiguration = data.Deserialize<SettingsConfiguration>();
            if (newSettingsConfiguration == null)
            {
                throw new NullReferenceException("Got unexpected data while deserialization");
            }

            var protocolVersionString = newSettingsConfiguration.ProtocolVersion;
            Logger.Verbose("Settings protocol version: {0}", protocolVersionString);

            if (IsProtocolVersionValid(protocolVersionString))
            {
                return newSettingsConfiguration;
            }

            // Raised when the settings protocol is newer than
            // Constants.SETTINGS_CONFIG_PROTOCOL_VERSION.
            throw new ProtocolException("Importing settings path with bigger protocol version: " + protocolVersionString);
        }

        [TempWorkaround]
        private static string Hack(string data)
        {
            // Rewrites the exact text "WizardVersion":"36" to "WizardVersion":"3.6" before
            // deserializing. Any other spacing or value is left untouched.
            data = data.Replace(@"""WizardVersion"":""36""", @"""WizardVersion"":""3.6""");
            return data;
        }

        /// <summary>
        /// Decides whether an upgrade keeps the imported settings. It returns true when the
        /// imported scheme is higher, or when the current settings' channel is not Release. For
        /// example, imported scheme 12 against current 10 gives true. Equal schemes on the Release
        /// channel give false, and ImportAndApply then returns null.
        /// </summary>
        private bool ShouldCompareMigrationsWith(SettingsConfiguration current, SettingsConfiguration other)
        {
            var currentSchemeVersionInt = NumberUtils.ToInt(current.SchemeVersion);
            var otherSchemeVersionInt = NumberUtils.ToInt(other.SchemeVersion);

            // If user switches back to earlier version of Sollenix, we have to apply migrations to the `other = oldsettings`
            // even if they are of lower scheme version. Here we are checking if the current version of Sollenix is of
            // higher scheme version than older settings. In that case we can safely run migrations up the scheme version
            // that `other` settings have
            if (currentSchemeVersionInt > otherSchemeVersionInt)
            {
                return true;
            }

            // Another case of settings serialization equality is channel switching. If current settings are different of UpdateChannel.Release
            // (this means that user have switched on different channel), we should compare imported settings with
            // current settings
            if (other.GeneralSettings != null && other.GeneralSettings.UpdateChannel != UpdateChannel.Release)
            {
                // A null GeneralSettings in the current settings skips this check and falls
                // through to false.
                return true;
            }

            return false;
        }

        /// <summary>
        /// On import of default settings, set default cookie lifetimes and hidden ip for stealth mode
        /// </summary>
        private static void ApplyDefaultSettings(SettingsConfiguration configuration, bool fromDefault = false)
        {
            // The defaults are fetched before the fromDefault check. Only when fromDefault is true
            // are the three stealth values written.
            var defaultFilteringSettings = CoreUtils.GetDefaultFilteringSettings();
            var stealthMode = configuration.ProtectionSettings.StealthModeSettings;

            if (!fromDefault)
                return;

            // Stealth settings
            stealthMode.BlockThirdPartyCookiesPeriodMin = defaultFilteringSettings.DefaultThirdPartyCookiesTtlMin;
            stealthMode.BlockFirstPartyCookiesMin = defaultFilteringSettings.DefaultFirstPartyCookiesTtlMin;
            stealthMode.CustomIp = defaultFilteringSettings.DefaultHiddenIp;
        }

        // Copy some data from old settings
        private static void MergeWithOldSettings(SettingsConfiguration newSettings, SettingsConfiguration oldSettings)
        {
            // Copies the four version fields from the current settings over the imported ones.
            // Called only outside an upgrade, after migrations.
            newSettings.ApplicationVersion = oldSettings.ApplicationVersion;
            newSettings.ProtocolVersion = oldSettings.ProtocolVersion;
            newSettings.SchemeVersion = oldSettings.SchemeVersion;
            newSettings.WizardVersion = oldSettings.WizardVersion;
        }

        /// <summary>
        /// Replaces default userscripts with their counterparts from the current settings
        /// </summary>
        private void FillDefaultUserscripts(SettingsConfiguration oldSettings, SettingsConfiguration newSettings, bool isUpgrade)
        {
            // The first argument receives the result. Its Userscripts is rebuilt from its own
            // defaults found under DefaultUserscriptsStablePaths, matched by DownloadUrl prefix,
            // and its GM properties are replaced. The second argument supplies installed
            // counterparts, either the default itself or a substitute, whose names are then
            // uninstalled.
            try
            {
                Logger.Info("Set update channel to {0} and userscripts list", UpdateChannel.Release);

                var userscripts = new List<UserscriptInfo>();
                var gmValues = new Dictionary<string, Dictionary<string, string>>();
                var uninstall = new List<string>();
                var defaultUserscriptPaths = oldSettings.DefaultUserscriptsStablePaths;

                // With no stable paths, the first argument's userscripts are left exactly as they
                // were.
                if (defaultUserscriptPaths == null)
                {
                    Logger.Verbose("Userscripts is null, so we can't set default userscripts");
                    return;
                }
                
                // Only scripts collected in this loop survive in the first argument. Scripts
                // outside the stable paths are dropped from its list.
                foreach (var defaultUserscriptPath in defaultUserscriptPaths)
                {
                    // from settings 
                    var oldUserscript = oldSettings.Userscripts.FirstOrDefault(x => StringUtils.StartsWith(x.Meta.DownloadUrl, defaultUserscriptPath));

                    if (oldUserscript == null)
                    {
                        Logger.Warn("Userscript with downloadUrl starts with {0} was not found in old settings", defaultUserscriptPath);
                        continue;
                    }

                    // With no installed userscripts, the default is kept without looking up a
                    // counterpart, and nothing is uninstalled for it.
                    if (newSettings.Userscripts == null)
                    {
                        userscripts.Add(oldUserscript);
                        Logger.Verbose("There are no userscripts in current settings, keep userscript {0} with downloadUrl {1}", oldUserscript.Meta.Name, oldUserscript.Meta.DownloadUrl);
                        continue;
                    }

                    var defaultUserscript = newSettings.Userscripts.FirstOrDefault(x => StringUtils.StartsWith(x.Meta.DownloadUrl, defaultUserscriptPath));

                    string substitutePath;
                    // The substitute path is looked up for the same stable path in the first
                    // argument's substitutes map. It can stay null when there is no entry.
                    oldSettings.DefaultUserscriptsSubstitutes.TryGetValue(defaultUserscriptPath, out substitutePath);

                    if (string.IsNullOrEmpty(substitutePath))
                    {
                        Logger.Verbose("There is no substitute for userscript {0} with downloadUrl {1}", oldUserscript.Meta.Name, oldUserscript.Meta.DownloadUrl);
                    }

                    var currentSettingsUserscript = newSettings.Userscripts.FirstOrDefault(x => StringUtils.StartsWith(x.Meta.DownloadUrl, substitutePath));

                    // A counterpart installed under the stable path itself wins over one installed
                    // under the substitute path.
                    var useSubstituteOrDefaultOnImport = defaultUserscript ?? currentSettingsUserscript;
                    if (isUpgrade)
                    {
                        // On upgrade, a default with no installed counterpart is skipped and does
                        // not survive into the result.
                        if (useSubstituteOrDefaultOnImport == null)
                        {
                            continue;
                        }

                        // On upgrade, the archive script takes the installed counterpart's enabled
                        // state and GM properties. The properties are re-keyed under the archive
                        // script's name. dict is null when the counterpart had no entry.
                        oldUserscript.IsEnabled = useSubstituteOrDefaultOnImport.IsEnabled;

                        Dictionary<string, string> dict;
                        newSettings.UserscriptGmProperties.TryGetValue(useSubstituteOrDefaultOnImport.Meta.Name, out dict);
                        gmValues[oldUserscript.Meta.Name] = dict;
                    }
                    else if (useSubstituteOrDefaultOnImport == null)
                    {
                        // Outside an upgrade, a default without a counterpart is kept and nothing
                        // is uninstalled for it.
                        userscripts.Add(oldUserscript);
                        continue;
                    }

                    userscripts.Add(oldUserscript);
                    // The installed counterpart is uninstalled, because the default script
                    // replaces it.
                    uninstall.Add(useSubstituteOrDefaultOnImport.Meta.Name);
                }

                // Uninstalls run before the assignments below. If an exception occurs first, it is
                // logged and both assignments are skipped.
                _userscriptService.Uninstall(uninstall);

                oldSettings.Userscripts = userscripts;
                // Outside an upgrade gmValues stays empty, so the first argument's GM properties
                // are cleared.
                oldSettings.UserscriptGmProperties = gmValues;
            }
            catch (Exception ex)
            {
                Logger.Error("Error while setting default userscripts: {0}", ex);
            }
        }

        /// <summary>
        /// Resets the proxy port if it is not set or is reserved
        /// </summary>
        private void UpdateValueOfServicesNotInCommon(SettingsConfiguration newSettingsConfiguration)
        {
            DisableNotDefaultUserscripts(newSettingsConfiguration);
        }

        private static void DisableNotDefaultUserscripts(SettingsConfiguration newSettingsConfiguration)
        {
            // Worked example: a port of 0 or 8090 becomes TEMP_DEFAULT_PROXY_PORT, while 8080 is
            // kept.
            var proxyPort = newSettingsConfiguration.NetworkSettings.SollenixProxyPort;
            if (proxyPort == 0 || _reservedProxyPorts.Contains(proxyPort))
            {
                newSettingsConfiguration.NetworkSettings.SollenixProxyPort = TEMP_DEFAULT_PROXY_PORT;
            }
        }

        private void FillUserFilter(FilterSubscriptionType filterSubscriptionType)
        {
            // Looks up the user filter's rules for the given subscription type.
            var filterSubscriptionRules = _filterManagerStateService.GetFilterSubscriptionRules(RustConstants.UserFilterId, filterSubscriptionType);
            // Any existing rule list counts, even an empty one, so existing user rules are never
            // overwritten.
            if (filterSubscriptionRules?.Rules != null)
            {
                Logger.Verbose("UserFilter in {FilterSubscription} was found with rules count - {RulesCount}", filterSubscriptionType, filterSubscriptionRules.Rules.Count);
                return;
            }

            // Creates an empty user filter with no rules and no disabled rules, stored under the
            // list type matching the subscription type.
            _filterManagerStateService.SaveCustomFilterRules(new FilterSubscriptionRules
                                                             {
                                                                 DisabledRules = new List<string>(),
                                                                 FilterId = RustConstants.UserFilterId,
                                                                 FilterType = filterSubscriptionType,
                                                                 Rules = new List<string>()
                                                             }, filterSubscriptionType.ToFilterListType());
        }

        /// <summary>
        /// Fills user filters if they are absent
        /// </summary>
        private void FillEntireExceptionsSettings()
        {
            // Standard is handled before DNS. Each is filled independently only if absent.
            FillUserFilter(FilterSubscriptionType.Standard);
            FillUserFilter(FilterSubscriptionType.Dns);

            Logger.Info("FilterListManager has been switched successfully");
        }

        /// <summary>
        /// Re-initialize localization if we have application language in settings
        /// </summary>
        private void UpdateSettingConfigurationIfNeeded(SettingsConfiguration settingsConfiguration)
        {
            Logger.InfoBeforeCall();

            // The language is read from the settings being imported, not from the current
            // settings.
            var localization = settingsConfiguration.GeneralSettings.ApplicationLanguage;

            Logger.Info("ApplicationLanguage read from SettingsConfiguration: {0}", localization ?? "No value");

            if (!string.IsNullOrEmpty(localization))
            {
                // The stored language is mapped to the closest entry in SUPPORTED_LOCALES before
                // it becomes the application language.
                Localization.ApplicationLanguage =
                    LocalizationUtils.GetAppropriateLocale(Localization.SUPPORTED_LOCALES, settingsConfiguration.GeneralSettings.ApplicationLanguage);
            }

            // Runs even when no language was set. It then uses whatever ApplicationLanguage was
            // already active.
            var changeLocale = _filterManagerService.ChangeLocale(Localization.ApplicationLanguage.IetfLanguageTag);

            Logger.Info("Result of FilterListManager switch: {0}", changeLocale);
            Logger.InfoAfterCall();
        }

        /// <summary>
        /// Keeps only those keys of the imported subscription settings for the given type that also
        /// exist in the current settings. For example, current {A, B} and imported {A, C} leave the
        /// imported set as {A}.
        /// </summary>
        private void CopyUserFilterRuleOnUpgrade(SettingsConfiguration newSettingsConfiguration, SettingsConfiguration oldSet, FilterSubscriptionType type)
        {
            // Both configurations are cast to OldSettingsConfiguration to reach
            // FilterSubscriptionSettings. If either map is null, nothing changes.
            if (((OldSettingsConfiguration)oldSet).FilterSubscriptionSettings == null || ((OldSettingsConfiguration)newSettingsConfiguration).FilterSubscriptionSettings == null)
            {
                Logger.Verbose("There is no filter subscriptions in order to do upgrade");
                return;
            }

            // FirstOrDefault on a missing type yields a default pair whose Value is null, which is
            // handled by the two checks below.
            var oldSubscriptionSettings = ((OldSettingsConfiguration)oldSet).FilterSubscriptionSettings.FirstOrDefault(x => x.Key == type).Value;
            var newSubscriptionSettings = ((OldSettingsConfiguration)newSettingsConfiguration).FilterSubscriptionSettings.FirstOrDefault(x => x.Key == type).Value;

            if (oldSubscriptionSettings == null)
            {
                Logger.Verbose("There is no new or old filter subscriptions in order to do upgrade");
                return;
            }

            if (newSubscriptionSettings == null)
            {
                Logger.Verbose("There is empty new filter subscriptions in order to do upgrade");
                return;
            }

            // Equal settings need no pruning, so the method returns early.
            if (oldSubscriptionSettings.Equals(newSubscriptionSettings))
            {
                Logger.Verbose("There is identical filter subscriptions in order to do upgrade");
                return;
            }

            // The loop enumerates the keys of Copy() while removing entries from
            // newSubscriptionSettings itself.
            foreach (var key in newSubscriptionSettings.Copy().Keys)
            {
                if (!oldSubscriptionSettings.Any(y => y.Key == key))
                {
                    Logger.Verbose("There is no such setting value with key - {0}, we apply new one", key);
                    newSubscriptionSettings.Remove(key);
                }
                else
                {
                    // Keys present on both sides are left as they are in the imported settings.
                    Logger.Verbose("There is setting value with key - {0}, we have already apply old one", key);
                }
            }
        }
        #endregion
    }
}
