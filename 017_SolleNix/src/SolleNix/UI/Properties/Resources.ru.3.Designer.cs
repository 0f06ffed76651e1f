namespace Sollenix.UI.Properties {
    public partial class Resources_ru {
        
        public static string MainWindowWaitMoment {
            get {
                return ResourceManager.GetString("MainWindowWaitMoment", eVLkwLmZG9);
            }
        }
        
        public static string More {
            get {
                return ResourceManager.GetString("More", eVLkwLmZG9);
            }
        }
        
        public static string NetworkFilteringLogDetails {
            get {
                return ResourceManager.GetString("NetworkFilteringLogDetails", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsSollenixHttpProxy {
            get {
                return ResourceManager.GetString("NetworkSettingsSollenixHttpProxy", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsSollenixHttpProxyHelp {
            get {
                return ResourceManager.GetString("NetworkSettingsSollenixHttpProxyHelp", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsAutomaticallyFilterTraffic {
            get {
                return ResourceManager.GetString("NetworkSettingsAutomaticallyFilterTraffic", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsAutomaticallyFilterTrafficHelp {
            get {
                return ResourceManager.GetString("NetworkSettingsAutomaticallyFilterTrafficHelp", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsCheckingProxyConfig {
            get {
                return ResourceManager.GetString("NetworkSettingsCheckingProxyConfig", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsCheckingProxyError {
            get {
                return ResourceManager.GetString("NetworkSettingsCheckingProxyError", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsCheckingProxySuccess {
            get {
                return ResourceManager.GetString("NetworkSettingsCheckingProxySuccess", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsCheckProxy {
            get {
                return ResourceManager.GetString("NetworkSettingsCheckProxy", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsFilterHttpsConfirmationDescription {
            get {
                return ResourceManager.GetString("NetworkSettingsFilterHttpsConfirmationDescription", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsFilterHttpsConfirmationTitle {
            get {
                return ResourceManager.GetString("NetworkSettingsFilterHttpsConfirmationTitle", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsHttpPortHelp {
            get {
                return ResourceManager.GetString("NetworkSettingsHttpPortHelp", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsHttpsProtocol {
            get {
                return ResourceManager.GetString("NetworkSettingsHttpsProtocol", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsHttpsProtocolHelp {
            get {
                return ResourceManager.GetString("NetworkSettingsHttpsProtocolHelp", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsIgnoreEvCertificates {
            get {
                return ResourceManager.GetString("NetworkSettingsIgnoreEvCertificates", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsIgnoreEvCertificatesHelp {
            get {
                return ResourceManager.GetString("NetworkSettingsIgnoreEvCertificatesHelp", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsIgnoreEvConfirmationDescription {
            get {
                return ResourceManager.GetString("NetworkSettingsIgnoreEvConfirmationDescription", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsIgnoreEvConfirmationTitle {
            get {
                return ResourceManager.GetString("NetworkSettingsIgnoreEvConfirmationTitle", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsInvalidHostError {
            get {
                return ResourceManager.GetString("NetworkSettingsInvalidHostError", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsInvalidPortError {
            get {
                return ResourceManager.GetString("NetworkSettingsInvalidPortError", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsManageHttpsExclusionsButton {
            get {
                return ResourceManager.GetString("NetworkSettingsManageHttpsExclusionsButton", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsManualProxy {
            get {
                return ResourceManager.GetString("NetworkSettingsManualProxy", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsManualProxyHelp {
            get {
                return ResourceManager.GetString("NetworkSettingsManualProxyHelp", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsNoProxy {
            get {
                return ResourceManager.GetString("NetworkSettingsNoProxy", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsNoProxyHelp {
            get {
                return ResourceManager.GetString("NetworkSettingsNoProxyHelp", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsPasswordTextBox {
            get {
                return ResourceManager.GetString("NetworkSettingsPasswordTextBox", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsPortTextBox {
            get {
                return ResourceManager.GetString("NetworkSettingsPortTextBox", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsProxyAuthorizationDescription {
            get {
                return ResourceManager.GetString("NetworkSettingsProxyAuthorizationDescription", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsProxyServerTextBox {
            get {
                return ResourceManager.GetString("NetworkSettingsProxyServerTextBox", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsProxySettingsTitle {
            get {
                return ResourceManager.GetString("NetworkSettingsProxySettingsTitle", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsProxyTitle {
            get {
                return ResourceManager.GetString("NetworkSettingsProxyTitle", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsReinstallCertificateAlertDescription {
            get {
                return ResourceManager.GetString("NetworkSettingsReinstallCertificateAlertDescription", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsReinstallCertificateAlertTitle {
            get {
                return ResourceManager.GetString("NetworkSettingsReinstallCertificateAlertTitle", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsReinstallCertificateButtonText {
            get {
                return ResourceManager.GetString("NetworkSettingsReinstallCertificateButtonText", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsReinstallCertificateProgressButtonText {
            get {
                return ResourceManager.GetString("NetworkSettingsReinstallCertificateProgressButtonText", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsReinstallCertificateProgressSuccessText {
            get {
                return ResourceManager.GetString("NetworkSettingsReinstallCertificateProgressSuccessText", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsReinstallCertificateProgressText {
            get {
                return ResourceManager.GetString("NetworkSettingsReinstallCertificateProgressText", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsReinstallCertificateProgressTitle {
            get {
                return ResourceManager.GetString("NetworkSettingsReinstallCertificateProgressTitle", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsSwitchDriverConfirmationDescription {
            get {
                return ResourceManager.GetString("NetworkSettingsSwitchDriverConfirmationDescription", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsSwitchDriverConfirmationTitle {
            get {
                return ResourceManager.GetString("NetworkSettingsSwitchDriverConfirmationTitle", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsTestProxyButton {
            get {
                return ResourceManager.GetString("NetworkSettingsTestProxyButton", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsTitle {
            get {
                return ResourceManager.GetString("NetworkSettingsTitle", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsUserNameTextBox {
            get {
                return ResourceManager.GetString("NetworkSettingsUserNameTextBox", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsUseSystemProxySettings {
            get {
                return ResourceManager.GetString("NetworkSettingsUseSystemProxySettings", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsUseSystemProxySettingsHelp {
            get {
                return ResourceManager.GetString("NetworkSettingsUseSystemProxySettingsHelp", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsWfpDriver {
            get {
                return ResourceManager.GetString("NetworkSettingsWfpDriver", eVLkwLmZG9);
            }
        }
        
        public static string NetworkSettingsWfpDriverHelp {
            get {
                return ResourceManager.GetString("NetworkSettingsWfpDriverHelp", eVLkwLmZG9);
            }
        }
        
        public static string NotValidLicenseError {
            get {
                return ResourceManager.GetString("NotValidLicenseError", eVLkwLmZG9);
            }
        }
        
        public static string NoWebBrowser_Caption {
            get {
                return ResourceManager.GetString("NoWebBrowser_Caption", eVLkwLmZG9);
            }
        }
        
        public static string NoWebBrowser_Message {
            get {
                return ResourceManager.GetString("NoWebBrowser_Message", eVLkwLmZG9);
            }
        }
        
        public static string ParentalControlBlacklistDialogOwlButtonText {
            get {
                return ResourceManager.GetString("ParentalControlBlacklistDialogOwlButtonText", eVLkwLmZG9);
            }
        }
        
        public static string ParentalControlBlacklistDialogOwlText {
            get {
                return ResourceManager.GetString("ParentalControlBlacklistDialogOwlText", eVLkwLmZG9);
            }
        }
        
        public static string ParentalControlBlacklistDialogTitle {
            get {
                return ResourceManager.GetString("ParentalControlBlacklistDialogTitle", eVLkwLmZG9);
            }
        }
        
        public static string ParentalControlDialogSave {
            get {
                return ResourceManager.GetString("ParentalControlDialogSave", eVLkwLmZG9);
            }
        }
        
        public static string ParentalControlFilterLevelDisabled {
            get {
                return ResourceManager.GetString("ParentalControlFilterLevelDisabled", eVLkwLmZG9);
            }
        }
        
        public static string ParentalControlFilterLevelEarlyChildhood {
            get {
                return ResourceManager.GetString("ParentalControlFilterLevelEarlyChildhood", eVLkwLmZG9);
            }
        }
        
        public static string ParentalControlFilterLevelTeen {
            get {
                return ResourceManager.GetString("ParentalControlFilterLevelTeen", eVLkwLmZG9);
            }
        }
        
        public static string ParentalControlFilterLevelYoung {
            get {
                return ResourceManager.GetString("ParentalControlFilterLevelYoung", eVLkwLmZG9);
            }
        }
        
        public static string ParentalControlSettingsBlackListButton {
            get {
                return ResourceManager.GetString("ParentalControlSettingsBlackListButton", eVLkwLmZG9);
            }
        }
        
        public static string ParentalControlSettingsDescription {
            get {
                return ResourceManager.GetString("ParentalControlSettingsDescription", eVLkwLmZG9);
            }
        }
        
        public static string ParentalControlSettingsEnableHelp {
            get {
                return ResourceManager.GetString("ParentalControlSettingsEnableHelp", eVLkwLmZG9);
            }
        }
        
        public static string ParentalControlSettingsEnableText {
            get {
                return ResourceManager.GetString("ParentalControlSettingsEnableText", eVLkwLmZG9);
            }
        }
        
        public static string ParentalControlSettingsExecFiles {
            get {
                return ResourceManager.GetString("ParentalControlSettingsExecFiles", eVLkwLmZG9);
            }
        }
        
        public static string ParentalControlSettingsExecFilesHelp {
            get {
                return ResourceManager.GetString("ParentalControlSettingsExecFilesHelp", eVLkwLmZG9);
            }
        }
        
        public static string ParentalControlSettingsPasswordButton {
            get {
                return ResourceManager.GetString("ParentalControlSettingsPasswordButton", eVLkwLmZG9);
            }
        }
        
        public static string ParentalControlSettingsPasswordHelp {
            get {
                return ResourceManager.GetString("ParentalControlSettingsPasswordHelp", eVLkwLmZG9);
            }
        }
        
        public static string ParentalControlSettingsSafeSearch {
            get {
                return ResourceManager.GetString("ParentalControlSettingsSafeSearch", eVLkwLmZG9);
            }
        }
        
        public static string ParentalControlSettingsSafeSearchHelp {
            get {
                return ResourceManager.GetString("ParentalControlSettingsSafeSearchHelp", eVLkwLmZG9);
            }
        }
        
        public static string ParentalControlSettingsSensitivity {
            get {
                return ResourceManager.GetString("ParentalControlSettingsSensitivity", eVLkwLmZG9);
            }
        }
        
        public static string ParentalControlSettingsSensitivityHelp {
            get {
                return ResourceManager.GetString("ParentalControlSettingsSensitivityHelp", eVLkwLmZG9);
            }
        }
        
        public static string ParentalControlSettingsTitle {
            get {
                return ResourceManager.GetString("ParentalControlSettingsTitle", eVLkwLmZG9);
            }
        }
        
        public static string ParentalControlSettingsWhiteListButton {
            get {
                return ResourceManager.GetString("ParentalControlSettingsWhiteListButton", eVLkwLmZG9);
            }
        }
        
        public static string ParentalControlUsersDescription {
            get {
                return ResourceManager.GetString("ParentalControlUsersDescription", eVLkwLmZG9);
            }
        }
        
        public static string ParentalControlUsersTitle {
            get {
                return ResourceManager.GetString("ParentalControlUsersTitle", eVLkwLmZG9);
            }
        }
        
        public static string ParentalControlWhitelistDialogOwlButtonText {
            get {
                return ResourceManager.GetString("ParentalControlWhitelistDialogOwlButtonText", eVLkwLmZG9);
            }
        }
        
        public static string ParentalControlWhitelistDialogOwlText {
            get {
                return ResourceManager.GetString("ParentalControlWhitelistDialogOwlText", eVLkwLmZG9);
            }
        }
        
        public static string ParentalControlWhitelistDialogSearchDomain {
            get {
                return ResourceManager.GetString("ParentalControlWhitelistDialogSearchDomain", eVLkwLmZG9);
            }
        }
        
        public static string ParentalControlWhitelistDialogTitle {
            get {
                return ResourceManager.GetString("ParentalControlWhitelistDialogTitle", eVLkwLmZG9);
            }
        }
        
        public static string PasswordDialogEnterButton {
            get {
                return ResourceManager.GetString("PasswordDialogEnterButton", eVLkwLmZG9);
            }
        }
    }
}
