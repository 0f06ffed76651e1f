/*
 * Stores and applies the client's UI preferences, all kept in UiSettings.Default: main window
 * geometry and state, notification flags, OS ad blocking, theme and language. Theme ids are read
 * from IClientUserPreferencesStateService and mapped through THEME_URI_ID to a color dictionary
 * that replaces one of the application's merged resources. A shared registry monitor refreshes the
 * system-dependent entry when the Windows theme changes. On upgrade, settings are first moved from
 * the obsolete company folder, then UiSettings.Upgrade runs, and then the other version folders
 * are deleted. Settings are saved when the application exits, and a save retries once after a
 * read-only or hidden file is fixed.
 */
namespace Sollenix.UI.Services
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Security.Principal;
    using System.Windows;
    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Base.Utils;
    using SolleNix.Utils.Common;
    using SolleNix.Utils.Files;
    using SolleNix.Utils.Threading;
    using SolleNix.Utils.UI.Wpf;
    using SolleNix.Utils.Windows;
    using Sollenix.Commons;
    using Sollenix.Commons.Localization;
    using Sollenix.Commons.Settings;
    using Sollenix.UI.Events;
    using Sollenix.UI.Service;
    using Sollenix.UI.StateService;
    using Sollenix.UI.Utilities;
    using SolleNix.Utils.Base.Files;
    using TinyMessenger;

    /// <summary>
    ///     Implements <see cref="IClientUserPreferencesService" />
    /// </summary>
    public class ClientUserPreferencesService : IClientUserPreferencesService
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientUserPreferencesService" /> class.
        /// </summary>
        public ClientUserPreferencesService()
        {
            // Hooks Application.Exit so settings are written at shutdown, which needs
            // Application.Current to exist at construction. The other dependencies come from the
            // service locator, not from the constructor.
            Application.Current.Exit += OnApplicationExit;
            m_UserPreferencesStateService = ClientServiceLocator.IoC.Resolve<IClientUserPreferencesStateService>();
            m_Hub = ClientServiceLocator.IoC.Resolve<ITinyMessengerHub>();
        }

        #endregion

        #region Public properties

        /// <inheritdoc />
        public double MainWindowTop
        {
            set
            {
                // While a reset is in progress, position and size writes are ignored, so geometry
                // reported by the open main window cannot overwrite the defaults that
                // ResetToDefaults has just restored.
                if (m_IsResetSettingsInProcess)
                {
                    return;
                }
                UiSettings.Default.MainWindowTop = value;
            }
            get
            {
                return UiSettings.Default.MainWindowTop;
            }
        }

        /// <inheritdoc />
        public double MainWindowLeft
        {
            set
            {
                if (m_IsResetSettingsInProcess)
                {
                    return;
                }
                UiSettings.Default.MainWindowLeft = value;
            }
            get
            {
                return UiSettings.Default.MainWindowLeft;
            }
        }

        /// <inheritdoc />
        public double MainWindowWidth
        {
            set
            {
                if (m_IsResetSettingsInProcess)
                {
                    return;
                }
                UiSettings.Default.MainWindowWidth = value;
            }
            get
            {
                return UiSettings.Default.MainWindowWidth;
            }
        }

        /// <inheritdoc />
        public double MainWindowHeight
        {
            set
            {
                if (m_IsResetSettingsInProcess)
                {
                    return;
                }
                UiSettings.Default.MainWindowHeight = value;
            }
            get
            {
                return UiSettings.Default.MainWindowHeight;
            }
        }

        /// <inheritdoc />
        public bool IsBlockOsAdsEnabled
        {
            set
            {
                // Returns early when the value is unchanged, so SettingsToggler is called only on
                // a real change. This setter always passes true as the second argument, whereas
                // SetBlockOsAdsEnabled lets the caller supply it.
                if (UiSettings.Default.IsBlockOsAdsEnabled == value)
                {
                    return;
                }
                UiSettings.Default.IsBlockOsAdsEnabled = value;
                SettingsToggler.SetStatus(value, true);
            }
            get
            {
                return UiSettings.Default.IsBlockOsAdsEnabled;
            }
        }

        /// <inheritdoc />
        public void SetBlockOsAdsEnabled(bool value, bool isAdBlockerEnabled)
        {
            // Uses the same unchanged-value check as the property, but the caller supplies the ad
            // blocker state that is passed to SettingsToggler.
            if (UiSettings.Default.IsBlockOsAdsEnabled == value)
            {
                return;
            }
            UiSettings.Default.IsBlockOsAdsEnabled = value;
            SettingsToggler.SetStatus(value, isAdBlockerEnabled);
        }

        /// <inheritdoc />
        public bool ShowBackupNotification
        {
            get
            {
                return UiSettings.Default.ShowBackupNotification;
            }
            set
            {
                UiSettings.Default.ShowBackupNotification = value;
            }
        }

        /// <inheritdoc />
        public bool IsVpnNotificationShown
        {
            get
            {
                return UiSettings.Default.IsVpnNotificationShown;
            }
            set
            {
                UiSettings.Default.IsVpnNotificationShown = value;
            }
        }

        /// <inheritdoc />
        public bool IsAssistantNotificationShown
        {
            get
            {
                return UiSettings.Default.IsAssistantNotificationShown;
            }
            set
            {
                UiSettings.Default.IsAssistantNotificationShown = value;
            }
        }

        /// <inheritdoc />
        public bool IsTrialNotificationShown
        {
            get
            {
                return UiSettings.Default.IsTrialNotificationShown;
            }
            set
            {
                UiSettings.Default.IsTrialNotificationShown = value;
            }
        }

        /// <inheritdoc />
        public bool IsSidePanelShown
        {
            get
            {
                return UiSettings.Default.IsSidePanelShown;
            }
            set
            {
                UiSettings.Default.IsSidePanelShown = value;
            }
        }

        #endregion

        #region Private properties

        /// <summary>
        /// Returns MainWindow state.
        /// </summary>
        public WindowState MainWindowState
        {
            get
            {
                return UiSettings.Default.MainWindowState;
            }
            set
            {
                UiSettings.Default.MainWindowState = value;
            }
        }

        /// <summary>
        /// Returns FilterEditorWindow state.
        /// </summary>
        private WindowState FilterEditorWindowState
        {
            get
            {
                return UiSettings.Default.FilterEditorState;
            }
            set
            {
                UiSettings.Default.FilterEditorState = value;
            }
        }

        #endregion

        #region Public methods

        /// <inheritdoc />
        public void ResetToDefaults()
        {
            // The flag goes up first, so geometry setters that fire during the reset are ignored.
            // Then the four geometry entries are emptied in the user config file, the settings are
            // reloaded, and they are saved.
            m_IsResetSettingsInProcess = true;
            ResetMainWindowSizeToDefaults();
            SaveSettings();
        }

        /// <inheritdoc />
        public event EventHandler OnThemeChanged;

        /// <inheritdoc />
        public void SetTheme(int themeId)
        {
            // ThemeId is written only when it differs, but the resource swap below runs either
            // way, so SetStoredTheme can re-apply the stored id to refresh the dictionary.
            if (ThemeId != themeId)
            {
                ThemeId = themeId;
            }
            WpfUtils.RunOnUiThread(() =>
            {
                // The merged dictionary at APP_RESOURCE_INDEX is the one whose Source is replaced;
                // setting Source reloads its resources from the chosen color file.
                var solleNixTheme = Application.Current.Resources.MergedDictionaries[APP_RESOURCE_INDEX];
                Uri newValue;
                // An id missing from THEME_URI_ID (anything other than 0, 1 or 2) is logged and
                // leaves the current theme in place, although ThemeId has already been stored by
                // then.
                if (!THEME_URI_ID.TryGetValue(themeId, out newValue))
                {
                    Logger.Warn("Application theme with ID = {0} could be found", themeId);
                    return;
                }
                Logger.Verbose("Setting user application theme to {0} ", themeId);
                // For id 1 the new source is the relative URI Resources/Styles/ColorsDark.xaml.
                solleNixTheme.Source = newValue;

                // Raised with a null sender, and only after the new dictionary is in place.
                OnThemeChanged?.Invoke(null, EventArgs.Empty);
            }, true, true);
        }

        /// <inheritdoc />
        public void SetStoredTheme()
        {
            SetTheme(ThemeId);
        }

        private void SetThemeScheduled()
        {
            SetStoredTheme();
            // Applies the stored theme at once, then again one second later through
            // ThreadingUtils.Delay.
            ThreadingUtils.Delay(() => SetTheme(ThemeId), TimeSpan.FromSeconds(1));
        }

        /// <inheritdoc />
        public string GetLanguage()
        {
            return UiSettings.Default.LanguageCode;
        }

        /// <inheritdoc />
        public void SetLanguage()
        {
            // On the first call, the saved LanguageCode is applied to Localization. Later calls go
            // the other way: the language already set in Localization is copied into settings and
            // saved if it differs. For example, Localization set to "de" with "en" stored makes
            // the setting "de". Either way a ClientLanguageChangedMessage is published
            // asynchronously.
            if (!Localization.IsLanguageSet)
            {
                Localization.ApplicationLanguage = new CultureInfo(UiSettings.Default.LanguageCode);
            }
            else
            {
                var savedLanguageCode = Localization.ApplicationLanguage.IetfLanguageTag;
                if (UiSettings.Default.LanguageCode != savedLanguageCode)
                {
                    UiSettings.Default.LanguageCode = savedLanguageCode;
                    SaveSettings();
                }
            }

            Logger.Info("Setting user application language to {0}", UiSettings.Default.LanguageCode);
            m_Hub.PublishAsync(new ClientLanguageChangedMessage());
        }

        /// <inheritdoc />
        public void CheckForSettingsUpgrade()
        {
            try
            {
                // Runs only while UpgradeRequired is true. The flag is cleared and saved only
                // after all three steps, so any exception that escapes before then leaves it set
                // and the upgrade runs again on the next call.
                if (!UiSettings.Default.UpgradeRequired)
                {
                    return;
                }

                Logger.Info("Upgrading MCL user settings.");

                // The order matters. Old-company files are moved into the current folder first, so
                // Upgrade can find them among the previous versions, and old version folders are
                // deleted only after Upgrade has read them.
                RestoreSettingsFromObsoleteCompany();
                UpgradeSettings();
                CleanupPreviousSettings();

                UiSettings.Default.UpgradeRequired = false;
                SaveSettings();

                Logger.Info("Successfully upgraded MCL user settings.");
            }
            catch (Exception ex)
            {
                Logger.Error("An unexpected error has occurred while trying to update application settings: {0}", ex);
            }
        }

        /// <inheritdoc />
        public void SetUserSettings(bool isApplicationFirstRun)
        {
            // Applies the stored theme first, then the language.
            SetStoredTheme();
            SetLanguage();
        }

        /// <inheritdoc />
        public void ValidatePreferences()
        {
            // The helper checks the user settings file against the UI backup directory, and its
            // result is stored as the state service's SettingFile.
            m_UserPreferencesStateService.SettingFile = UiBackupSettingsHelper.ValidateAndRepairUserSettingsFile(Locations.UiBackupDirectory);
        }

        #endregion

        #region Monitoring system theme
        /// <summary>
        /// Static, so every instance shares one monitor on the personalize themes registry key.
        /// </summary>
        private static readonly RegistryMonitor REGISTRY_MONITOR = new RegistryMonitor(RegistryConstants.PERSONALIZE_WINDOWS_THEMES_KEY);
        /// <inheritdoc />
        public void MonitorSystemThemeStart()
        {
            // The handler is attached before Start so the first change is not missed;
            // MonitorSystemThemeStop detaches it and then stops the monitor.
            REGISTRY_MONITOR.RegChanged += OnSystemColorChanged;
            REGISTRY_MONITOR.Start();
        }

        /// <inheritdoc />
        public void MonitorSystemThemeStop()
        {
            REGISTRY_MONITOR.RegChanged -= OnSystemColorChanged;
            REGISTRY_MONITOR.Stop();
        }

        /// <summary>
        /// Handle system color theme changing
        /// </summary>
        private void OnSystemColorChanged(object sender, EventArgs args)
        {
            Logger.Info("System color theme was changed by the user");
            // THEME_URI_ID[2] is computed once when the type initializes, so it is recomputed here
            // from the current light or dark mode before SetStoredTheme re-applies the stored id.
            THEME_URI_ID[2] = ThemeUriRelevantToSystem; // if user changed a theme in system, the URI in another system should be updated
            m_Hub.Publish(new ClientSystemColorThemeChangedMessage());
            SetStoredTheme();
        }

        /// <inheritdoc />
        private static Uri ThemeUriRelevantToSystem => SystemUtils.IsLightMode ? ThemeUriLight : ThemeUriDark;

        /// <inheritdoc />
        private static Uri ThemeUriLight => new Uri(string.Format(CultureInfo.InvariantCulture, RELATIVE_STYLE_PATH, LIGHT_COLOR), UriKind.Relative);

        /// <inheritdoc />
        private static Uri ThemeUriDark => new Uri(string.Format(CultureInfo.InvariantCulture, RELATIVE_STYLE_PATH, DARK_COLOR), UriKind.Relative);
        #endregion

        #region Backup and restore
        /// Get information about configuration directories:
        /// - returns null if any exception was thrown
        /// - returns array (can should have zero length) of strings containing all directories in the parent folder
        /// except the folder with the latest version of the application
        private string[] GetConfigDirectoriesInfo()
        {
            try
            {
                var current = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
                string name = Path.GetDirectoryName(current.FilePath);
                if (String.IsNullOrEmpty(name))
                {
                    return null;
                }
                
                string currentConfigDirectoryName = Path.GetFileName(name);

                string parentDirectory = Directory.GetParent(name)?.FullName;
                if (String.IsNullOrEmpty(parentDirectory))
                {
                    return null;
                }
                
                // Lists only the top level of the parent and excludes siblings whose path ends
                // with the current folder name. An empty array means there are no other folders.
                return Directory
                    .GetDirectories(parentDirectory, "*", SearchOption.TopDirectoryOnly)
                    .Where(directory => !directory.EndsWith(currentConfigDirectoryName))
                    .ToArray();
            }
            catch (Exception ex)
            {
                Logger.Error("An error has occurred while trying to get configuration directory info: {0}", ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the highest version among the configuration directories of previous versions.
        /// </summary>
        private Version GetPreviousSettingsVersion()
        {
            var configDirectories = GetConfigDirectoriesInfo();
            if (configDirectories == null)
            {
                return null;
            }

            Version previousVersion = null;
            foreach (var configDirectory in configDirectories)
            {
                Version version;
                if (Version.TryParse(Path.GetFileName(configDirectory), out version))
                {
                    if (previousVersion == null || version > previousVersion)
                    {
                        previousVersion = version;
                    }
                }
            }

            return previousVersion;
        }

        /// <summary>
        /// Removes all user settings file, that has older versions
        /// </summary>
        private void CleanupPreviousSettings()
        {
            try
            {
                // Every sibling folder returned is deleted, whether or not its name is a version.
                var configDirectories = this.GetConfigDirectoriesInfo();
                if (configDirectories is null)
                {
                    Logger.Warn("Failed to get configuration folder info. Cleanup is skipped");
                    return;
                }

                // Now delete all directories and with them settings for older app versions
                foreach (var configDirectory in configDirectories)
                {
                    FileUtils.DeleteQuietly(configDirectory);
                }
            }
            catch (DirectoryNotFoundException)
            {
                // no exceptional situation - e.g. the directory may have already been deleted in the past
                return;
            }
            catch (Exception ex)
            {
                Logger.Error("An error has occurred while trying to cleanup previous application settings: {0}", ex);
            }
        }

        /// <summary>
        ///     Upgrades app settings.
        /// </summary>
        private void UpgradeSettings()
        {
            try
            {
                // Read before Upgrade and cleanup run. For example, a previous 7.x folder has
                // Major 7, which is at most MAJOR_VERSION_BEFORE_V8, so geometry is reset; 8.0 or
                // no previous folder keeps it.
                var prevVersion = this.GetPreviousSettingsVersion();
                var resetWindowSize = prevVersion != null && prevVersion.Major <= MAJOR_VERSION_BEFORE_V8;

                // Geometry is reset only after Upgrade, so the reset overrides the window values
                // carried over from the previous version.
                UiSettings.Default.Upgrade();

                if (!resetWindowSize)
                {
                    return;
                }

                Logger.Info("Detected upgrade from version {0}", prevVersion);
                ResetMainWindowSizeToDefaults();
                this.SaveSettings();
            }
            catch (Exception ex)
            {
                Logger.Error("An error occurred while upgrading settings: {0}", ex);

                // If anything above threw, Upgrade is called again here. Because this is inside
                // the catch, its own failure propagates to CheckForSettingsUpgrade's handler.
                UiSettings.Default.Upgrade();
            }
        }

        /// <summary>
        /// Resets main window size and window state properties to defaults.
        /// </summary>
        private void ResetMainWindowSizeToDefaults()
        {
            try
            {
                Logger.Info("Resetting main window size to defaults...");
                // Edits the user config file directly. The first section under userSettings has
                // its listed entries emptied, the file is saved in minimal mode, and Reload makes
                // UiSettings re-read it.
                var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
                var clientSection = config.SectionGroups[USER_SETTINGS_GROUP_NAME]?.Sections[0] as ClientSettingsSection;
                if (clientSection == null)
                {
                    Logger.Verbose("Client section is null.");
                    return;
                }

                var settings = clientSection.Settings;
                // Only the four geometry entries in m_UserPreferenceSettingsResetList are cleared;
                // MainWindowState is not among them.
                foreach (string pName in m_UserPreferenceSettingsResetList)
                {
                    ClearSettingElement(settings, pName);
                }

                config.Save(ConfigurationSaveMode.Minimal);
                UiSettings.Default.Reload();

                Logger.Info("Resetting main window size to defaults is completed.");
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, "Failed to hard reset user preferences so it could possible work buggy.");
            }
        }

        /// <summary>
        /// Clears setting element and set its value to empty string.
        /// </summary>
        private void ClearSettingElement(SettingElementCollection settings, string settingName)
        {
            // Entries missing from the file are skipped. SerializeAs is set to String so the empty
            // inner text is stored as a plain string value.
            var element = settings.Get(settingName);
            if (element == null)
            {
                Logger.Verbose("Skipped null element {0}", settingName);
                return;
            }

            element.SerializeAs = SettingsSerializeAs.String;
            element.Value.ValueXml.InnerText = string.Empty;
        }

        /// <summary>
        ///     Opens obsolete settings layout.
        /// </summary>
        private static void RestoreSettingsFromObsoleteCompany()
        {
            try
            {
                var current = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
                // The config file's folder is the version folder, and its parent is the
                // per-application folder, which is the level the files are moved between.
                var localConfigPath = Path.GetDirectoryName(current.FilePath);
                if (string.IsNullOrEmpty(localConfigPath))
                {
                    throw new InvalidOperationException("Unable to get config path from " + current.FilePath + '.');
                }

                string configDir = Directory.GetParent(localConfigPath)?.FullName;
                if (string.IsNullOrEmpty(configDir))
                {
                    throw new InvalidOperationException("Unable to get config path from " + current.FilePath + '.');
                }

                // Builds the obsolete path by swapping the company name in the path. If the path
                // does not contain the current company name, the two paths are equal (compared
                // case-insensitively) and there is nothing to move.
                var obsoleteConfigDir = configDir.Replace(COMPANY_NAME, OBSOLETE_COMPANY_NAME);
                if (StringUtils.EqualsIgnoreCase(configDir, obsoleteConfigDir))
                {
                    Logger.Verbose("Nothing to do.");
                    return;
                }

                if (Directory.Exists(obsoleteConfigDir))
                {
                    // Moves the old layout's contents into the current folder, so the version
                    // folders they hold become siblings that Upgrade and cleanup can see.
                    DirectoryUtils.MoveFilesToDirectory(obsoleteConfigDir, configDir);
                }

                // remove layout for old executable versions
                FileUtils.DeleteQuietly(Directory.GetParent(obsoleteConfigDir)?.FullName);
            }
            catch (Exception ex)
            {
                Logger.Error("Fail restoring settings from old legacy layout: {0}", ex);
            }
        }

        #endregion

        /// <inheritdoc />
        public void CleanupAppDataLocalFolder()
        {
            UserSettingsUtils.CleanupAppDataLocalFolder(USER_SETTINGS_GROUP_NAME, VersionUtils.ProductVersion);
        }

        /// <inheritdoc />
        public void SetNormalWindowStates()
        {
            // Only Minimized becomes Normal; Normal and Maximized states are kept as stored.
            if (FilterEditorWindowState == WindowState.Minimized)
            {
                FilterEditorWindowState = WindowState.Normal;
            }

            if (MainWindowState == WindowState.Minimized)
            {
                MainWindowState = WindowState.Normal;
            }
        }

        /// <summary>
        /// Handler application exit and save settings.
        /// </summary>
        private void OnApplicationExit(object sender, ExitEventArgs e)
        {
            // Saves at shutdown through SaveSettings and its one retry.
            SaveSettings();
        }

        /// <summary>Integer application Theme Id</summary>
        private int ThemeId
        {
            get
            {
                // The theme id lives in the state service, so this class and any other reader of
                // that service see the same value.
                return m_UserPreferencesStateService.ThemeId;
            }
            set
            {
                m_UserPreferencesStateService.ThemeId = value;
            }
        }

        /// <summary>Array of setting names to reset in main window.</summary>
        private readonly List<string> m_UserPreferenceSettingsResetList = new List<string>
        {
            nameof(UiSettings.Default.MainWindowHeight),
            nameof(UiSettings.Default.MainWindowWidth),
            nameof(UiSettings.Default.MainWindowTop),
            nameof(UiSettings.Default.MainWindowLeft)
        };

        /// <summary>
        /// Publishes the language-changed and system color theme changed messages.
        /// </summary>
        private readonly TinyMessenger.ITinyMessengerHub m_Hub;

        /// Save settings
        private void SaveSettings()
        {
            try
            {
                UiSettings.Default.SaveSettings();
            }
            catch (ConfigurationErrorsException ex)
            {
                // The file name is taken from the exception or, failing that, from its inner
                // exception. If TryFixReadOnlyOrHiddenFile succeeds, the save is retried once and
                // a second failure propagates to the caller; otherwise the error is logged.
                if (!FileUtils.TryFixReadOnlyOrHiddenFile(GetFileNameFromException(ex) ?? GetFileNameFromException(ex.InnerException)))
                {
                    Logger.Error("Unexpected error has occurred while trying to save user settings: {0}", ex);
                    return;
                }

                UiSettings.Default.SaveSettings();
            }
        }

        private static string GetFileNameFromException(Exception exception)
        {
            // Returns null for anything that is not a ConfigurationErrorsException, including a
            // null inner exception.
            return (exception as ConfigurationErrorsException)?.Filename;
        }

        #region Private fields

        /// <summary>
        /// <see cref="IClientUserPreferencesStateService"/>
        /// </summary>
        private readonly IClientUserPreferencesStateService m_UserPreferencesStateService;

        /// <summary>
        /// Set by ResetToDefaults; while it is true, the main window geometry setters ignore
        /// writes.
        /// </summary>
        private bool m_IsResetSettingsInProcess = false;

        /// <summary>
        /// App resource index.
        /// </summary>
        private const int APP_RESOURCE_INDEX = 2;

        /// <summary>
        /// Maps theme id to color dictionary: 0 is light, 1 is dark, and 2 is whichever matched the
        /// system mode when the type initialized. Entry 2 is updated by OnSystemColorChanged, and
        /// the static map is shared by all instances.
        /// </summary>
        private static readonly Dictionary<int, Uri> THEME_URI_ID = new Dictionary<int, Uri>
        {
            { 0, ThemeUriLight },
            { 1, ThemeUriDark },
            { 2, ThemeUriRelevantToSystem }
        };

        /// <summary>
        /// Constant for the relative path to resource dictionaries.
        /// </summary>
        private const string RELATIVE_STYLE_PATH = @"Resources/Styles/{0}";

        /// <summary>
        /// SolleNix company name.
        /// </summary>
        private const string COMPANY_NAME = "Sollenix_Software_Ltd";

        /// <summary>
        /// Obsolete company name.
        /// </summary>
        private const string OBSOLETE_COMPANY_NAME = "Cydato_LLC";

        /// <summary>
        /// Sollenix light color theme file name
        /// </summary>
        private const string LIGHT_COLOR = "Colors.xaml";

        /// <summary>
        /// Sollenix dark color theme file name
        /// </summary>
        private const string DARK_COLOR = "ColorsDark.xaml";

        /// <summary>
        /// Last major version before version 8.
        /// </summary>
        private const int MAJOR_VERSION_BEFORE_V8 = 7;

        /// <summary>
        /// User name constant.
        /// </summary>
        private const string USER_SETTINGS_GROUP_NAME = "userSettings";
        #endregion
    }
}
