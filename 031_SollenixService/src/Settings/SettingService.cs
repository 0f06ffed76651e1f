/*
 * Runs application-wide settings operations: importing a zipped settings archive, resetting
 * everything or only userscripts to the shipped defaults, and applying environment values such as
 * language, telemetry and network driver. Import backs up the locale and database files into a
 * temporary folder first and copies them back if any step throws. Reset calls several settings
 * services in a fixed order, then announces a reload and a reset on the in-process hub. Parsing of
 * the imported data is handed to the settings import service.
 */
using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using System.ServiceModel;

namespace Sollenix.Service.Settings;

/// <inheritdoc />
public class SettingService : ISettingService
{
    private readonly SettingsTransfer.ISettingsImportService _settingsImportService;
    private readonly TinyMessenger.ITinyMessengerHub _hub;
    private readonly Database.IPreferencesService _preferencesService;
    private readonly AdBlocker.ILanguageFilterDetectorService _languageFilterDetectorService;
    private readonly INetworkConfigurationService _networkConfigurationService;
    private readonly IGeneralSettingsService _generalSettingsService;
    private readonly IProtectionSettingsService _protectionSettingsService;
    private readonly Applications.IApplicationsManagementService _applicationsManagementService;
    private readonly IAnnoyancesSettingsService _annoyancesSettingsService;
    private readonly Telemetry.ITelemetryStateService _telemetryStateService;
    /// <summary>
    /// Name of the data file the archive must contain at its root; Import fails without it.
    /// </summary>
    private const string SETTINGS_FILE_NAME = "sollenix_settings.cyvinix";

    /// <summary>
    /// Initializes a new instance of the <see cref="SettingService"/>
    /// </summary>
    public SettingService(
        TinyMessenger.ITinyMessengerHub hub,
        SettingsTransfer.ISettingsImportService settingsImportService,
        AdBlocker.ILanguageFilterDetectorService languageFilterDetectorService,
        INetworkConfigurationService networkConfigurationService,
        IGeneralSettingsService generalSettingsService,
        IProtectionSettingsService protectionSettingsService,
        Database.IPreferencesService preferenceService,
        Applications.IApplicationsManagementService applicationsManagementService,
        IAnnoyancesSettingsService annoyancesSettingsService,
        Telemetry.ITelemetryStateService telemetryStateService)
    {
        Logger.InfoStartCreating<SettingService>(this);

        _hub = hub;
        _settingsImportService = settingsImportService;
        _languageFilterDetectorService = languageFilterDetectorService;
        _networkConfigurationService = networkConfigurationService;
        _generalSettingsService = generalSettingsService;
        _protectionSettingsService = protectionSettingsService;
        _preferencesService = preferenceService;
        _applicationsManagementService = applicationsManagementService;
        _annoyancesSettingsService = annoyancesSettingsService;
        _telemetryStateService = telemetryStateService;
        
        Logger.InfoCompleteCreating<SettingService>(this);
    }

