namespace Sollenix.UI.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources_ru {
        
        public static string AdvancedSettingsUseLocalhostForInjectionsDescription {
            get {
                return ResourceManager.GetString("AdvancedSettingsUseLocalhostForInjectionsDescription", eVLkwLmZG9);
            }
        }
        
        public static string AdvancedSettingsUseLocalhostForInjectionsName {
            get {
                return ResourceManager.GetString("AdvancedSettingsUseLocalhostForInjectionsName", eVLkwLmZG9);
            }
        }
        
        public static string AdvancedSettingsWindowAdBlocker {
            get {
                return ResourceManager.GetString("AdvancedSettingsWindowAdBlocker", eVLkwLmZG9);
            }
        }
        
        public static string AdvancedSettingsWindowBrowsers {
            get {
                return ResourceManager.GetString("AdvancedSettingsWindowBrowsers", eVLkwLmZG9);
            }
        }
        
        public static string AdvancedSettingsWindowBrowsingSecurity {
            get {
                return ResourceManager.GetString("AdvancedSettingsWindowBrowsingSecurity", eVLkwLmZG9);
            }
        }
        
        public static string AdvancedSettingsWindowExtensions {
            get {
                return ResourceManager.GetString("AdvancedSettingsWindowExtensions", eVLkwLmZG9);
            }
        }
        
        public static string AdvancedSettingsWindowHeaderBackButton {
            get {
                return ResourceManager.GetString("AdvancedSettingsWindowHeaderBackButton", eVLkwLmZG9);
            }
        }
        
        public static string AdvancedSettingsWindowHeaderSearchBox {
            get {
                return ResourceManager.GetString("AdvancedSettingsWindowHeaderSearchBox", eVLkwLmZG9);
            }
        }
        
        public static string AdvancedSettingsWindowNetwork {
            get {
                return ResourceManager.GetString("AdvancedSettingsWindowNetwork", eVLkwLmZG9);
            }
        }
        
        public static string AdvancedSettingsWindowOwlText {
            get {
                return ResourceManager.GetString("AdvancedSettingsWindowOwlText", eVLkwLmZG9);
            }
        }
        
        public static string AdvancedSettingsWindowParentalControl {
            get {
                return ResourceManager.GetString("AdvancedSettingsWindowParentalControl", eVLkwLmZG9);
            }
        }
        
        public static string AppInitDialogFilterCountersDescription {
            get {
                return ResourceManager.GetString("AppInitDialogFilterCountersDescription", eVLkwLmZG9);
            }
        }
        
        public static string AppInitDialogFilterCountersTitle {
            get {
                return ResourceManager.GetString("AppInitDialogFilterCountersTitle", eVLkwLmZG9);
            }
        }
        
        public static string Blocked {
            get {
                return ResourceManager.GetString("Blocked", eVLkwLmZG9);
            }
        }
        
        public static string BrowserApiUserFilterChangedCaption {
            get {
                return ResourceManager.GetString("BrowserApiUserFilterChangedCaption", eVLkwLmZG9);
            }
        }
        
        public static string BrowserApiUserFilterChangedMessageRuleAdded {
            get {
                return ResourceManager.GetString("BrowserApiUserFilterChangedMessageRuleAdded", eVLkwLmZG9);
            }
        }
        
        public static string BrowserApiUserFilterChangedMessageRuleRemoved {
            get {
                return ResourceManager.GetString("BrowserApiUserFilterChangedMessageRuleRemoved", eVLkwLmZG9);
            }
        }
        
        public static string BrowserApiUserFilterChangedOpenUserFilterButtonText {
            get {
                return ResourceManager.GetString("BrowserApiUserFilterChangedOpenUserFilterButtonText", eVLkwLmZG9);
            }
        }
        
        public static string BrowserSettingsBrowserDescription {
            get {
                return ResourceManager.GetString("BrowserSettingsBrowserDescription", eVLkwLmZG9);
            }
        }
        
