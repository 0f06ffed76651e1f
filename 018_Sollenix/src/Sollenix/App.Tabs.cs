using System.Windows;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Logging;
using Sollenix.Commons.Model.AdBlocker;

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
        /// Opens the user rules of the filter subscription type's filtering
        /// </summary>
        public static void ShowRulesEditor(int filterId, FilterSubscriptionType filterSubscriptionType) =>
            ShowRulesEditor(filterId, filterSubscriptionType == FilterSubscriptionType.Dns);

        /// <summary>
        /// Shows a page of the older main window by its view name. The Sciter main window has no
        /// pages by those names: the inner dialog closes and the main window comes to the front.
        /// </summary>
        public static void ShowView(string viewName)
        {
            Logger.Info("Show view: {0}", viewName);
            ShowInnerDialogView(null, true);
            RestoreMainWindow();
        }

        public static void ShowAdBlockRulesEditor(int filterId) => ShowRulesEditor(filterId, false);

        public static void ShowAdBlockerRulesEditor(int filterId) => ShowRulesEditor(filterId, false);
    }
}
