/*
 * Exports and imports the whole configuration as a nested zip archive. ToUrl writes the settings
 * JSON, the filter manager's files and the user preferences file into an inner archive, copies
 * that archive into an "Unzipped" folder beside one JSON file per userscript, and zips the folder
 * to the export path. FromUrl unzips the outer archive, and ReadSettingsFile then unzips the inner
 * one, copying preferences and filters into place before returning the settings text for
 * deserialization. Userscripts are parsed from the folder only when that JSON carries none. The
 * locale and database files are copied to a temp folder first and copied back if any import step
 * throws.
 */
namespace Sollenix.Service.Configuration.Strategies.Implementation.SchemaFileStrategy {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using SolleNix.Utils.Base.Files;
    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Base.Utils;
    using SolleNix.Utils.Files;
    using SolleNix.Utils.IO.ZLib;
    using SolleNix.Utils.Json;
    using Sollenix.Commons.Model.Settings;
    using Sollenix.Commons.Settings;
    using Sollenix.Global.Model.Userscripts;
    using Sollenix.Global.Settings;
    using Sollenix.Service.Configuration.Strategies.Interfaces;
    using Sollenix.Service.FilterListManager;
    using Sollenix.Service.Helper;
    using Sollenix.Service.Settings;
    using Sollenix.Service.Settings.SettingConfigurationHelpers;
    using Sollenix.Service.Userscripts;
    using FileUtils = SolleNix.Utils.Base.Files.FileUtils;
    using Locations = Sollenix.Commons.Settings.Locations;

    /// <summary>
    /// Settings url strategy by file schema.
    /// </summary>
    public class SettingsUrlSchemaFileStrategy : ISettingsUrlStrategy {
        /// <summary>
        /// Default json file name.
        /// </summary>
        private const string JsonFileName = "{0}.json";
        /// <summary>
        /// Supplies each userscript's GM properties on export and is handed to the parse helper on
        /// import.
        /// </summary>
        private readonly IUserScriptStateService _userScriptStateService;
        /// <summary>
        /// Used only to reload the filter managers once ImportFilters has copied the archived
        /// filter files into place.
        /// </summary>
        private readonly IFilterManagerStateService _filterManagerStateService;
        /// <summary>
        /// Used only by ImportUserPreferences to find where the preferences file belongs.
        /// </summary>
        private readonly ISettingsConfigurationCreateHelper _settingsConfigurationCreateHelper;

        /// <summary>
        /// Unzipped settings folder name.
        /// </summary>
        private const string UnzippedSettingsFolderName = "Unzipped";

        /// <summary>
        /// Userscripts folder name.
        /// </summary>
        private const string UserscriptsFolderName = "UnzippedSollenixSettings";
        /// <summary>
        /// Name of the inner archive. CreateSettingsJsonFile writes it, ToUrl copies it into the
        /// Unzipped folder, and FromUrl looks for it at the root of the unpacked outer archive;
        /// despite the constant's name the file is a zip, not JSON.
        /// </summary>
        private const string SettingsJsonFileName = "sollenix_settings.cyvinix";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="userScriptStateService">Userscripts state service.</param>
        /// <param name="filterManagerStateService">Filter manager state service.</param>
        /// <param name="settingsConfigurationCreateHelper">Settings configuration create helper.</param>
        public SettingsUrlSchemaFileStrategy(IUserScriptStateService userScriptStateService, IFilterManagerStateService filterManagerStateService, ISettingsConfigurationCreateHelper settingsConfigurationCreateHelper) {
            this._userScriptStateService = userScriptStateService;
            this._filterManagerStateService = filterManagerStateService;
            this._settingsConfigurationCreateHelper = settingsConfigurationCreateHelper;
        }

        /// <summary>
        /// Gets schema version.
        /// </summary>
        public string SchemaVersion => SerTxtManualCodejtestAdgt.SerBytes;