        public static string BrowserSettingsDesktopAppDescription {
            get {
                return ResourceManager.GetString("BrowserSettingsDesktopAppDescription", eVLkwLmZG9);
            }
        }
        
        public static string BrowserSettingsTdiWarning {
            get {
                return ResourceManager.GetString("BrowserSettingsTdiWarning", eVLkwLmZG9);
            }
        }
        
        public static string BrowserSettingsWindowsStoreAppDescription {
            get {
                return ResourceManager.GetString("BrowserSettingsWindowsStoreAppDescription", eVLkwLmZG9);
            }
        }
        
        public static string BrowsersSettingsAddBrowserButton {
            get {
                return ResourceManager.GetString("BrowsersSettingsAddBrowserButton", eVLkwLmZG9);
            }
        }
        
        public static string BrowsersSettingsDescription {
            get {
                return ResourceManager.GetString("BrowsersSettingsDescription", eVLkwLmZG9);
            }
        }
        
        public static string BrowsersSettingsItemDescriptionFormat {
            get {
                return ResourceManager.GetString("BrowsersSettingsItemDescriptionFormat", eVLkwLmZG9);
            }
        }
        
        public static string BrowsersSettingsProxyModeWarning {
            get {
                return ResourceManager.GetString("BrowsersSettingsProxyModeWarning", eVLkwLmZG9);
            }
        }
        
        public static string BrowsersSettingsRemoveButton {
            get {
                return ResourceManager.GetString("BrowsersSettingsRemoveButton", eVLkwLmZG9);
            }
        }
        
        public static string BrowsersSettingsShowAllButtonText {
            get {
                return ResourceManager.GetString("BrowsersSettingsShowAllButtonText", eVLkwLmZG9);
            }
        }
        
        public static string BrowsersSettingsShowInstalledOnlyButtonText {
            get {
                return ResourceManager.GetString("BrowsersSettingsShowInstalledOnlyButtonText", eVLkwLmZG9);
            }
        }
        
        public static string BrowsersSettingsTitle {
            get {
                return ResourceManager.GetString("BrowsersSettingsTitle", eVLkwLmZG9);
            }
        }
        
        public static string BrowsingSecuritySettingsDescription {
            get {
                return ResourceManager.GetString("BrowsingSecuritySettingsDescription", eVLkwLmZG9);
            }
        }
        
        public static string BrowsingSecuritySettingsEnableHelp {
            get {
                return ResourceManager.GetString("BrowsingSecuritySettingsEnableHelp", eVLkwLmZG9);
            }
        }
        
        public static string BrowsingSecuritySettingsEnableSound {
            get {
                return ResourceManager.GetString("BrowsingSecuritySettingsEnableSound", eVLkwLmZG9);
            }
        }
        
        public static string BrowsingSecuritySettingsEnableSoundDescription {
            get {
                return ResourceManager.GetString("BrowsingSecuritySettingsEnableSoundDescription", eVLkwLmZG9);
            }
        }
        
        public static string BrowsingSecuritySettingsEnableText {
            get {
                return ResourceManager.GetString("BrowsingSecuritySettingsEnableText", eVLkwLmZG9);
            }
        }
        
        public static string BrowsingSecuritySettingsMoreInfo {
            get {
                return ResourceManager.GetString("BrowsingSecuritySettingsMoreInfo", eVLkwLmZG9);
            }
        }
        
        public static string BrowsingSecuritySettingsNotify {
            get {
                return ResourceManager.GetString("BrowsingSecuritySettingsNotify", eVLkwLmZG9);
            }
        }
        
        public static string BrowsingSecuritySettingsNotifyDescription {
            get {
                return ResourceManager.GetString("BrowsingSecuritySettingsNotifyDescription", eVLkwLmZG9);
            }
        }
        
        public static string BrowsingSecuritySettingsPrivacyPolicyButton {
            get {
                return ResourceManager.GetString("BrowsingSecuritySettingsPrivacyPolicyButton", eVLkwLmZG9);
            }
        }
        
