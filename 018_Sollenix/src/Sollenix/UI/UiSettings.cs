/*
 * Keeps the user's UI preferences as user-scoped .NET application settings. Each property stores
 * its value through the settings base's indexer under the property's own name. The
 * DefaultSettingValue text is converted to the property's type and used until a value is saved,
 * and SaveSettings writes the changes to the per-user config file. Default is the one instance the
 * program uses, so all callers read and write the same in-memory values. Window geometry comes in
 * groups of top, left, width, height and state for the main window, the filter editor, the DNS
 * filter editor and the filtering log.
 */
using System.Configuration;
using System.Windows;
using Sollenix.UI.Model;

namespace Sollenix.UI
{
    /// <summary>
    /// The user's UI preferences (window places, theme, language, shown notices), kept by .NET
    /// application settings in the user's config file (ClientUserPreferences*Service).
    /// </summary>
    public sealed class UiSettings : ApplicationSettingsBase
    {
        /// <summary>
        /// Created once on first use of the class and passed through Synchronized so that its
        /// settings access is synchronized across threads; the property has no setter, so the
        /// instance never changes.
        /// </summary>
        public static UiSettings Default { get; } = (UiSettings)Synchronized(new UiSettings());

        /// <summary>
        /// Writes the changed values to the user config file
        /// </summary>
        public void SaveSettings()
        {
            // Changes made through the setters stay in memory until this runs; a process that ends
            // without calling it loses them.
            Save();
        }