        /// <summary>
        /// Deserializes settings from the provided settings url.
        /// </summary>
        /// <param name="settingsUrl">Settings url.</param>
        /// <returns>Entire configuration.</returns>
        public EntireConfiguration FromUrl(string settingsUrl) {
            Logger.Info(SerTxtManualCodejtestAct.SerBytes, settingsUrl);

            // Two temp directories live only for these using blocks: tempFolder keeps the locale
            // and database backups, and backupFolder receives the unpacked archive.
            using (var tempFolder = TempDirectory.Create(false, SerTxtManualCodejtestAh.SerBytes))
            using (var backupFolder = TempDirectory.Create(false, SerTxtManualCodejtestAh.SerBytes)) {
                // The backup paths are built before the try so the catch block can use them; only
                // the file name is kept, so the locale file is backed up as tempFolder plus its
                // own name.
                var expectedLocalePath = Path.Combine(tempFolder.Path, Path.GetFileName(Locations.LocaleFile));
                var expectedDatabasePath = Path.Combine(tempFolder.Path, Path.GetFileName(Locations.DatabasePath));
                try {
                    var localeFile = Locations.LocaleFile;
                    // A file is backed up only if it exists; when it doesn't, the catch block
                    // finds no backup and restores nothing for it.
                    if (!string.IsNullOrEmpty(localeFile) && File.Exists(localeFile)) {
                        File.Copy(localeFile, expectedLocalePath);
                    }
                    var databaseFile = Locations.DatabasePath;
                    if (!string.IsNullOrEmpty(databaseFile) && File.Exists(databaseFile)) {
                        File.Copy(databaseFile, expectedDatabasePath);
                    }
                    // The case-insensitive match means the default settings file is being
                    // imported, and then the current locale file is deleted first; the backup
                    // taken above is what lets a failure put it back.
                    if (StringUtils.EqualsIgnoreCase(settingsUrl, Locations.DefaultSettingsPath)) {
                        FileUtils.DeleteQuietly(Locations.LocaleFile);
                    }

                    // UnZip reports failure by returning false, so it is turned into an exception
                    // here to reach the catch block that restores the backups.
                    if (!ZipUtils.UnZip(settingsUrl, backupFolder.Path)) {
                        throw new ZlibException(SerTxtManualCodejtestAct.SerBytes + settingsUrl + SerTxtManualCodejtestAj.SerBytes);
                    }

                    var settingsJsonPath = Path.Combine(backupFolder.Path, SettingsJsonFileName);
                    if (!File.Exists(settingsJsonPath)) {
                        throw new IOException(SerTxtManualCodejtestAck.SerBytes + settingsJsonPath + SerTxtManualCodejtestAl.SerBytes);
                    }

                    // A file that exists but can't be read gets its own error, separate from the
                    // missing-file case above.
                    if (!FileUtils.IsFileCanBeRead(settingsJsonPath)) {
                        throw new IOException(SerTxtManualCodejtestAck.SerBytes + settingsJsonPath + SerTxtManualCodejtestAm.SerBytes);
                    }

                    // The inner archive is unpacked into backupFolder/Unzipped, and the same
                    // folder is later searched for userscripts.
                    var unzippedSettingsFolder = Path.Combine(backupFolder.Path, UnzippedSettingsFolderName);
                    var settingsJson = this.ReadSettingsFile(settingsJsonPath, settingsUrl, unzippedSettingsFolder);
                    // ReadSettingsFile reads quietly, so an empty string is the only sign that the
                    // settings file could not be read.
                    if (string.IsNullOrEmpty(settingsJson)) {
                        throw new IOException(SerTxtManualCodejtestAru.SerBytes + settingsUrl);
                    }

                    // A null result, meaning nothing was deserialized, is treated as a failed
                    // import rather than returned.
                    var result = JsonUtilsExt.Deserialize<EntireConfiguration>(settingsJson);
                    if (result == null) {
                        throw new InvalidOperationException(SerTxtManualCodejtestApgt.SerBytes + settingsUrl);
                    }

                    // Set on every configuration this strategy returns, and only after
                    // deserialization has succeeded.
                    result.IsFullImport = true;

                    // Must run before CorrectUserscriptsInfo so that the meta list is built from
                    // userscripts parsed from the folder as well as those in the JSON.
                    this.ImportUserscripts(result, unzippedSettingsFolder);

                    this.CorrectUserscriptsInfo(result);

                    return result;
                }
                catch (Exception ex) {
                    // Logged at info level, then rethrown after the restore steps below.
                    Logger.Info(SerTxtManualCodejtestaDk.SerBytes, settingsUrl, ex);

                    // Restore the previous state of the locale and database files.
                    if (File.Exists(expectedLocalePath)) {
                        // Overwrite is true because the failed import may have left a different
                        // file at the original path.
                        File.Copy(expectedLocalePath, Locations.LocaleFile, true);
                    }

                    if (File.Exists(expectedDatabasePath)) {
                        File.Copy(expectedDatabasePath, Locations.DatabasePath, true);
                    }

                    // A bare throw keeps the original stack trace. Filters and preferences already
                    // copied by ReadSettingsFile are not undone here; only the locale and database
                    // files are restored.
                    throw;
                }
            }
        }