        public static string BrowsingSecuritySettingsTakePartInDevelopment {
            get {
                return ResourceManager.GetString("BrowsingSecuritySettingsTakePartInDevelopment", eVLkwLmZG9);
            }
        }
        
        public static string BrowsingSecuritySettingsTakePartInDevelopmentHelp {
            get {
                return ResourceManager.GetString("BrowsingSecuritySettingsTakePartInDevelopmentHelp", eVLkwLmZG9);
            }
        }
        
        public static string BrowsingSecuritySettingsTitle {
            get {
                return ResourceManager.GetString("BrowsingSecuritySettingsTitle", eVLkwLmZG9);
            }
        }
        
        public static string CancelButtonText {
            get {
                return ResourceManager.GetString("CancelButtonText", eVLkwLmZG9);
            }
        }
        
        public static string CloseButtonText {
            get {
                return ResourceManager.GetString("CloseButtonText", eVLkwLmZG9);
            }
        }
        
        public static string CustomFilterSubscriptionDialogDescriptionText {
            get {
                return ResourceManager.GetString("CustomFilterSubscriptionDialogDescriptionText", eVLkwLmZG9);
            }
        }
        
        public static string CustomFilterSubscriptionDialogTitle {
            get {
                return ResourceManager.GetString("CustomFilterSubscriptionDialogTitle", eVLkwLmZG9);
            }
        }
        
        public static string CustomUserFilterSubscriptionDialogDescriptionText {
            get {
                return ResourceManager.GetString("CustomUserFilterSubscriptionDialogDescriptionText", eVLkwLmZG9);
            }
        }
        
        public static string CustomUserFilterSubscriptionDialogDescriptionWatermark {
            get {
                return ResourceManager.GetString("CustomUserFilterSubscriptionDialogDescriptionWatermark", eVLkwLmZG9);
            }
        }
        
        public static string CustomUserFilterSubscriptionDialogEnterFilterDescription {
            get {
                return ResourceManager.GetString("CustomUserFilterSubscriptionDialogEnterFilterDescription", eVLkwLmZG9);
            }
        }
        
        public static string CustomUserFilterSubscriptionDialogEnterFilterName {
            get {
                return ResourceManager.GetString("CustomUserFilterSubscriptionDialogEnterFilterName", eVLkwLmZG9);
            }
        }
        
        public static string CustomUserFilterSubscriptionDialogNameWatermark {
            get {
                return ResourceManager.GetString("CustomUserFilterSubscriptionDialogNameWatermark", eVLkwLmZG9);
            }
        }
        
        public static string DisableAutoActivationPopupButton {
            get {
                return ResourceManager.GetString("DisableAutoActivationPopupButton", eVLkwLmZG9);
            }
        }
        
        public static string DomainValidatorError {
            get {
                return ResourceManager.GetString("DomainValidatorError", eVLkwLmZG9);
            }
        }
        
        public static string EnabledDeclensionDual {
            get {
                return ResourceManager.GetString("EnabledDeclensionDual", eVLkwLmZG9);
            }
        }
        
        public static string EnabledDeclensionPlural {
            get {
                return ResourceManager.GetString("EnabledDeclensionPlural", eVLkwLmZG9);
            }
        }
        
        public static string EnabledDeclensionSingular {
            get {
                return ResourceManager.GetString("EnabledDeclensionSingular", eVLkwLmZG9);
            }
        }
        
        public static string EnterLicenseKeyError {
            get {
                return ResourceManager.GetString("EnterLicenseKeyError", eVLkwLmZG9);
            }
        }
        
        public static string Expired {
            get {
                return ResourceManager.GetString("Expired", eVLkwLmZG9);
            }
        }
        
        public static string Extend {
            get {
                return ResourceManager.GetString("Extend", eVLkwLmZG9);
            }
        }
        
        public static string ExtendedUpdateDialogCloseButton {
            get {
                return ResourceManager.GetString("ExtendedUpdateDialogCloseButton", eVLkwLmZG9);
            }
        }
        
