using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Sollenix.Global;
using Sollenix.Commons;
using Settings = Sollenix.UI.UiSettings;
using Sollenix.UI.Model;
using SolleNix.Utils.Cryptography;
using SolleNix.Utils.Files;
using SolleNix.Utils.Logging;
using SolleNix.Utils.Threading;
using SolleNix.Utils.UI.Wpf;
using SolleNix.Utils.Windows;

namespace Sollenix.UI
{
    /// <summary>
    /// Represents user preferences stored in application settings.
    /// </summary>
    public class UserPreferences
    {
        /// <summary>
        /// The light theme identifier.
        /// </summary>
        public const int THEME_ID_LIGHT = 0;

        /// <summary>
        /// The dark theme identifier.
        /// </summary>
        public const int THEME_ID_DARK = 1;

        /// <summary>
        /// The windows theme identifier.
        /// </summary>
        public const int THEME_ID_SYSTEM = 2;

        // ReSharper disable once StringLiteralTypo
        private static readonly string[] OldPublisherNames = { "Northbay_Works", "Bluefin_Apps_Co" };

        private static readonly RegistryMonitor ThemeMonitor = new RegistryMonitor(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Themes\Personalize");
        /// <summary>
        /// Keys are the THEME_ID values that are also stored in settings, so their numbers must
        /// stay the same. The system entry is fixed when the type is initialised and is replaced
        /// only by OnSystemThemeChanged. An id missing from this map is stored but changes nothing
        /// on screen.
        /// </summary>
        private static readonly Dictionary<int, Uri> ThemeUris = new Dictionary<int, Uri>
        {
            {THEME_ID_LIGHT, new Uri(@"Resources/Styles/Colors.xaml", UriKind.Relative)},
            {THEME_ID_DARK, new Uri(@"Resources/Styles/ColorsDark.xaml", UriKind.Relative) },
            {THEME_ID_SYSTEM, SystemTheme }
        };

        /// <summary>
        /// Start monitoring system theme
        /// </summary>
        public static void MonitorSystemThemeStart()
        {
            // Subscribe before Start so a change reported right after Start is handled. Calling
            // Start twice without Stop adds the handler twice, and each change then reapplies the
            // theme twice.
            ThemeMonitor.RegChanged += OnSystemThemeChanged;
            ThemeMonitor.Start();
        }

        /// <summary>
        /// Stop monitoring system theme
        /// </summary>
        public static void MonitorSystemThemeStop()
        {
            // Unsubscribe first so a change reported during Stop no longer reapplies the theme.
            ThemeMonitor.RegChanged -= OnSystemThemeChanged;
            ThemeMonitor.Stop();
        }

        /// <summary>
        /// OnSystemThemeChanged event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void OnSystemThemeChanged(object sender, EventArgs e)
        {
            Logger.Info("System color theme has been changed");
            // Refresh the cached system entry before reapplying, otherwise SetTheme would reload
            // the dictionary chosen at startup. The reapply runs for whatever ThemeId is stored,
            // not only for the system theme.
            ThemeUris[THEME_ID_SYSTEM] = SystemTheme;
            ThemeChangeScheduled();
        }

        /// <summary>
        /// A new Uri is built on each read, chosen by the current system light mode.
        /// </summary>
        private static Uri SystemTheme
        {
            get
            {
                return SystemUtils.IsLightMode ? LightTheme : DarkTheme;
            }
        }

        private static Uri LightTheme => new Uri(@"Resources/Styles/Colors.xaml", UriKind.Relative);

        private static Uri DarkTheme => new Uri(@"Resources/Styles/ColorsDark.xaml", UriKind.Relative);

        /// <summary>
        /// Gets the setting file.
        /// </summary>
        public static string SettingFile { get; private set; }

        /// <summary>
        /// The system-following theme is kept only on Windows 10. Elsewhere the stored id falls
        /// back to light and is saved at once, so the fallback survives a crash. It is then applied
        /// immediately and again a second later.
        /// </summary>
        private static void ValidateThemeId()
        {
            if (!SolleNix.Utils.Windows.WindowsTools.IsWindows10 && ThemeId == THEME_ID_SYSTEM)
            {
                Logger.Info("Setting default light theme");
                ThemeId = THEME_ID_LIGHT;

                Settings.Default.Save();

                SetThemeScheduled();
            }
        }

        /// <summary>
        /// Validates the preferences.
        /// </summary>
        public static void ValidatePreferences()
        {
            try
            {
                // This is the first settings read here, so a corrupt user settings file can
                // already throw from this line into the catch below. On failure SettingFile keeps
                // its earlier value.
                ValidateThemeId();

                // try to get file path
                // generate exception if XML is incorrect
                SettingFile = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath;
            }
            catch (Exception e)
            {
                Logger.Warn("Settings was corrupted save default");

                // Only a ConfigurationErrorsException carries a file name. For any other
                // exception, or when the named file is gone, nothing is deleted or reset.
                string lastEx = GetInnermostUnknownConte(e);
                if (string.IsNullOrEmpty(lastEx) || !File.Exists(lastEx))
                {
                    return;
                }

                // corrupted config file
                var settingsFile = new FileInfo(lastEx);

                // we must delete this file due to otherwise inability of XmlReader to read settings at startup
                var directory = settingsFile.Directory;
                if (directory != null)
                {
                    // Create the watcher before deleting so a deletion that finishes late is still
                    // seen. If the file still exists right after Delete, for example while another
                    // handle keeps it open, WaitForChanged blocks with no timeout until the
                    // deletion is reported.
                    var watcher = new FileSystemWatcher(directory.FullName, settingsFile.Name);
                    System.IO.File.Delete(lastEx);
                    if (System.IO.File.Exists(lastEx))
                    {
                        watcher.WaitForChanged(WatcherChangeTypes.Deleted);
                    }
                }

                // Reset brings the store back to default values, and Reload then drops values
                // already cached in Settings.Default, so later reads see those defaults instead of
                // the corrupt ones.
                Settings.Default.Reset();

                // save to appropriate directory
                Settings.Default.Reload();
            }
        }

        #region get inner exception of outer exceptions

        /// <summary>
        /// Gets the innermost unknown conte.
        /// </summary>
        /// <param name="outerException">The outer exception.</param>
        /// <returns></returns>
        private static string GetInnermostUnknownConte(Exception outerException)
        {
            // A null result also comes from a ConfigurationErrorsException that names no file.
            var exception = outerException as ConfigurationErrorsException;

            return exception != null ? exception.Filename : null;
        }

        #endregion

        #region Instance preferences

        /// <summary>
        /// Restores minimized window states to normal and saves settings on application exit.
        /// </summary>
        public UserPreferences()
        {
            // A window reopened minimized would not be visible, so minimized states restart as
            // Normal. Normal is also the state in which the size setters store values.
            if (FilterEditorWindowState == WindowState.Minimized)
                FilterEditorWindowState = WindowState.Normal;

            if (FilteringLogWindowState == WindowState.Minimized)
                FilteringLogWindowState = WindowState.Normal;

            if (MainWindowState == WindowState.Minimized)
                MainWindowState = WindowState.Normal;

            // Requires a running WPF Application. Every instance adds its own Exit handler, which
            // keeps the instance alive until exit and saves once per instance.
            Application.Current.Exit += CurrentAppExit;
        }

        /// <summary>
        /// Handles the current app on Exit event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ExitEventArgs"/> instance containing the event data.</param>
        void CurrentAppExit(object sender, ExitEventArgs e)
        {
            Settings.Default.Save();
        }
        #endregion

        #region View parameters

        /// <summary>
        /// Gets or sets the top of the main window.
        /// </summary>
        /// <value>
        /// The main window top.
        /// </value>
        public double MainWindowTop
        {
            get
            {
                // A top beyond 90% of the virtual screen height, or a negative one, becomes NaN,
                // which WPF treats as unset and places the window itself. With a height of 1080
                // the limit is 972, so a stored 1000 becomes NaN. The getter writes the NaN back,
                // so the reset is kept on the next save. NaN fails both comparisons and is
                // returned as is.
                if (Settings.Default.MainWindowTop > SystemParameters.VirtualScreenHeight * 0.9)
                    Settings.Default.MainWindowTop = double.NaN;

                if (Settings.Default.MainWindowTop < 0)
                    Settings.Default.MainWindowTop = double.NaN;

                return Settings.Default.MainWindowTop;
            }
            set { Settings.Default.MainWindowTop = value; }
        }

        /// <summary>
        /// Gets or sets the left of the main window.
        /// </summary>
        /// <value>
        /// The main window left.
        /// </value>
        public double MainWindowLeft
        {
            get
            {
                // Same rule as MainWindowTop, measured against the virtual screen width. With a
                // width of 1920 the limit is 1728.
                if (Settings.Default.MainWindowLeft > SystemParameters.VirtualScreenWidth * 0.9)
                    Settings.Default.MainWindowLeft = double.NaN;

                if (Settings.Default.MainWindowLeft < 0)
                    Settings.Default.MainWindowLeft = double.NaN;

                return Settings.Default.MainWindowLeft;
            }
            set { Settings.Default.MainWindowLeft = value; }
        }

        /// <summary>
        /// Gets or sets the height of the main window.
        /// </summary>
        /// <value>
        /// The height of the main window.
        /// </value>
        public double MainWindowHeight
        {
            // The height is capped at the virtual screen height minus 50. With 1080, a stored 1200
            // is returned as 1030, while the stored value stays unchanged. The setter ignores
            // values unless the window is Normal, so the restore size survives maximizing.
            get { return Math.Min(Settings.Default.MainWindowHeight, SystemParameters.VirtualScreenHeight - 50); }
            set
            {
                if (MainWindowState == WindowState.Normal)
                    Settings.Default.MainWindowHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of the main window.
        /// </summary>
        /// <value>
        /// The width of the main window.
        /// </value>
        public double MainWindowWidth
        {
            // The width is capped at the virtual screen width minus 50, so 1920 gives at most
            // 1870. Values set while not Normal are ignored.
            get { return Math.Min(Settings.Default.MainWindowWidth, SystemParameters.VirtualScreenWidth - 50); }
            set
            {
                if (MainWindowState == WindowState.Normal)
                    Settings.Default.MainWindowWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the state of the main window.
        /// </summary>
        /// <value>
        /// The state of the main window.
        /// </value>
        public WindowState MainWindowState
        {
            get { return Settings.Default.MainWindowState; }
            set { Settings.Default.MainWindowState = value; }
        }

        /// <summary>
        /// Gets or sets the filter editor window top.
        /// </summary>
        /// <value>
        /// The filter editor window top.
        /// </value>
        public double FilterEditorWindowTop
        {
            get
            {
                // Same rule as MainWindowTop.
                if (Settings.Default.FilterEditorTop > SystemParameters.VirtualScreenHeight * 0.9)
                    Settings.Default.FilterEditorTop = double.NaN;

                if (Settings.Default.FilterEditorTop < 0)
                    Settings.Default.FilterEditorTop = double.NaN;

                return Settings.Default.FilterEditorTop;
            }
            set { Settings.Default.FilterEditorTop = value; }
        }

        /// <summary>
        /// Gets or sets the filter editor window left.
        /// </summary>
        /// <value>
        /// The filter editor window left.
        /// </value>
        public double FilterEditorWindowLeft
        {
            get
            {
                // Same rule as MainWindowLeft.
                if (Settings.Default.FilterEditorLeft > SystemParameters.VirtualScreenWidth * 0.9)
                    Settings.Default.FilterEditorLeft = double.NaN;

                if (Settings.Default.FilterEditorLeft < 0)
                    Settings.Default.FilterEditorLeft = double.NaN;

                return Settings.Default.FilterEditorLeft;
            }
            set { Settings.Default.FilterEditorLeft = value; }
        }

        /// <summary>
        /// Gets or sets the filter editor window height.
        /// </summary>
        /// <value>
        /// The filter editor window height.
        /// </value>
        public double FilterEditorWindowHeight
        {
            get { return Math.Min(Settings.Default.FilterEditorHeight, SystemParameters.VirtualScreenHeight - 50); }
            set
            {
                if (FilterEditorWindowState == WindowState.Normal)
                    Settings.Default.FilterEditorHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets the filter editor window width.
        /// </summary>
        /// <value>
        /// The filter editor window width.
        /// </value>
        public double FilterEditorWindowWidth
        {
            get { return Math.Min(Settings.Default.FilterEditorWidth, SystemParameters.VirtualScreenWidth - 50); }
            set
            {
                if (FilterEditorWindowState == WindowState.Normal)
                    Settings.Default.FilterEditorWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the state of the filter editor window.
        /// </summary>
        /// <value>
        /// The state of the filter editor window.
        /// </value>
        public WindowState FilterEditorWindowState
        {
            get { return Settings.Default.FilterEditorState; }
            set { Settings.Default.FilterEditorState = value; }
        }

        /// <summary>
        /// Gets or sets the top of the DNS filter editor window.
        /// </summary>
        /// <value>
        /// The top of the DNS filter editor window.
        /// </value>
        public double DnsFilterEditorWindowTop
        {
            get
            {
                // Same rule as MainWindowTop.
                if (Settings.Default.DnsFilterEditorTop > SystemParameters.VirtualScreenHeight * 0.9)
                    Settings.Default.DnsFilterEditorTop = double.NaN;

                if (Settings.Default.DnsFilterEditorTop < 0)
                    Settings.Default.DnsFilterEditorTop = double.NaN;

                return Settings.Default.DnsFilterEditorTop;
            }
            set { Settings.Default.DnsFilterEditorTop = value; }
        }

        /// <summary>
        /// Gets or sets the left of the DNS filter editor window.
        /// </summary>
        /// <value>
        /// The left of the DNS filter editor window.
        /// </value>
        public double DnsFilterEditorWindowLeft
        {
            get
            {
                // Same rule as MainWindowLeft.
                if (Settings.Default.DnsFilterEditorLeft > SystemParameters.VirtualScreenWidth * 0.9)
                    Settings.Default.DnsFilterEditorLeft = double.NaN;

                if (Settings.Default.DnsFilterEditorLeft < 0)
                    Settings.Default.DnsFilterEditorLeft = double.NaN;

                return Settings.Default.DnsFilterEditorLeft;
            }
            set { Settings.Default.DnsFilterEditorLeft = value; }
        }

        /// <summary>
        /// Gets or sets the height of the DNS filter editor window.
        /// </summary>
        /// <value>
        /// The height of the DNS filter editor window.
        /// </value>
        public double DnsFilterEditorWindowHeight
        {
            get { return Math.Min(Settings.Default.DnsFilterEditorHeight, SystemParameters.VirtualScreenHeight - 50); }
            set
            {
                if (DnsFilterEditorWindowState == WindowState.Normal)
                    Settings.Default.DnsFilterEditorHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of the DNS filter editor window.
        /// </summary>
        /// <value>
        /// The width of the DNS filter editor window.
        /// </value>
        public double DnsFilterEditorWindowWidth
        {
            get { return Math.Min(Settings.Default.DnsFilterEditorWidth, SystemParameters.VirtualScreenWidth - 50); }
            set
            {
                if (DnsFilterEditorWindowState == WindowState.Normal)
                    Settings.Default.DnsFilterEditorWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the state of the DNS filter editor window.
        /// </summary>
        /// <value>
        /// The state of the DNS filter editor window.
        /// </value>
        public WindowState DnsFilterEditorWindowState
        {
            get { return Settings.Default.DnsFilterEditorState; }
            set { Settings.Default.DnsFilterEditorState = value; }
        }

        /// <summary>
        /// Gets or sets the top.
        /// </summary>
        /// <value>
        /// The top.
        /// </value>
        public double FilteringLogWindowTop
        {
            get
            {
                // Same rule as MainWindowTop.
                if (Settings.Default.FilteringLogTop > SystemParameters.VirtualScreenHeight * 0.9)
                    Settings.Default.FilteringLogTop = double.NaN;

                if (Settings.Default.FilteringLogTop < 0)
                    Settings.Default.FilteringLogTop = double.NaN;

                return Settings.Default.FilteringLogTop;
            }
            set { Settings.Default.FilteringLogTop = value; }
        }

        /// <summary>
        /// Resets to defaults.
        /// </summary>
        public static void ResetToDefaults()
        {
            // Reset returns every value to its default. ValidateThemeId then applies the Windows
            // 10 rule again in case the default id is the system one.
            Settings.Default.Reset();
            ValidateThemeId();
        }

        /// <summary>
        /// Gets or sets the left.
        /// </summary>
        /// <value>
        /// The left.
        /// </value>
        public double FilteringLogWindowLeft
        {
            get
            {
                // Here only the upper bound applies, with >=, and a negative left is returned as
                // stored.
                if (Settings.Default.FilteringLogLeft >= SystemParameters.VirtualScreenWidth * 0.9)
                    Settings.Default.FilteringLogLeft = double.NaN;

                return Settings.Default.FilteringLogLeft;
            }
            set { Settings.Default.FilteringLogLeft = value; }
        }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        public double FilteringLogWindowHeight
        {
            get { return Math.Min(Settings.Default.FilteringLogHeight, SystemParameters.VirtualScreenHeight - 50); }
            set
            {
                if (FilteringLogWindowState == WindowState.Normal)
                    Settings.Default.FilteringLogHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        public double FilteringLogWindowWidth
        {
            get { return Math.Min(Settings.Default.FilteringLogWidth, SystemParameters.VirtualScreenWidth - 50); }
            set
            {
                if (FilteringLogWindowState == WindowState.Normal)
                    Settings.Default.FilteringLogWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the FilteringLogDetailsWidthFraction.
        /// </summary>
        public static double FilteringLogDetailsWidthFraction
        {
            get { return Settings.Default.FilteringLogDetailsWidthFraction; }
            set { Settings.Default.FilteringLogDetailsWidthFraction = value; }
        }

        /// <summary>
        /// Gets or sets the AssociatedShownType.
        /// </summary>
        public static AssociatedShownType AssociatedShownType
        {
            get { return Settings.Default.AssociatedShownType; }
            set { Settings.Default.AssociatedShownType = value; }
        }

        /// <summary>
        /// Gets or sets the AssociatedShownPartyType.
        /// </summary>
        public static AssociatedShownPartyType AssociatedShownPartyType
        {
            get { return Settings.Default.AssociatedShownPartyType; }
            set { Settings.Default.AssociatedShownPartyType = value; }
        }

        /// <summary>
        /// Gets or sets search text for filter subscription in common filter.
        /// </summary>
        public static string FilterSubscriptionSearchText
        {
            get { return Settings.Default.FilterSubscriptionSearchText; }
            set { Settings.Default.FilterSubscriptionSearchText = value; }
        }

        /// <summary>
        /// Gets or sets search text for filter subscription in DNS filter.
        /// </summary>
        public static string DnsFilterSubscriptionSearchText
        {
            get { return Settings.Default.DnsFilterSubscriptionSearchText; }
            set { Settings.Default.DnsFilterSubscriptionSearchText = value; }
        }

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        /// <value>
        /// The state.
        /// </value>
        public WindowState FilteringLogWindowState
        {
            get { return Settings.Default.FilteringLogState; }
            set { Settings.Default.FilteringLogState = value; }
        }

        /// <summary>
        /// Gets or sets the theme id.
        /// </summary>
        public static int ThemeId
        {
            get { return Settings.Default.ThemeId; }
            private set { Settings.Default.ThemeId = value; }
        }

        /// <summary>
        /// Gets effective theme id based on <see cref="ThemeId"/> and the system light mode value
        /// </summary>
        public static int ColorThemeId
        {
            get
            {
                // The system id is resolved on every read, independently of the cached system
                // entry in ThemeUris.
                var themeId = UserPreferences.ThemeId;

                if (themeId != THEME_ID_SYSTEM)
                {
                    return themeId;
                }

                if (SystemUtils.IsLightMode)
                {
                    return THEME_ID_LIGHT;
                }

                return THEME_ID_DARK;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is settings collapsed.
        /// </summary>
        public static bool IsSettingsCollapsed
        {
            get { return Settings.Default.IsSettingsCollapsed; }
            set { Settings.Default.IsSettingsCollapsed = value; }
        }

        /// <summary>
        /// Sets the theme.
        /// </summary>
        /// <param name="themeId">The theme id.</param>
        public static void SetTheme(int themeId)
        {
            // The id is stored before the UI thread work runs, even when it has no entry in
            // ThemeUris. It is not saved here; it is written on the next Save, for example at
            // exit.
            ThemeId = themeId;

            WpfUtils.RunOnUiThread(() =>
            {
                // The theme dictionary must be the third merged dictionary in the application
                // resources. With fewer than three, this indexer throws.
                var dictionary = Application.Current.Resources.MergedDictionaries[2];

                Uri themeUri;
                if (ThemeUris.TryGetValue(themeId, out themeUri))
                {
                    Logger.Verbose("Application theme id is {0}", themeId);

                    dictionary.Source = themeUri;

                    // Copy the handler to a local so an unsubscribe between the null check and the
                    // call cannot leave it null. The sender is null because the event is static.
                    var handler = OnThemeChanged;

                    if (handler != null)
                    {
                        handler(null, EventArgs.Empty);
                    }
                }
                else
                {
                    Logger.Warn("Couldn't get application theme, id is {0}", themeId);
                }
            }, true, true, DispatcherPriority.Normal);
        }

        /// <summary>
        /// Gets or sets the OnThemeChanged event.
        /// </summary>
        public static event EventHandler OnThemeChanged;

        private static void ThemeChangeScheduled()
        {
            SetTheme(ThemeId);
        }

        /// <summary>
        /// Set application theme with delay
        /// </summary>
        public static void SetThemeScheduled()
        {
            // The theme is applied now and again after one second. The delayed call reads ThemeId
            // at that moment, so a change made in between wins.
            ThemeChangeScheduled();
            ThreadingUtils.Delay(() => ThemeChangeScheduled(), TimeSpan.FromSeconds(1.0));
        }

        /// <summary>
        /// Checks for settings upgrade.
        /// </summary>
        public static void CheckForSettingsUpgrade()
        {

            try
            {
                // The order matters. Old publisher folders are first moved under the current
                // application folder so Upgrade can find the previous version's values there.
                // Other version folders are removed only after Upgrade has read them.
                // UpgradeRequired is cleared and saved last, so any failure before that leaves the
                // stored flag set and the upgrade runs again on the next start.
                if (Settings.Default.UpgradeRequired)
                {
                    Logger.Info("Need to upgrade settings.");

                    RestoreOldApplicationSettings();

                    Settings.Default.Upgrade();

                    CleanupOldApplicationSettings();

                    // Cleared only after both moves and Upgrade succeeded or were logged.
                    Settings.Default.UpgradeRequired = false;
                    Settings.Default.Save();

                    Logger.Info("Application settings successfully upgraded.");
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, and startup continues with the settings as loaded.
                Logger.Error("Error on upgrade settings: {0}.", ex);
            }

        }

        /// <summary>
        /// Moves settings left under old publisher names to the current settings folder.
        /// </summary>
        private static void RestoreOldApplicationSettings()
        {
            try
            {
                // The user file lives in a version folder under a per-application folder. Here
                // path is the version folder and directoryName its parent.
                var configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);

                var path = Path.GetDirectoryName(configuration.FilePath);
                if (string.IsNullOrEmpty(path))
                {
                    throw new InvalidOperationException($"Can't get directory path from: {configuration.FilePath}.");
                }

                string directoryName = Directory.GetParent(path).FullName;

                foreach (var publisherName in OldPublisherNames)
                {
                    string oldPath = directoryName.Replace("Bluefin_Apps_Corp", publisherName);

                    if (Directory.Exists(oldPath))
                    {
                        DirectoryUtils.MoveFilesToDirectory(oldPath, directoryName);
                    }

                    // The old publisher's folder is removed whether or not it held settings.
                    FileUtils.DeleteQuietly(Directory.GetParent(oldPath).FullName);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error when trying to restore old application settings: {0}.", ex);
            }
        }

        /// <summary>
        /// Removes settings folders of previous versions.
        /// </summary>
        private static void CleanupOldApplicationSettings()
        {
            try
            {
                var configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);

                string settingsDirectory = Path.GetDirectoryName(configuration.FilePath);

                if (string.IsNullOrEmpty(settingsDirectory))
                {
                    throw new InvalidOperationException($"Can't get directory path from: {configuration.FilePath}.");
                }

                string currentFolderName = Path.GetFileName(settingsDirectory);

                // Every subdirectory at any depth under the application folder is deleted unless
                // its full path ends with the current version folder's name. Files directly in the
                // application folder are not touched.
                foreach (var oldSettingsFolder in Directory.GetDirectories(Directory.GetParent(settingsDirectory).FullName, "*.*", SearchOption.AllDirectories)
                    .Where(directory => !directory.EndsWith(currentFolderName)))
                {
                    FileUtils.DeleteQuietly(oldSettingsFolder);
                }
            }
            catch (DirectoryNotFoundException)
            {
                // ignore
            }
            catch (Exception ex)
            {
                Logger.Error("Error when trying cleanup old application settings: {0}.", ex);
            }

        }

        /// <summary>
        /// Gets or sets the e-mail the user left for support feedback.
        /// </summary>
        public static string UserEmailForSupportFeedback
        {
            // The stored value is ciphertext. Encrypt and Decrypt must use the same key, or
            // e-mails saved earlier can no longer be read.
            get { return Decrypt(Settings.Default.UserEmailForSupportFeedback); }
            set
            {
                string encryptedValue = Encrypt(value);
                Settings.Default.UserEmailForSupportFeedback = encryptedValue;
            }
        }

        /// <summary>
        /// Gets or sets the e-mail of the license account.
        /// </summary>
        public static string LicenseAccountEmail
        {
            get { return Decrypt(Settings.Default.LicenseAccountEmail); }
            set
            {
                // Same storage rule as UserEmailForSupportFeedback: only the encrypted text is
                // kept in settings.
                string initializationVector = Encrypt(value);
                Settings.Default.LicenseAccountEmail = initializationVector;
            }
        }

        /// <summary>
        /// Encrypts the specified data string.
        /// </summary>
        /// <param name="dataString">The data string.</param>
        /// <returns>String that represents encrypted data.</returns>
        private static string Encrypt(string dataString)
        {
            // Must match the key in Decrypt. Values saved under one key cannot be decrypted with
            // another.
            const string encryptString = "ENCRYPTION_KEY_PLACEHOLDER";

            return AesCrypt.Encrypt(dataString, encryptString);
        }

        /// <summary>
        /// Decrypts the specified data string.
        /// </summary>
        /// <param name="dataString">The data string.</param>
        /// <returns>String that represents decrypted data.</returns>
        private static string Decrypt(string dataString)
        {
            const string encryptString = "ENCRYPTION_KEY_PLACEHOLDER";

            return AesCrypt.Decrypt(dataString, encryptString);
        }

        #endregion
    }
}