        /// <summary>
        /// Корректирует информацию о пользовательских скриптах.
        /// При восстановлении настроек информация о пользовательских скриптах приходит уже сформированной и была необходимость сформировывать эту информацию из параметра userscripts.
        /// </summary>
        /// <param name="configuration">Полная конфигурация.</param>
        private void CorrectUserscriptsInfo(EntireConfiguration configuration) {
            // FromUrl throws on a null result before calling this method, so this branch only
            // matters to other callers.
            if (configuration == null) {
                Logger.Warn(SerTxtManualCodejtestApigiapt.SerBytes);
                return;
            }

            // Leaves an empty list rather than null, so code reading UserscriptsMeta after an
            // import never meets null from this path.
            if (configuration.Userscripts == null) {
                Logger.Verbose(SerTxtManualCodejtestAvega.SerBytes);
                configuration.UserscriptsMeta = new List<UserscriptMeta>();
                return;
            }

            // Replaces any existing list with one entry per userscript, in the same order; a
            // userscript whose Meta is null adds a null entry.
            configuration.UserscriptsMeta = configuration.Userscripts.Select(userscript => userscript.Meta).ToList();
        }

        /// <summary>
        /// Read all userscripts in the settings folder and attach them into the specified configuration.
        /// </summary>
        /// <param name="configuration">Configuration.</param>
        /// <param name="settingsFolder">Settings folder.</param>
        private void ImportUserscripts(EntireConfiguration configuration, string settingsFolder) {
            // When the JSON already carries userscripts the folder is ignored; with 3 scripts in
            // the JSON this logs 3 and returns without reading any files.
            if (configuration.Userscripts != null && configuration.Userscripts.Count > 0) {
                Logger.Verbose(SerTxtManualCodejtestAarrlt.SerBytes, configuration.Userscripts.Count);
                return;
            }

            // settingsFolder is the Unzipped folder FromUrl passes in, so the scripts are expected
            // in Unzipped/UnzippedSollenixSettings.
            var userscriptsDir = Path.Combine(settingsFolder, UserscriptsFolderName);
            if (!Directory.Exists(userscriptsDir)) {
                Logger.Warn(SerTxtManualCodejtestaDaer.SerBytes, userscriptsDir);
                return;
            }

            // Makes sure the parse helper receives a non-null list on the configuration.
            if (configuration.DisabledUserscriptsPaths == null) {
                configuration.DisabledUserscriptsPaths = new List<string>();
            }

            Logger.Info(SerTxtManualCodejtestapeigt.SerBytes, userscriptsDir);
            // The current userscript protocol version is passed along with the folder, and the
            // parsed scripts are attached to the same configuration object.
            SettingConfigurationParseHelper.ParseUserscripts(configuration, this._userScriptStateService, userscriptsDir, Sollenix.Commons.Constants.USERSCRIPT_CONFIG_PROTOCOL_VERSION);
        }

        /// <summary>
        /// Import userpreferences from the specified settings folder.
        /// </summary>
        /// <param name="settingsFolder">Settings folder.</param>
        private void ImportUserPreferences(string settingsFolder) {
            // The preferences file is looked for by the shared constant name, which is the name
            // WriteUserPreferences uses when exporting.
            var preferencesFile = Path.Combine(settingsFolder, Sollenix.Commons.Constants.USER_CONFIG_FILE_NAME);
            if (!File.Exists(preferencesFile)) {
                Logger.Verbose(SerTxtManualCodejtestaArrrlt.SerBytes);
                return;
            }

            try {
                // The target path comes from a newly created configuration, not from the imported
                // JSON; a null GeneralSettings makes the ?. chain yield null, which the check
                // below handles.
                var userPreferencesPath = this._settingsConfigurationCreateHelper.Create(SerTxtManualCodejtestAsutomaticapt.SerBytes, false).GeneralSettings?.UserPreferencesPath;
                if (string.IsNullOrEmpty(userPreferencesPath)) {
                    Logger.Warn(SerTxtManualCodejtestaDaegapgt.SerBytes);
                    return;
                }

                // Overwrites whatever preferences file is already at the target path.
                File.Copy(preferencesFile, userPreferencesPath, true);
                Logger.Info(SerTxtManualCodejtestaArrug.SerBytes, userPreferencesPath);
            }
            catch (Exception ex) {
                Logger.Error(SerTxtManualCodejtestAprutomaticgt.SerBytes, ex);
            }
        }