        public static string ExtendedUpdateDialogDescription {
            get {
                return ResourceManager.GetString("ExtendedUpdateDialogDescription", eVLkwLmZG9);
            }
        }
        
        public static string ExtendedUpdateDialogError {
            get {
                return ResourceManager.GetString("ExtendedUpdateDialogError", eVLkwLmZG9);
            }
        }
        
        public static string ExtendedUpdateDialogFiltersError {
            get {
                return ResourceManager.GetString("ExtendedUpdateDialogFiltersError", eVLkwLmZG9);
            }
        }
        
        public static string ExtendedUpdateDialogFiltersName {
            get {
                return ResourceManager.GetString("ExtendedUpdateDialogFiltersName", eVLkwLmZG9);
            }
        }
        
        public static string ExtendedUpdateDialogFiltersResult {
            get {
                return ResourceManager.GetString("ExtendedUpdateDialogFiltersResult", eVLkwLmZG9);
            }
        }
        
        public static string ExtendedUpdateDialogProgresButton {
            get {
                return ResourceManager.GetString("ExtendedUpdateDialogProgresButton", eVLkwLmZG9);
            }
        }
        
        public static string ExtendedUpdateDialogProgresDescription {
            get {
                return ResourceManager.GetString("ExtendedUpdateDialogProgresDescription", eVLkwLmZG9);
            }
        }
        
        public static string ExtendedUpdateDialogTitle {
            get {
                return ResourceManager.GetString("ExtendedUpdateDialogTitle", eVLkwLmZG9);
            }
        }
        
        public static string ExtendedUpdateDialogUpToDate {
            get {
                return ResourceManager.GetString("ExtendedUpdateDialogUpToDate", eVLkwLmZG9);
            }
        }
        
        public static string ExtendedUpdateDialogUserscriptsError {
            get {
                return ResourceManager.GetString("ExtendedUpdateDialogUserscriptsError", eVLkwLmZG9);
            }
        }
        
        public static string ExtendUpdateDialogDisabled {
            get {
                return ResourceManager.GetString("ExtendUpdateDialogDisabled", eVLkwLmZG9);
            }
        }
        
        public static string ExtensionCountDeclensionDual {
            get {
                return ResourceManager.GetString("ExtensionCountDeclensionDual", eVLkwLmZG9);
            }
        }
        
        public static string ExtensionCountDeclensionPlural {
            get {
                return ResourceManager.GetString("ExtensionCountDeclensionPlural", eVLkwLmZG9);
            }
        }
        
        public static string ExtensionCountDeclensionSingular {
            get {
                return ResourceManager.GetString("ExtensionCountDeclensionSingular", eVLkwLmZG9);
            }
        }
        
        public static string ExtensionsSettingsAddExtensionButton {
            get {
                return ResourceManager.GetString("ExtensionsSettingsAddExtensionButton", eVLkwLmZG9);
            }
        }
        
        public static string ExtensionsSettingsDescription {
            get {
                return ResourceManager.GetString("ExtensionsSettingsDescription", eVLkwLmZG9);
            }
        }
        
        public static string ExtensionsSettingsEditButton {
            get {
                return ResourceManager.GetString("ExtensionsSettingsEditButton", eVLkwLmZG9);
            }
        }
        
        public static string ExtensionsSettingsHomepageButton {
            get {
                return ResourceManager.GetString("ExtensionsSettingsHomepageButton", eVLkwLmZG9);
            }
        }
        
        public static string ExtensionsSettingsReinstallButton {
            get {
                return ResourceManager.GetString("ExtensionsSettingsReinstallButton", eVLkwLmZG9);
            }
        }
        
        public static string ExtensionsSettingsRemoveButton {
            get {
                return ResourceManager.GetString("ExtensionsSettingsRemoveButton", eVLkwLmZG9);
            }
        }
        
        public static string ExtensionsSettingsResetUsersccriptsToDefaultsButton {
            get {
                return ResourceManager.GetString("ExtensionsSettingsResetUsersccriptsToDefaultsButton", eVLkwLmZG9);
            }
        }
    }
}