        /// <summary>
        /// The key is the property name through nameof, so renaming a property changes the key, and
        /// a value saved under the old name is no longer read. NaN is the value WPF's Window.Left
        /// and Window.Top hold when no position is set.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("NaN")]
        public double MainWindowTop
        {
            // The indexer returns object; the unboxing cast works because the settings base stores
            // the value converted to the property's declared type, double here.
            get { return (double)this[nameof(MainWindowTop)]; }
            set { this[nameof(MainWindowTop)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("NaN")]
        public double MainWindowLeft
        {
            get { return (double)this[nameof(MainWindowLeft)]; }
            set { this[nameof(MainWindowLeft)] = value; }
        }

        /// <summary>
        /// Size defaults are plain numbers: the main window starts at 1024 by 700 until a size is
        /// saved.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("1024")]
        public double MainWindowWidth
        {
            get { return (double)this[nameof(MainWindowWidth)]; }
            set { this[nameof(MainWindowWidth)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("700")]
        public double MainWindowHeight
        {
            get { return (double)this[nameof(MainWindowHeight)]; }
            set { this[nameof(MainWindowHeight)] = value; }
        }

        /// <summary>
        /// The default text Normal is converted to the WindowState member of that name.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Normal")]
        public WindowState MainWindowState
        {
            get { return (WindowState)this[nameof(MainWindowState)]; }
            set { this[nameof(MainWindowState)] = value; }
        }

        /// <summary>
        /// The filter editor keeps the same five values as the main window, with a default size of
        /// 800 by 600.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("NaN")]
        public double FilterEditorTop
        {
            get { return (double)this[nameof(FilterEditorTop)]; }
            set { this[nameof(FilterEditorTop)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("NaN")]
        public double FilterEditorLeft
        {
            get { return (double)this[nameof(FilterEditorLeft)]; }
            set { this[nameof(FilterEditorLeft)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("800")]
        public double FilterEditorWidth
        {
            get { return (double)this[nameof(FilterEditorWidth)]; }
            set { this[nameof(FilterEditorWidth)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("600")]
        public double FilterEditorHeight
        {
            get { return (double)this[nameof(FilterEditorHeight)]; }
            set { this[nameof(FilterEditorHeight)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Normal")]
        public WindowState FilterEditorState
        {
            get { return (WindowState)this[nameof(FilterEditorState)]; }
            set { this[nameof(FilterEditorState)] = value; }
        }

        /// <summary>
        /// The DNS filter editor has its own group under distinct keys, so it keeps a place and
        /// size apart from the filter editor, although both default to 800 by 600.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("NaN")]
        public double DnsFilterEditorTop
        {
            get { return (double)this[nameof(DnsFilterEditorTop)]; }
            set { this[nameof(DnsFilterEditorTop)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("NaN")]
        public double DnsFilterEditorLeft
        {
            get { return (double)this[nameof(DnsFilterEditorLeft)]; }
            set { this[nameof(DnsFilterEditorLeft)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("800")]
        public double DnsFilterEditorWidth
        {
            get { return (double)this[nameof(DnsFilterEditorWidth)]; }
            set { this[nameof(DnsFilterEditorWidth)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("600")]
        public double DnsFilterEditorHeight
        {
            get { return (double)this[nameof(DnsFilterEditorHeight)]; }
            set { this[nameof(DnsFilterEditorHeight)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Normal")]
        public WindowState DnsFilterEditorState
        {
            get { return (WindowState)this[nameof(DnsFilterEditorState)]; }
            set { this[nameof(DnsFilterEditorState)] = value; }
        }

        /// <summary>
        /// The filtering log group defaults to 1000 by 600.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("NaN")]
        public double FilteringLogTop
        {
            get { return (double)this[nameof(FilteringLogTop)]; }
            set { this[nameof(FilteringLogTop)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("NaN")]
        public double FilteringLogLeft
        {
            get { return (double)this[nameof(FilteringLogLeft)]; }
            set { this[nameof(FilteringLogLeft)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("1000")]
        public double FilteringLogWidth
        {
            get { return (double)this[nameof(FilteringLogWidth)]; }
            set { this[nameof(FilteringLogWidth)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("600")]
        public double FilteringLogHeight
        {
            get { return (double)this[nameof(FilteringLogHeight)]; }
            set { this[nameof(FilteringLogHeight)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Normal")]
        public WindowState FilteringLogState
        {
            get { return (WindowState)this[nameof(FilteringLogState)]; }
            set { this[nameof(FilteringLogState)] = value; }
        }

        /// <summary>
        /// Stored as a fraction of a width, not in pixels: for example, 0.4 of a width of 1000 is
        /// 400, and 0.4 of 800 is 320.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0.4")]
        public double FilteringLogDetailsWidthFraction
        {
            get { return (double)this[nameof(FilteringLogDetailsWidthFraction)]; }
            set { this[nameof(FilteringLogDetailsWidthFraction)] = value; }
        }

        /// <summary>
        /// String settings default to empty text, and the getter casts without converting, so a
        /// caller receives the stored string as it is.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LanguageCode
        {
            get { return (string)this[nameof(LanguageCode)]; }
            set { this[nameof(LanguageCode)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string UserEmailForSupportFeedback
        {
            get { return (string)this[nameof(UserEmailForSupportFeedback)]; }
            set { this[nameof(UserEmailForSupportFeedback)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LicenseAccountEmail
        {
            get { return (string)this[nameof(LicenseAccountEmail)]; }
            set { this[nameof(LicenseAccountEmail)] = value; }
        }

        /// <summary>
        /// The two subscription search texts are kept under separate keys, one per list.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string FilterSubscriptionSearchText
        {
            get { return (string)this[nameof(FilterSubscriptionSearchText)]; }
            set { this[nameof(FilterSubscriptionSearchText)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DnsFilterSubscriptionSearchText
        {
            get { return (string)this[nameof(DnsFilterSubscriptionSearchText)]; }
            set { this[nameof(DnsFilterSubscriptionSearchText)] = value; }
        }

        /// <summary>
        /// Bool defaults are the texts False and True, converted to bool when read.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsBlockOsAdsEnabled
        {
            get { return (bool)this[nameof(IsBlockOsAdsEnabled)]; }
            set { this[nameof(IsBlockOsAdsEnabled)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ShowBackupNotification
        {
            get { return (bool)this[nameof(ShowBackupNotification)]; }
            set { this[nameof(ShowBackupNotification)] = value; }
        }

        /// <summary>
        /// Each shown flag starts False; a flag set to True lasts beyond the process only after
        /// SaveSettings runs.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsVpnNotificationShown
        {
            get { return (bool)this[nameof(IsVpnNotificationShown)]; }
            set { this[nameof(IsVpnNotificationShown)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsAssistantNotificationShown
        {
            get { return (bool)this[nameof(IsAssistantNotificationShown)]; }
            set { this[nameof(IsAssistantNotificationShown)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsTrialNotificationShown
        {
            get { return (bool)this[nameof(IsTrialNotificationShown)]; }
            set { this[nameof(IsTrialNotificationShown)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsSidePanelShown
        {
            get { return (bool)this[nameof(IsSidePanelShown)]; }
            set { this[nameof(IsSidePanelShown)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsSettingsCollapsed
        {
            get { return (bool)this[nameof(IsSettingsCollapsed)]; }
            set { this[nameof(IsSettingsCollapsed)] = value; }
        }

        /// <summary>
        /// Defaults to True, so a config file without a saved value, such as a new one, reads True
        /// until a caller stores False and saves.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool UpgradeRequired
        {
            get { return (bool)this[nameof(UpgradeRequired)]; }
            set { this[nameof(UpgradeRequired)] = value; }
        }

        /// <summary>
        /// Kept as a plain int with no range check here, starting at 0.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int ThemeId
        {
            get { return (int)this[nameof(ThemeId)]; }
            set { this[nameof(ThemeId)] = value; }
        }

        /// <summary>
        /// Both enum settings default to their member named None, converted by name from the text.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("None")]
        public AssociatedShownType AssociatedShownType
        {
            get { return (AssociatedShownType)this[nameof(AssociatedShownType)]; }
            set { this[nameof(AssociatedShownType)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("None")]
        public AssociatedShownPartyType AssociatedShownPartyType
        {
            get { return (AssociatedShownPartyType)this[nameof(AssociatedShownPartyType)]; }
            set { this[nameof(AssociatedShownPartyType)] = value; }
        }
    }
}