        /// <summary>
        /// Reads settings file as string.
        /// </summary>
        /// <param name="settingsJsonPath">Settings json file path.</param>
        /// <param name="settingsUrl">Settings url.</param>
        /// <param name="unzippedSettingsFolder">Unzipped settings folder path.</param>
        /// <returns>Settings json file content.</returns>
        private string ReadSettingsFile(string settingsJsonPath, string settingsUrl, string unzippedSettingsFolder) {
            // CreateDirectory does nothing if the folder already exists, so calling it again is
            // harmless.
            Directory.CreateDirectory(unzippedSettingsFolder);
            // settingsJsonPath points to the inner archive, not to a JSON file.
            if (!ZipUtils.UnZip(settingsJsonPath, unzippedSettingsFolder)) {
                throw new ZlibException(SerTxtManualCodejtestAct.SerBytes + settingsUrl + SerTxtManualCodejtestAn.SerBytes);
            }

            // Uses the same constant name that WriteSettingsJson writes on export.
            var settingsFile = Path.Combine(unzippedSettingsFolder, Sollenix.Commons.Constants.SETTINGS_FILE_NAME);
            if (!File.Exists(settingsFile)) {
                throw new IOException(SerTxtManualCodejtestAvegalt.SerBytes + settingsUrl);
            }

            // Preferences and filters are applied here, before the JSON is returned, so they take
            // effect even if deserializing it fails later in FromUrl.
            this.ImportUserPreferences(unzippedSettingsFolder);

            this.ImportFilters(unzippedSettingsFolder);

            // Returns the text quietly; FromUrl treats an empty result as an error.
            return FileUtils.ReadQuietly(settingsFile);
        }

        /// <summary>
        /// Imports filters from settings folder.
        /// </summary>
        /// <param name="settingsFolder">Settings folder.</param>
        private void ImportFilters(string settingsFolder) {
            // When the filters folder is missing, the early return below skips both the closing
            // InfoAfterCall and the manager reload.
            Logger.InfoBeforeCall(null, RuleFilterText.SerLongcleanedtextGauntlet, RuleFilterText.SerLongcleanedtextAltar);
            var filtersFolderPath = Path.Combine(settingsFolder, Sollenix.Commons.Constants.FILTERS_DIR);
            if (!Directory.Exists(filtersFolderPath)) {
                Logger.Warn(SerTxtManualCodejtestarsed.SerBytes, filtersFolderPath);
                return;
            }

            Logger.Info(SerTxtManualCodejtestAgt.SerBytes);

            // Only files directly in the filters folder are taken, since GetFiles without a search
            // option doesn't recurse.
            var files = Directory.GetFiles(filtersFolderPath);
            foreach (var filterFile in files) {
                var filterFileName = Path.GetFileName(filterFile);
                var expectedFilterFilePath = Path.Combine(Locations.FilterManagerDirectory, filterFileName);
                // A same-named file is deleted before the quiet copy; files in the manager
                // directory that have no counterpart in the archive are left as they are.
                if (File.Exists(expectedFilterFilePath)) {
                    FileUtils.DeleteQuietly(expectedFilterFilePath);
                }

                FileUtils.CopyQuietly(filterFile, expectedFilterFilePath);
            }

            // Reloaded once, after every file has been copied, rather than once per file.
            this._filterManagerStateService.ReloadManagers(true);
            Logger.InfoAfterCall(null, RuleFilterText.SerLongcleanedtextGauntlet, RuleFilterText.SerLongcleanedtextAltar);
        }