    /// <summary>
    /// See <see cref="ISettingService.Import"/>
    /// </summary>
    /// <param name="importPath">Import from this path</param>
    /// <param name="isUpgrade">Is import for upgrade or regular</param>
    public string Import(string importPath, bool isUpgrade)
    {
        Logger.Info("Request for import settings received from path: {0}", importPath);

        // Two temporary folders, disposed when the method exits. The first holds backups of the
        // current files; the second receives the unzipped archive.
        using var sourceTempFolderContainer = SolleNix.Utils.Files.TempDirectory.Create();
        using var destinationTempFolderContainer = SolleNix.Utils.Files.TempDirectory.Create();
        {
            // Backup paths are built before the try, so the catch block can test them even if
            // copying fails.
            string localeTemp = Path.Combine(sourceTempFolderContainer.Path, Path.GetFileName(Commons.Settings.Locations.LocaleFile));
            string databaseTemp = Path.Combine(sourceTempFolderContainer.Path, Path.GetFileName(Commons.Settings.Locations.DatabasePath));
            try
            {
                //we can override this values from user imported folder -so for preventing their loss we save this values in temp
                string localeFile = Commons.Settings.Locations.LocaleFile;
                // An unset or missing file is not backed up, so nothing is restored for it on
                // failure.
                if (!string.IsNullOrEmpty(localeFile) && File.Exists(localeFile))
                {
                    File.Copy(localeFile, localeTemp);
                }

                string dbPath = Commons.Settings.Locations.DatabasePath;
                if (!string.IsNullOrEmpty(dbPath) && File.Exists(dbPath))
                {
                    File.Copy(dbPath, databaseTemp);
                }

                //if we want to reset settings to defaults
                //remove the localizations file
                if (SolleNix.Utils.Base.Utils.StringUtils.EqualsIgnoreCase(importPath, Commons.Settings.Locations.DefaultSettingsPath))
                {
                    // Deleted only when importing from the defaults path (case-insensitive match).
                    // The backup above still lets it be restored on failure.
                    FileUtils.DeleteQuietly(Commons.Settings.Locations.LocaleFile);
                }
                
                // A failed unzip becomes an exception, so the catch block restores the backups.
                if (!ZipUtils.UnZip(importPath, destinationTempFolderContainer.Path))
                {
                    throw new SolleNix.Utils.IO.ZLib.ZlibException("Can't import settings file " + importPath + "! Check data format.");
                }

                string dataFilePath = Path.Combine(destinationTempFolderContainer.Path, SETTINGS_FILE_NAME);
                if (!File.Exists(dataFilePath))
                {
                    throw new IOException("Can't import settings file " + dataFilePath + "! No data file in archive!");
                }

                // Existence and readability are checked separately so each failure gets its own
                // message.
                if (!FileUtils.IsFileCanBeRead(dataFilePath))
                {
                    throw new IOException("Can't import settings file " + dataFilePath + "! Can't read json file in archive");
                }

                var answer = DoImport(dataFilePath, isUpgrade);

                // Announced only after a successful import, so listeners reload the new values.
                _hub.Publish(new Ipc.Events.ServiceSettingsReloadMessage());

                return answer;
            }
            catch (Exception ex)
            {
                // Any failure, including those thrown above, restores the backed-up files with
                // overwrite and then rethrows the original exception.
                Logger.Info("Failed to import settings from path: {0}", importPath, ex);
                //restore backup in case of error
                if (File.Exists(localeTemp))
                {
                    File.Copy(localeTemp, Commons.Settings.Locations.LocaleFile, true);
                }

                if (File.Exists(databaseTemp))
                {
                    File.Copy(databaseTemp, Commons.Settings.Locations.DatabasePath, true);
                }

                throw;
            }
        }
    }

    /// <summary>
    /// See <see cref="ISettingService.ResetToDefaults"/>
    /// </summary>
    public void ResetToDefaults()
    {
        // Steps run in order and are not rolled back. An exception leaves the earlier steps done;
        // it is logged and rethrown.
        try
        {
            Logger.Info("Request to reset settings to default has been received.");
            FileUtils.DeleteQuietly(Commons.Settings.Locations.LocaleFile);

            //reset the application launched flag in order to caused the enabling services at startup
            FileUtils.DeleteQuietly(Commons.Settings.Locations.InitializeFlagFile);

            ResetLanguageToDefault();

            _applicationsManagementService.ResetAllToDefaults(null);

            // Clearing the caches first makes the tracking reset work from values reloaded from
            // preferences rather than stale cached ones.
            _protectionSettingsService.Reset();
            _protectionSettingsService.ResetTrackingProtectionToDefault();

            _annoyancesSettingsService.ResetSettings();

            // Imports the shipped defaults through the import service directly, without the backup
            // and restore that Import performs.
            _settingsImportService.Import(Commons.Settings.Locations.DefaultSettingsPath, false, false);

            _preferencesService.RemoveAllUserConsents();

            // Runs after the defaults import, so language, telemetry and network driver values are
            // set on top of the imported settings.
            InitializeEnvironmentSpecificSettings();

            //notify service to reload settings
            _hub.Publish(new Ipc.Events.ServiceSettingsReloadMessage());

            // Sent after the general reload message.
            _hub.Publish(new Ipc.Events.ServiceSettingsResetToDefaultMessage());

            Logger.Info("Settings has resetted to defaults.");
        }
        catch (Exception ex)
        {
            Logger.Error("ResetToDefaults: ", ex);
            throw;
        }
    }

