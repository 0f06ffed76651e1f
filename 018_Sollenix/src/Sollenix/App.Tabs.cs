using System.Windows;
using SolleNix.Sciter.Types;

namespace Sollenix
{
    /// <summary>
    /// The older pure-WPF screens' names for the main window's pages, pointed at the routes of
    /// the Sciter main window that replaced them.
    /// </summary>
    public partial class App
    {
        /// <summary>
        /// Gets the main window
        /// </summary>
        public static Window MainAppWindow => Current?.MainWindow;

        public static void ShowSummaryView() => OpenTab(RouteName.Home);

        /// <summary>
        /// Opens the About page; the flag (every caller passes false) has no counterpart among the routes.
        /// </summary>
        public static void ShowAboutTab(bool flag) => OpenTab(RouteName.SettingsAbout);

        public static void ShowAboutView() => OpenTab(RouteName.SettingsAbout);

        public static void ShowAboutDialog() => OpenTab(RouteName.SettingsAbout);

        /// <summary>
        /// Opens the licence page (activation); the flag (every caller passes false) has no counterpart among the routes.
        /// </summary>
        public static void ShowActivateView(bool flag) => OpenTab(RouteName.SettingsLicense);

        public static void ShowLicenseDialog() => OpenTab(RouteName.SettingsLicense);

        /// <summary>
        /// The trial is extended from the licence page.
        /// </summary>
        public static void ExtendTrial() => OpenTab(RouteName.SettingsLicense);

        public static void ShowSupport() => OpenTab(RouteName.SettingsSupport);

        /// <summary>
        /// Opens the settings; the older window's page name has no route of its own.
        /// </summary>
        public static void ShowSettingsTab(string tabName) => OpenTab(RouteName.Settings);

        /// <summary>
        /// Opens the user rules of the DNS or the ad-blocking filtering; the filter id has no
        /// counterpart among the routes.
        /// </summary>
        public static void ShowRulesEditor(int filterId, bool isDns) =>
            OpenTab(isDns ? RouteName.ProtectionDnsUserRules : RouteName.ProtectionAdBlockingUserRules);

        public static void ShowAdBlockRulesEditor(int filterId) => ShowRulesEditor(filterId, false);

        public static void ShowAdBlockerRulesEditor(int filterId) => ShowRulesEditor(filterId, false);
    }
}