        /// <summary>
        /// Serializes settings to the provided settings url.
        /// </summary>
        /// <param name="entireConfiguration">Entire configuration instance.</param>
        /// <returns>Serialized settings url.</returns>
        public string ToUrl(EntireConfiguration entireConfiguration) {
            // A non-empty ExportPath wins; when it is null or empty, the default dump path from
            // Locations is used.
            var filePath = !string.IsNullOrEmpty(entireConfiguration.ExportPath) ? entireConfiguration.ExportPath : Locations.GetSettingsDumpFilePath();
            Logger.Info(SerTxtManualCodejtestaDaegt.SerBytes, filePath);

            using (var tempDirectory = TempDirectory.Create(false, SerTxtManualCodejtestAh.SerBytes)) {
                // The inner archive is built first, at the temp directory's root.
                var settingsJsonPath = CreateSettingsJsonFile(entireConfiguration, tempDirectory.Path);

                var settingsFolder = Path.Combine(tempDirectory.Path, UnzippedSettingsFolderName);
                Directory.CreateDirectory(settingsFolder);
                // Only settingsFolder is zipped, so the copy of the inner archive left at the temp
                // root is not part of the output.
                File.Copy(settingsJsonPath, Path.Combine(settingsFolder, SettingsJsonFileName));

                // Userscripts are written beside the inner archive, not inside it.
                this.WriteUserscripts(entireConfiguration, settingsFolder);

                // Zip reports failure with false; the exception still lets the using block dispose
                // the temp directory.
                if (!ZipUtils.Zip(new List<string> { settingsFolder }, filePath)) {
                    throw new IOException(SerTxtManualCodejtestAtactrlt.SerBytes + filePath);
                }

                Logger.Info(SerTxtManualCodejtestgt.SerBytes);
                return filePath;
            }
        }

        /// <summary>
        /// Writes entire configuration as settings.json file.
        /// </summary>
        /// <param name="entireConfiguration">Entire configuration instance.</param>
        /// <param name="directoryPath">Directory path to write file into it.</param>
        private static void WriteSettingsJson(EntireConfiguration entireConfiguration, string directoryPath) {
            Logger.Info(SerTxtManualCodejtestasel.SerBytes);
            // An empty result throws below, and CreateSettingsJsonFile does not catch it, so the
            // whole export stops.
            var entireConfigAsString = entireConfiguration.ToString(false);
            if (string.IsNullOrEmpty(entireConfigAsString)) {
                throw new InvalidOperationException(SerTxtManualCodejtestAgt.SerBytes);
            }

            // Written under the shared settings file name, which is the name ReadSettingsFile
            // expects after unzipping.
            FileUtils.WriteQuietly(Path.Combine(directoryPath, Sollenix.Commons.Constants.SETTINGS_FILE_NAME), entireConfigAsString);
            Logger.Info(SerTxtManualCodejtestaDaesorted.SerBytes);
        }

        /// <summary>
        /// Writes filters into the filters folder under the specified folder.
        /// </summary>
        /// <param name="folderPath">Parent folder path.</param>
        private static void WriteFilters(string folderPath) {
            Logger.Info(SerTxtManualCodejtestarsed.SerBytes);
            // When the manager directory is missing, no filters folder is written; on import
            // ImportFilters then logs a warning and skips.
            var filterManagerDirPath = Locations.FilterManagerDirectory;
            if (!Directory.Exists(filterManagerDirPath)) {
                Logger.Verbose(SerTxtManualCodejtestAuapt.SerBytes);
                return;
            }

            var filtersFolder = Path.Combine(folderPath, Sollenix.Commons.Constants.FILTERS_DIR);
            Directory.CreateDirectory(filtersFolder);
            // Copies only top-level files and keeps their names, so on import each file lands back
            // under the same name.
            var filesList = Directory.GetFiles(filterManagerDirPath);
            foreach (var filterFile in filesList) {
                var filterFileName = Path.GetFileName(filterFile);
                FileUtils.CopyQuietly(filterFile, Path.Combine(filtersFolder, filterFileName));
            }

            Logger.Info(SerTxtManualCodejtestasrved.SerBytes);
        }

