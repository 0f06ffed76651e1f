/*
 * Typed access to the installer's localized strings. Every property looks up its key through one
 * shared ResourceManager, created on first use, in the culture held by Culture. No text is cached
 * here, so each read asks the manager again.
 */
namespace Sollenix.Burn.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The installer's UI strings, read from Resources.resx for the current UI culture.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// Stays null until ResourceManager is first read.
        /// </summary>
        private static ResourceManager s_ResourceManager;

        /// <summary>
        /// The base name must match the embedded resource's manifest name: the namespace plus the
        /// file name without .resx. Otherwise no resources are found.
        /// </summary>
        public static ResourceManager ResourceManager =>
            s_ResourceManager ??= new ResourceManager("Sollenix.Burn.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// When left null, lookups use the thread's current UI culture. Once set, every property
        /// below uses this culture instead, with the usual fallback to parent and neutral cultures.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// Each property passes its own name as the key. A key missing from the resources gives
        /// null rather than an exception, so renaming only the property or only the resx entry
        /// leaves that text empty.
        /// </summary>
        public static string AnotherInstallationRun => ResourceManager.GetString("AnotherInstallationRun", Culture);

        public static string App => ResourceManager.GetString("App", Culture);

        public static string App7UsageDataDisableText => ResourceManager.GetString("App7UsageDataDisableText", Culture);

        public static string AppUsageDataDisableText => ResourceManager.GetString("AppUsageDataDisableText", Culture);

        public static string AppUsageDataPrivacyNote => ResourceManager.GetString("AppUsageDataPrivacyNote", Culture);

        public static string DiskIsFull => ResourceManager.GetString("DiskIsFull", Culture);

        /// <summary>
        /// Result captions and texts come in Fail and Success pairs, here for installation and
        /// further down for uninstallation.
        /// </summary>
        public static string InstallationResultCaptionFail => ResourceManager.GetString("InstallationResultCaptionFail", Culture);

        public static string InstallationResultCaptionSuccess => ResourceManager.GetString("InstallationResultCaptionSuccess", Culture);

        public static string InstallationResultCrashReportText => ResourceManager.GetString("InstallationResultCrashReportText", Culture);

        public static string InstallationResultErrorMessageFormat => ResourceManager.GetString("InstallationResultErrorMessageFormat", Culture);

        public static string InstallationResultTextFail => ResourceManager.GetString("InstallationResultTextFail", Culture);

        public static string InstallationResultTextSuccess => ResourceManager.GetString("InstallationResultTextSuccess", Culture);

        public static string MainWindowTitle => ResourceManager.GetString("MainWindowTitle", Culture);

        /// <summary>
        /// The key is spelled exactly as the resx entry. Renaming one without the other breaks the
        /// lookup.
        /// </summary>
        public static string MessageBoxAlredyInstalledText => ResourceManager.GetString("MessageBoxAlredyInstalledText", Culture);

        public static string MessageBoxRestartRequiredCaption => ResourceManager.GetString("MessageBoxRestartRequiredCaption", Culture);

        public static string MessageBoxRestartRequiredText => ResourceManager.GetString("MessageBoxRestartRequiredText", Culture);

        public static string MessageBoxUninstallRestartRequiredText => ResourceManager.GetString("MessageBoxUninstallRestartRequiredText", Culture);

        public static string ReportPrivacyPolicy => ResourceManager.GetString("ReportPrivacyPolicy", Culture);

        public static string ShowErrorTipsText => ResourceManager.GetString("ShowErrorTipsText", Culture);

        /// <summary>
        /// The Slide names serve as the wizard steps' display names. For example, the
        /// install-progress step returns SlideInstallProgressName and the licence step returns
        /// SlideLicenseAgreementName.
        /// </summary>
        public static string SlideInstallationSettingsName => ResourceManager.GetString("SlideInstallationSettingsName", Culture);

        public static string SlideInstallProgressName => ResourceManager.GetString("SlideInstallProgressName", Culture);

        public static string SlideLastStepName => ResourceManager.GetString("SlideLastStepName", Culture);

        public static string SlideLastStepNameUninstall => ResourceManager.GetString("SlideLastStepNameUninstall", Culture);

        public static string SlideLicenseAgreementName => ResourceManager.GetString("SlideLicenseAgreementName", Culture);

        public static string SlideRegistrationPageName => ResourceManager.GetString("SlideRegistrationPageName", Culture);

        public static string SlideUninstallBeginName => ResourceManager.GetString("SlideUninstallBeginName", Culture);

        public static string SlideUninstallProgressName => ResourceManager.GetString("SlideUninstallProgressName", Culture);

        public static string UninstallationResultCaptionFail => ResourceManager.GetString("UninstallationResultCaptionFail", Culture);

        public static string UninstallationResultCaptionSuccess => ResourceManager.GetString("UninstallationResultCaptionSuccess", Culture);

        public static string UninstallationResultTextFail => ResourceManager.GetString("UninstallationResultTextFail", Culture);

        public static string UninstallationResultTextSuccess => ResourceManager.GetString("UninstallationResultTextSuccess", Culture);

        public static string UserCancelledRightsInstallation => ResourceManager.GetString("UserCancelledRightsInstallation", Culture);

        public static string UnusualBehaviourError => ResourceManager.GetString("UnusualBehaviourError", Culture);
    }
}

