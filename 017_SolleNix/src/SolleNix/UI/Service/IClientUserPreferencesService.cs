using System;
using System.Windows;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// Main window layout, theme, language and notification flags, with upgrade and cleanup steps.
    /// </summary>
    public interface IClientUserPreferencesService
    {
        /// <summary>
        /// Registers handler for SystemThemeChanged event only once and use it for further changes.
        /// </summary>
        void MonitorSystemThemeStart();

        /// <summary>
        /// Removes handler for SystemThemeChanged event.
        /// </summary>
        void MonitorSystemThemeStop();

        /// <summary>
        /// Validates user preferences gathered from all the sources
        /// </summary>
        void ValidatePreferences();

        /// <summary>
        /// Gets or sets the main window top value.
        /// </summary>
        double MainWindowTop { get; set; }

        /// <summary>
        /// Gets or sets the main window left value.
        /// </summary>
        double MainWindowLeft { get; set; }

        /// <summary>
        /// Gets or sets the main window width value.
        /// </summary>
        double MainWindowWidth { get; set; }

        /// <summary>
        /// Gets or sets the main window height value.
        /// </summary>
        double MainWindowHeight { get; set; }

        /// <summary>
        /// Gets or sets the window state value.
        /// </summary>
        WindowState MainWindowState { get; set; }

        /// <summary>
        /// Resets user preferences to defaults
        /// </summary>
        void ResetToDefaults();

        /// <summary>
        /// Sets new Theme by ThemeId.
        /// </summary>
        /// <param name="themeId"> Theme. </param>
        void SetTheme(int themeId);
        
        /// <summary>
        /// Triggers when Theme is changed.
        /// </summary>
        event EventHandler OnThemeChanged;
        
        /// <summary>
        /// Sets preferred theme from preferences file
        /// </summary>
        void SetStoredTheme();

        /// <summary>
        /// Checks app data app directory for settings upgrade
        /// </summary>
        void CheckForSettingsUpgrade();

        /// <summary>
        /// Normalizes window values
        /// </summary>
        void SetNormalWindowStates();

        /// <summary>
        /// Remove file not needed more in AppData folder
        /// </summary>
        void CleanupAppDataLocalFolder();

        /// <summary>
        /// Gets the current application language.
        /// </summary>
        string GetLanguage();

        /// <summary>
        /// Applies language settings to the applicationI.
        /// </summary>
        void SetLanguage();

        /// <summary>
        /// Applies user settings, with different behaviour on the first run after installation.
        /// </summary>
        void SetUserSettings(bool isApplicationFirstRun);

        /// <summary>
        /// OS ads block option. Used in Stealth mode.
        /// </summary>
        bool IsBlockOsAdsEnabled { get; set; }

        /// <summary>
        /// Setting block OS ads option and change adBlockerEnabled it needs
        /// </summary>
        void SetBlockOsAdsEnabled(bool value, bool isAdBlockerEnabled);

        /// <summary>
        /// Gets or sets the show backup notification
        /// </summary>
        bool ShowBackupNotification { get; set; }

        /// <summary>
        /// Gets or sets the show vpn notification
        /// </summary>
        bool IsVpnNotificationShown { get; set; }

        /// <summary>
        /// Flags that record which one-time prompts and panels have already been shown.
        /// </summary>
        bool IsAssistantNotificationShown { get; set; }

        bool IsTrialNotificationShown { get; set; }

        bool IsSidePanelShown { get; set; }
    }
}