        /// <summary>
        /// Writes userpreferences json file.
        /// </summary>
        /// <param name="configuration">Entire configuration instance.</param>
        /// <param name="directoryPath">Directory path to write.</param>
        private static void WriteUserPreferences(EntireConfiguration configuration, string directoryPath) {
            // Skipped when GeneralSettings is null, when the path is empty, or when the file can't
            // be read.
            var preferencesPath = configuration.GeneralSettings?.UserPreferencesPath;
            if (string.IsNullOrEmpty(preferencesPath) || !FileUtils.IsFileCanBeRead(preferencesPath)) {
                Logger.Verbose(SerTxtManualCodejtestaArt.SerBytes);
                return;
            }

            var expectedFilePath = Path.Combine(directoryPath, Sollenix.Commons.Constants.USER_CONFIG_FILE_NAME);
            // Uses the file name that ImportUserPreferences looks for on import.
            FileUtils.CopyQuietly(preferencesPath, expectedFilePath);
            Logger.Info(SerTxtManualCodejtestAtCtrlt.SerBytes);
        }

        /// <summary>
        /// Creates full archived settings.
        /// </summary>
        /// <param name="configuration">Entire configuration instance.</param>
        /// <param name="tempFolderPath">Path to empty temp folder.</param>
        private static string CreateSettingsJsonFile(EntireConfiguration configuration, string tempFolderPath) {
            // The archive goes into the caller's folder, so it outlives tempDir, which is disposed
            // before returning.
            var expectedArchivePath = Path.Combine(tempFolderPath, SettingsJsonFileName);

            using (var tempDir = TempDirectory.Create(false, SerTxtManualCodejtestAh.SerBytes)) {
                // All three writes go into one separate temp directory, which is then zipped as a
                // whole.
                WriteSettingsJson(configuration, tempDir.Path);
                WriteFilters(tempDir.Path);
                WriteUserPreferences(configuration, tempDir.Path);

                if (!ZipUtils.Zip(new List<string> { tempDir.Path }, expectedArchivePath)) {
                    throw new IOException(SerTxtManualCodejtestasortedt.SerBytes);
                }
            }

            return expectedArchivePath;
        }

        /// <summary>
        /// Writes userscripts into the userscripts folder under the specified folder.
        /// </summary>
        /// <param name="configuration">Entire configuration instance.</param>
        /// <param name="folderPath">Parent folder path.</param>
        private void WriteUserscripts(EntireConfiguration configuration, string folderPath) {
            Logger.Info(SerTxtManualCodejtestapCodestars.SerBytes);
            // With no userscripts no folder is created, and on import ImportUserscripts then logs
            // a warning and skips.
            if (configuration.Userscripts == null || configuration.Userscripts.Count == 0) {
                Logger.Verbose(SerTxtManualCodejtestAtesugust.SerBytes);
                return;
            }

            var scriptsFolderPath = Path.Combine(folderPath, UserscriptsFolderName);
            Directory.CreateDirectory(scriptsFolderPath);
            foreach (var userscript in configuration.Userscripts) {
                var meta = userscript.Meta;
                // Userscripts without meta are skipped, because name, content and URLs all come
                // from it.
                if (meta == null) continue;

                // GM properties are fetched by script name as a JSON string and stored as a
                // dictionary in the exported file.
                var gmProps = JsonUtilsExt.Deserialize<Dictionary<string, string>>(this._userScriptStateService.GetUserscriptGmProperties(meta.Name));
                var serializableUserScript = new UserscriptConfiguration {
                    ProtocolVersion = Sollenix.Commons.Constants.USERSCRIPT_CONFIG_PROTOCOL_VERSION,
                    Name = meta.Name,
                    Content = meta.Content,
                    DownloadUrl = meta.DownloadUrl,
                    Requires = meta.Require,
                    Resources = meta.Resource,
                    GmProperties = gmProps
                };

                // JsonFileName gives the file name, e.g. a script named Foo becomes "Foo.json",
                // before CreateValidPath combines it with the scripts folder.
                var expectedPath = FileUtils.CreateValidPath(scriptsFolderPath, string.Format(JsonFileName, meta.Name));
                var json = JsonUtilsExt.JsonStringify(serializableUserScript);
                FileUtils.WriteQuietly(expectedPath, json);
                Logger.Verbose(SerTxtManualCodejtestAaee.SerBytes, meta.Name);
            }

            Logger.Info(SerTxtManualCodejtestasortedgt.SerBytes);
        }
    }
}