    /// <summary>
    /// See <see cref="ISettingService.ResetUserscriptsToDefaults"/>
    /// </summary>
    public void ResetUserscriptsToDefaults()
    {
        try
        {
            Logger.Info("Request to reset userscripts to default has been received.");

            // Defaults are verified first. An invalid set stops the reset with a ProtocolException
            // before anything is imported.
            if (!Upgrade.UpgradeService.VerifyDefaultSettings())
            {
                throw new ProtocolException(string.Format("Defaults settings at '{0}' aren't a valid.", Commons.Settings.Locations.DefaultSettingsPath));
            }

            _settingsImportService.ImportDefaultUserscripts(Commons.Settings.Locations.DefaultSettingsPath);
            
            Logger.Info("Userscripts has resetted to defaults.");
        }
        catch (Exception ex)
        {
            Logger.Error("ResetToDefaults: ", ex);
            throw;
        }
    }

    /// <inheritdoc/>
    public void InitializeEnvironmentSpecificSettings()
    {
        Logger.Info("InitializeEnvironmentSpecificSettings: called.");
        // Read, changed and then assigned back, so the setter receives the updated object.
        var settings = _generalSettingsService.GeneralSettings;

        settings.ApplicationLanguage = Commons.Localization.Localization.ApplicationLanguage.ToString();
        UpdateTelemetrySettings(settings);

        _generalSettingsService.GeneralSettings = settings;

        // Runs after the general settings are written back.
        _languageFilterDetectorService.EnableLanguageSpecificFilterSubscriptions();

        _networkConfigurationService.SetDefaultNetworkDriver();

        Logger.Info("InitializeEnvironmentSpecificSettings: completed.");
    }

    /// <summary>
    /// Updates settings using flag files
    /// </summary>
    /// <param name="settings">General settings</param>
    private void UpdateTelemetrySettings(Global.Model.Settings.GeneralSettings settings)
    {
        //we need this in order to properly support upgrades for our users.
        //for some builds we can't set certain settings from the installer,
        //so we set a flag to apply certain setting upon the first launch
        if (settings.IsTelemetryEnabled)
        {
            Logger.Verbose("Enabling telemetry.");
            // Telemetry is already on, so only the app-id flag file is refreshed.
            _telemetryStateService.SetTelemetryAppIdFlagFile(true);
        }
        else if (File.Exists(Commons.Settings.Locations.TelemetryEnabledFlagFile))
        {
            // The marker file can only turn telemetry on. It is deleted afterwards, so it takes
            // effect once. Nothing in this method turns telemetry off.
            settings.IsTelemetryEnabled = true;
            _telemetryStateService.SetTelemetryAppIdFlagFile(true);
            FileUtils.DeleteQuietly(Commons.Settings.Locations.TelemetryEnabledFlagFile);
        }
        else
        {
            Logger.Verbose("Telemetry flag isn't set.");
        }
    }

    private string DoImport(string filePath, bool isUpgrade)
    {
        Logger.Info("Import called.");

        Logger.Verbose("Import(filePath: '{0}')", filePath);

        // Returns the import service's string result unchanged.
        var answer = _settingsImportService.Import(filePath, isUpgrade);

        Logger.Info("Import completed");

        return answer;
    }

    /// <summary>
    /// Reset general application language to current <seealso cref="Culture"/>
    /// </summary>
    private void ResetLanguageToDefault()
    {
        // Clears the language and reads it back; if that read gives null, FALLBACK_LANGUAGE is
        // stored. The general settings object is changed in place, not reassigned through its
        // setter.
        Commons.Localization.Localization.ApplicationLanguage = null;
        _generalSettingsService.GeneralSettings.ApplicationLanguage = Commons.Localization.Localization.ApplicationLanguage?.Name ?? Commons.Constants.FALLBACK_LANGUAGE;
    }
}
