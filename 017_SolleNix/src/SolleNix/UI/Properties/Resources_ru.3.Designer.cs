namespace Sollenix.UI.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources_ru {

        public static string FilteringLogSourceHeader {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("FilteringLogSourceHeader", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogThirdPartyCheckBox {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("FilteringLogThirdPartyCheckBox", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogTitle {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("FilteringLogTitle", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogTypeHeader {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("FilteringLogTypeHeader", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogWhitelistedCheckBox {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("FilteringLogWhitelistedCheckBox", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogWindowBlockTypeParental {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("FilteringLogWindowBlockTypeParental", eVLkwLmZG9)));
            }
        }
        
        public static string FilterNameValidationError {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("FilterNameValidationError", eVLkwLmZG9)));
            }
        }
        
        public static string FiltersAutomaticalyActivatedPopupContent {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("FiltersAutomaticalyActivatedPopupContent", eVLkwLmZG9)));
            }
        }
        
        public static string FilterSubscriptionDialogAddCustomButton {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("FilterSubscriptionDialogAddCustomButton", eVLkwLmZG9)));
            }
        }
        
        public static string FilterSubscriptionDialogAddCustomTextButton {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("FilterSubscriptionDialogAddCustomTextButton", eVLkwLmZG9)));
            }
        }
        
        public static string FilterSubscriptionDialogSearchWatermark {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("FilterSubscriptionDialogSearchWatermark", eVLkwLmZG9)));
            }
        }
        
        public static string FilterSubscriptionsDialogAddSelectedButton {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("FilterSubscriptionsDialogAddSelectedButton", eVLkwLmZG9)));
            }
        }
        
        public static string FilterSubscriptionsDialogHomepage {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("FilterSubscriptionsDialogHomepage", eVLkwLmZG9)));
            }
        }
        
        public static string FilterSubscriptionsDialogTitle {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("FilterSubscriptionsDialogTitle", eVLkwLmZG9)));
            }
        }
        
        public static string FilterSubscriptionsDownloadingProgressButton {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("FilterSubscriptionsDownloadingProgressButton", eVLkwLmZG9)));
            }
        }
        
        public static string FilterSubscriptionsDownloadingProgressDescription {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("FilterSubscriptionsDownloadingProgressDescription", eVLkwLmZG9)));
            }
        }
        
        public static string FilterSubscriptionsDownloadingProgressHeader {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("FilterSubscriptionsDownloadingProgressHeader", eVLkwLmZG9)));
            }
        }
        
        public static string FormatDayDeclensionDual {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("FormatDayDeclensionDual", eVLkwLmZG9)));
            }
        }
        
        public static string FormatDayDeclensionPlural {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("FormatDayDeclensionPlural", eVLkwLmZG9)));
            }
        }
        
        public static string FormatDayDeclensionSingular {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("FormatDayDeclensionSingular", eVLkwLmZG9)));
            }
        }
        
        public static string FormatHourDeclensionDual {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("FormatHourDeclensionDual", eVLkwLmZG9)));
            }
        }
        
        public static string FormatHourDeclensionPlural {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("FormatHourDeclensionPlural", eVLkwLmZG9)));
            }
        }
        
        public static string FormatHourDeclensionSingular {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("FormatHourDeclensionSingular", eVLkwLmZG9)));
            }
        }
        
        public static string FormatMinuteDeclensionDual {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("FormatMinuteDeclensionDual", eVLkwLmZG9)));
            }
        }
        
        public static string FormatMinuteDeclensionPlural {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("FormatMinuteDeclensionPlural", eVLkwLmZG9)));
            }
        }
        
        public static string FormatMinuteDeclensionSingular {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("FormatMinuteDeclensionSingular", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralFilteringLogDetails {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralFilteringLogDetails", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsSollenixHttpProxy {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsSollenixHttpProxy", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsSollenixHttpProxyHelp {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsSollenixHttpProxyHelp", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsAutomaticallyFilterTraffic {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsAutomaticallyFilterTraffic", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsAutomaticallyFilterTrafficHelp {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsAutomaticallyFilterTrafficHelp", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsBetaChannel {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsBetaChannel", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsBetaChannelHelp {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsBetaChannelHelp", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsExportSettingsButtonText {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsExportSettingsButtonText", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsFilteringSettingsTitle {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsFilteringSettingsTitle", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsHttpPortHelp {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsHttpPortHelp", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsHttpsProtocol {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsHttpsProtocol", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsHttpsProtocolHelp {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsHttpsProtocolHelp", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsIgnoreEvCertificates {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsIgnoreEvCertificates", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsIgnoreEvCertificatesHelp {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsIgnoreEvCertificatesHelp", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsImportSettingsButtonText {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsImportSettingsButtonText", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsImportSettingsDescription {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsImportSettingsDescription", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsImportSettingsVersionGreater {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsImportSettingsVersionGreater", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsImportSettingsVersionOlder {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsImportSettingsVersionOlder", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsLanguage {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsLanguage", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsLanguageHelp {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsLanguageHelp", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsLaunchSollenix {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsLaunchSollenix", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsLaunchAtStartuplHelp {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsLaunchAtStartuplHelp", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsManageHttpsExclusionsButton {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsManageHttpsExclusionsButton", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsManualProxy {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsManualProxy", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsManualProxyHelp {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsManualProxyHelp", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsNoProxy {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsNoProxy", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsNoProxyHelp {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsNoProxyHelp", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsOpenSettingsFilter {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsOpenSettingsFilter", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsPasswordTextBox {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsPasswordTextBox", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsPortTextBox {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsPortTextBox", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsProxyAuthorizationDescription {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsProxyAuthorizationDescription", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsProxyServerTextBox {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsProxyServerTextBox", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsProxySettingsTitle {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsProxySettingsTitle", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsReinstallCertificateButtonText {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsReinstallCertificateButtonText", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsSilentUpdates {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsSilentUpdates", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsSilentUpdatesHelp {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsSilentUpdatesHelp", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsTestProxyButton {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsTestProxyButton", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsTitle {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsTitle", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsUpdateSettingsTitle {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsUpdateSettingsTitle", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsUserNameTextBox {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsUserNameTextBox", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsUseSystemProxySettings {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsUseSystemProxySettings", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsUseSystemProxySettingsHelp {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsUseSystemProxySettingsHelp", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsWfpDriver {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsWfpDriver", eVLkwLmZG9)));
            }
        }
        
        public static string GeneralSettingsWfpDriverHelp {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("GeneralSettingsWfpDriverHelp", eVLkwLmZG9)));
            }
        }
        
        public static string HttpsExclusionsDialogSave {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("HttpsExclusionsDialogSave", eVLkwLmZG9)));
            }
        }
        
        public static string InstallCustomFilterDialogErrorWhileInstalling {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("InstallCustomFilterDialogErrorWhileInstalling", eVLkwLmZG9)));
            }
        }
        
        public static string InstalledDeclensionDual {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("InstalledDeclensionDual", eVLkwLmZG9)));
            }
        }
        
        public static string InstalledDeclensionPlural {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("InstalledDeclensionPlural", eVLkwLmZG9)));
            }
        }
        
        public static string InstalledDeclensionSingular {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("InstalledDeclensionSingular", eVLkwLmZG9)));
            }
        }
        
        public static string InstalledUserscriptsDescriptionText {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("InstalledUserscriptsDescriptionText", eVLkwLmZG9)));
            }
        }
        
        public static string InstalledUserscriptSettingsLastUpdateTime {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("InstalledUserscriptSettingsLastUpdateTime", eVLkwLmZG9)));
            }
        }
        
        public static string InstalledUserscriptSettingsVersion {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("InstalledUserscriptSettingsVersion", eVLkwLmZG9)));
            }
        }
        
        public static string InstalledUserscriptsHeaderText {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("InstalledUserscriptsHeaderText", eVLkwLmZG9)));
            }
        }
        
        public static string InstallUserscriptDialogCantReinstall {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("InstallUserscriptDialogCantReinstall", eVLkwLmZG9)));
            }
        }
        
        public static string InstallUserscriptDialogEmptyContentError {
            get {
                return ((string)(Resources_ru.ResourceManager.GetObject("InstallUserscriptDialogEmptyContentError", eVLkwLmZG9)));
            }
        }
    }
}
