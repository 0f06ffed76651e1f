namespace Sollenix.UI.Properties {
    public partial class Resources {
        
        public static string InstallUserscriptDialogGeneralError {
            get {
                return ResourceManager.GetString("InstallUserscriptDialogGeneralError", resourceCulture);
            }
        }
        
        public static string InstallUserscriptDialogImportTitle {
            get {
                return ResourceManager.GetString("InstallUserscriptDialogImportTitle", resourceCulture);
            }
        }
        
        public static string IntegrityCheckFailedApplyButton {
            get {
                return ResourceManager.GetString("IntegrityCheckFailedApplyButton", resourceCulture);
            }
        }
        
        public static string IntegrityCheckFailedDescription {
            get {
                return ResourceManager.GetString("IntegrityCheckFailedDescription", resourceCulture);
            }
        }
        
        public static string IntegrityCheckFailedResetButton {
            get {
                return ResourceManager.GetString("IntegrityCheckFailedResetButton", resourceCulture);
            }
        }
        
        public static string IntegrityCheckFailedTitle {
            get {
                return ResourceManager.GetString("IntegrityCheckFailedTitle", resourceCulture);
            }
        }
        
        public static string InWindowNotificationAssistantButtonName {
            get {
                return ResourceManager.GetString("InWindowNotificationAssistantButtonName", resourceCulture);
            }
        }
        
        public static string InWindowNotificationAssistantName {
            get {
                return ResourceManager.GetString("InWindowNotificationAssistantName", resourceCulture);
            }
        }
        
        public static string InWindowNotificationHttpsButtonName {
            get {
                return ResourceManager.GetString("InWindowNotificationHttpsButtonName", resourceCulture);
            }
        }
        
        public static string InWindowNotificationHttpsName {
            get {
                return ResourceManager.GetString("InWindowNotificationHttpsName", resourceCulture);
            }
        }
        
        public static string InWindowNotificationTrialButtonName {
            get {
                return ResourceManager.GetString("InWindowNotificationTrialButtonName", resourceCulture);
            }
        }
        
        public static string InWindowNotificationTrialName {
            get {
                return ResourceManager.GetString("InWindowNotificationTrialName", resourceCulture);
            }
        }
        
        public static string InWindowNotificationUpdateButtonName {
            get {
                return ResourceManager.GetString("InWindowNotificationUpdateButtonName", resourceCulture);
            }
        }
        
        public static string InWindowNotificationUpdateName {
            get {
                return ResourceManager.GetString("InWindowNotificationUpdateName", resourceCulture);
            }
        }
        
        public static string LanguageChangeWarningCaption {
            get {
                return ResourceManager.GetString("LanguageChangeWarningCaption", resourceCulture);
            }
        }
        
        public static string LanguageChangeWarningDescription {
            get {
                return ResourceManager.GetString("LanguageChangeWarningDescription", resourceCulture);
            }
        }
        
        public static string LastUpdatedDateTime {
            get {
                return ResourceManager.GetString("LastUpdatedDateTime", resourceCulture);
            }
        }
        
        public static string LastUpdatedDateTimeWithoutVersion {
            get {
                return ResourceManager.GetString("LastUpdatedDateTimeWithoutVersion", resourceCulture);
            }
        }
        
        public static string License {
            get {
                return ResourceManager.GetString("License", resourceCulture);
            }
        }
        
        public static string LicenseDialogAccountEmail {
            get {
                return ResourceManager.GetString("LicenseDialogAccountEmail", resourceCulture);
            }
        }
        
        public static string LicenseDialogAccountForgotPassword {
            get {
                return ResourceManager.GetString("LicenseDialogAccountForgotPassword", resourceCulture);
            }
        }
        
        public static string LicenseDialogAccountIsBlocked {
            get {
                return ResourceManager.GetString("LicenseDialogAccountIsBlocked", resourceCulture);
            }
        }
        
        public static string LicenseDialogAccountLogIn {
            get {
                return ResourceManager.GetString("LicenseDialogAccountLogIn", resourceCulture);
            }
        }
        
        public static string LicenseDialogAccountOption {
            get {
                return ResourceManager.GetString("LicenseDialogAccountOption", resourceCulture);
            }
        }
        
        public static string LicenseDialogAccountPassword {
            get {
                return ResourceManager.GetString("LicenseDialogAccountPassword", resourceCulture);
            }
        }
        
        public static string LicenseDialogActivate {
            get {
                return ResourceManager.GetString("LicenseDialogActivate", resourceCulture);
            }
        }
        
        public static string LicenseDialogActivateWith {
            get {
                return ResourceManager.GetString("LicenseDialogActivateWith", resourceCulture);
            }
        }
        
        public static string LicenseDialogCheckingAccount {
            get {
                return ResourceManager.GetString("LicenseDialogCheckingAccount", resourceCulture);
            }
        }
        
        public static string LicenseDialogCheckingLicense {
            get {
                return ResourceManager.GetString("LicenseDialogCheckingLicense", resourceCulture);
            }
        }
        
        public static string LicenseDialogCheckLicense {
            get {
                return ResourceManager.GetString("LicenseDialogCheckLicense", resourceCulture);
            }
        }
        
        public static string LicenseDialogDevicesDual {
            get {
                return ResourceManager.GetString("LicenseDialogDevicesDual", resourceCulture);
            }
        }
        
        public static string LicenseDialogDevicesPlural {
            get {
                return ResourceManager.GetString("LicenseDialogDevicesPlural", resourceCulture);
            }
        }
        
        public static string LicenseDialogDevicesSingular {
            get {
                return ResourceManager.GetString("LicenseDialogDevicesSingular", resourceCulture);
            }
        }
        
        public static string LicenseDialogEndlessLicense {
            get {
                return ResourceManager.GetString("LicenseDialogEndlessLicense", resourceCulture);
            }
        }
        
        public static string LicenseDialogEnterCode {
            get {
                return ResourceManager.GetString("LicenseDialogEnterCode", resourceCulture);
            }
        }
        
        public static string LicenseDialogEnterCodeHeader {
            get {
                return ResourceManager.GetString("LicenseDialogEnterCodeHeader", resourceCulture);
            }
        }
        
        public static string LicenseDialogEnterKey {
            get {
                return ResourceManager.GetString("LicenseDialogEnterKey", resourceCulture);
            }
        }
        
        public static string LicenseDialogExpiredOn {
            get {
                return ResourceManager.GetString("LicenseDialogExpiredOn", resourceCulture);
            }
        }
        
        public static string LicenseDialogInvalidCode {
            get {
                return ResourceManager.GetString("LicenseDialogInvalidCode", resourceCulture);
            }
        }
        
        public static string LicenseDialogInvalidCredentials {
            get {
                return ResourceManager.GetString("LicenseDialogInvalidCredentials", resourceCulture);
            }
        }
        
        public static string LicenseDialogLicenseKey {
            get {
                return ResourceManager.GetString("LicenseDialogLicenseKey", resourceCulture);
            }
        }
        
        public static string LicenseDialogLicenseKeyNo {
            get {
                return ResourceManager.GetString("LicenseDialogLicenseKeyNo", resourceCulture);
            }
        }
        
        public static string LicenseDialogLicenseKeyOption {
            get {
                return ResourceManager.GetString("LicenseDialogLicenseKeyOption", resourceCulture);
            }
        }
        
        public static string LicenseDialogLicenseTypeIs {
            get {
                return ResourceManager.GetString("LicenseDialogLicenseTypeIs", resourceCulture);
            }
        }
        
        public static string LicenseDialogProlongateLicenseButton {
            get {
                return ResourceManager.GetString("LicenseDialogProlongateLicenseButton", resourceCulture);
            }
        }
        
        public static string LicenseDialogPurchaseLicenseButton {
            get {
                return ResourceManager.GetString("LicenseDialogPurchaseLicenseButton", resourceCulture);
            }
        }
        
        public static string LicenseDialogRefreshLicense {
            get {
                return ResourceManager.GetString("LicenseDialogRefreshLicense", resourceCulture);
            }
        }
        
        public static string LicenseDialogResetLicense {
            get {
                return ResourceManager.GetString("LicenseDialogResetLicense", resourceCulture);
            }
        }
        
        public static string LicenseDialogRestoreLicenseButton {
            get {
                return ResourceManager.GetString("LicenseDialogRestoreLicenseButton", resourceCulture);
            }
        }
        
        public static string LicenseDialogTitle {
            get {
                return ResourceManager.GetString("LicenseDialogTitle", resourceCulture);
            }
        }
        
        public static string LicenseDialogTrialPeriodIs {
            get {
                return ResourceManager.GetString("LicenseDialogTrialPeriodIs", resourceCulture);
            }
        }
        
        public static string LicenseDialogTrialPeriodIsActive {
            get {
                return ResourceManager.GetString("LicenseDialogTrialPeriodIsActive", resourceCulture);
            }
        }
        
        public static string LicenseDialogTrialPeriodIsExpired {
            get {
                return ResourceManager.GetString("LicenseDialogTrialPeriodIsExpired", resourceCulture);
            }
        }
        
        public static string LicenseDialogUpgradeLicenseButton {
            get {
                return ResourceManager.GetString("LicenseDialogUpgradeLicenseButton", resourceCulture);
            }
        }
        
        public static string LicenseDialogValidUntil {
            get {
                return ResourceManager.GetString("LicenseDialogValidUntil", resourceCulture);
            }
        }
        
        public static string LicenseDialogWebAuthAppleButtonText {
            get {
                return ResourceManager.GetString("LicenseDialogWebAuthAppleButtonText", resourceCulture);
            }
        }
        
        public static string LicenseDialogWebAuthEmailButtonText {
            get {
                return ResourceManager.GetString("LicenseDialogWebAuthEmailButtonText", resourceCulture);
            }
        }
        
        public static string LicenseDialogWebAuthFacebookButtonText {
            get {
                return ResourceManager.GetString("LicenseDialogWebAuthFacebookButtonText", resourceCulture);
            }
        }
        
        public static string LicenseDialogWebAuthGoogleButtonText {
            get {
                return ResourceManager.GetString("LicenseDialogWebAuthGoogleButtonText", resourceCulture);
            }
        }
        
        public static string LicenseExpired {
            get {
                return ResourceManager.GetString("LicenseExpired", resourceCulture);
            }
        }
        
        public static string LicenseLicenseExpirationBuyText {
            get {
                return ResourceManager.GetString("LicenseLicenseExpirationBuyText", resourceCulture);
            }
        }
        
        public static string LicenseSaleTextDescription {
            get {
                return ResourceManager.GetString("LicenseSaleTextDescription", resourceCulture);
            }
        }
        
        public static string LicenseSaleTextHeader {
            get {
                return ResourceManager.GetString("LicenseSaleTextHeader", resourceCulture);
            }
        }
        
        public static string LicenseTrial {
            get {
                return ResourceManager.GetString("LicenseTrial", resourceCulture);
            }
        }
        
        public static string LicenseTrialDaysStartedDual {
            get {
                return ResourceManager.GetString("LicenseTrialDaysStartedDual", resourceCulture);
            }
        }
        
        public static string LicenseTrialDaysStartedPlural {
            get {
                return ResourceManager.GetString("LicenseTrialDaysStartedPlural", resourceCulture);
            }
        }
        
        public static string LicenseTrialDaysStartedSingular {
            get {
                return ResourceManager.GetString("LicenseTrialDaysStartedSingular", resourceCulture);
            }
        }
        
        public static string LicenseTrialStarted {
            get {
                return ResourceManager.GetString("LicenseTrialStarted", resourceCulture);
            }
        }
        
        public static string LicenseValidCountDays {
            get {
                return ResourceManager.GetString("LicenseValidCountDays", resourceCulture);
            }
        }
        
        public static string MainWindowActivate {
            get {
                return ResourceManager.GetString("MainWindowActivate", resourceCulture);
            }
        }
        
        public static string MainWindowAdblockerFilterDeclensionDual {
            get {
                return ResourceManager.GetString("MainWindowAdblockerFilterDeclensionDual", resourceCulture);
            }
        }
        
        public static string MainWindowAdblockerFilterDeclensionPlural {
            get {
                return ResourceManager.GetString("MainWindowAdblockerFilterDeclensionPlural", resourceCulture);
            }
        }
        
        public static string MainWindowAdblockerFilterDeclensionSingular {
            get {
                return ResourceManager.GetString("MainWindowAdblockerFilterDeclensionSingular", resourceCulture);
            }
        }
        
        public static string MainWindowAdblockerFilterEnabledDeclensionDual {
            get {
                return ResourceManager.GetString("MainWindowAdblockerFilterEnabledDeclensionDual", resourceCulture);
            }
        }
        
        public static string MainWindowAdblockerFilterEnabledDeclensionPlural {
            get {
                return ResourceManager.GetString("MainWindowAdblockerFilterEnabledDeclensionPlural", resourceCulture);
            }
        }
        
        public static string MainWindowAdblockerFilterEnabledDeclensionSingular {
            get {
                return ResourceManager.GetString("MainWindowAdblockerFilterEnabledDeclensionSingular", resourceCulture);
            }
        }
        
        public static string MainWindowAdblockerSubHeaderFormat {
            get {
                return ResourceManager.GetString("MainWindowAdblockerSubHeaderFormat", resourceCulture);
            }
        }
        
        public static string MainWindowAdvancedSettingsButton {
            get {
                return ResourceManager.GetString("MainWindowAdvancedSettingsButton", resourceCulture);
            }
        }
        
        public static string MainWindowBlockedAds {
            get {
                return ResourceManager.GetString("MainWindowBlockedAds", resourceCulture);
            }
        }
        
        public static string MainWindowBlockedThreats {
            get {
                return ResourceManager.GetString("MainWindowBlockedThreats", resourceCulture);
            }
        }
        
        public static string MainWindowCheckForFilterUpdatesButton {
            get {
                return ResourceManager.GetString("MainWindowCheckForFilterUpdatesButton", resourceCulture);
            }
        }
        
        public static string MainWindowEnableHttps {
            get {
                return ResourceManager.GetString("MainWindowEnableHttps", resourceCulture);
            }
        }
        
        public static string MainWindowEnableHttpsTooltip {
            get {
                return ResourceManager.GetString("MainWindowEnableHttpsTooltip", resourceCulture);
            }
        }
        
        public static string MainWindowFiltersDatabaseHaveNotBeenLoad {
            get {
                return ResourceManager.GetString("MainWindowFiltersDatabaseHaveNotBeenLoad", resourceCulture);
            }
        }
        
        public static string MainWindowFiltersWereUpdated {
            get {
                return ResourceManager.GetString("MainWindowFiltersWereUpdated", resourceCulture);
            }
        }
        
        public static string MainWindowLicenseExpired {
            get {
                return ResourceManager.GetString("MainWindowLicenseExpired", resourceCulture);
            }
        }
        
        public static string MainWindowLicenseExpiredTrial {
            get {
                return ResourceManager.GetString("MainWindowLicenseExpiredTrial", resourceCulture);
            }
        }
        
        public static string MainWindowModuleSettingsButton {
            get {
                return ResourceManager.GetString("MainWindowModuleSettingsButton", resourceCulture);
            }
        }
        
        public static string MainWindowProtectionDisabled {
            get {
                return ResourceManager.GetString("MainWindowProtectionDisabled", resourceCulture);
            }
        }
        
        public static string MainWindowProtectionEnabled {
            get {
                return ResourceManager.GetString("MainWindowProtectionEnabled", resourceCulture);
            }
        }
        
        public static string MainWindowPurchase {
            get {
                return ResourceManager.GetString("MainWindowPurchase", resourceCulture);
            }
        }
        
        public static string MainWindowResoringService {
            get {
                return ResourceManager.GetString("MainWindowResoringService", resourceCulture);
            }
        }
        
        public static string MainWindowsCountRulesDual {
            get {
                return ResourceManager.GetString("MainWindowsCountRulesDual", resourceCulture);
            }
        }
        
        public static string MainWindowsCountRulesPlural {
            get {
                return ResourceManager.GetString("MainWindowsCountRulesPlural", resourceCulture);
            }
        }
        
        public static string MainWindowsCountRulesSingular {
            get {
                return ResourceManager.GetString("MainWindowsCountRulesSingular", resourceCulture);
            }
        }
        
        public static string MainWindowSmthWentWrong {
            get {
                return ResourceManager.GetString("MainWindowSmthWentWrong", resourceCulture);
            }
        }
        
        public static string MainWindowStatisticsDate {
            get {
                return ResourceManager.GetString("MainWindowStatisticsDate", resourceCulture);
            }
        }
        
        public static string MainWindowSummaryProtectionDisabled {
            get {
                return ResourceManager.GetString("MainWindowSummaryProtectionDisabled", resourceCulture);
            }
        }
        
        public static string MainWindowTrackersBlocked {
            get {
                return ResourceManager.GetString("MainWindowTrackersBlocked", resourceCulture);
            }
        }
        
        public static string MainWindowUpdateButton {
            get {
                return ResourceManager.GetString("MainWindowUpdateButton", resourceCulture);
            }
        }
        
        public static string MaximumIntegerValidationError {
            get {
                return ResourceManager.GetString("MaximumIntegerValidationError", resourceCulture);
            }
        }
        
        public static string MinimumSymbolNumberDemandedDual {
            get {
                return ResourceManager.GetString("MinimumSymbolNumberDemandedDual", resourceCulture);
            }
        }
        
        public static string MinimumSymbolNumberDemandedPlural {
            get {
                return ResourceManager.GetString("MinimumSymbolNumberDemandedPlural", resourceCulture);
            }
        }
        
        public static string MinimumSymbolNumberDemandedSingular {
            get {
                return ResourceManager.GetString("MinimumSymbolNumberDemandedSingular", resourceCulture);
            }
        }
        
        public static string More {
            get {
                return ResourceManager.GetString("More", resourceCulture);
            }
        }
        
        public static string NetworkFilteringLogDetails {
            get {
                return ResourceManager.GetString("NetworkFilteringLogDetails", resourceCulture);
            }
        }
        
        public static string NetworkSettingsSollenixHttpProxy {
            get {
                return ResourceManager.GetString("NetworkSettingsSollenixHttpProxy", resourceCulture);
            }
        }
        
        public static string NetworkSettingsApplicationSettingsButton {
            get {
                return ResourceManager.GetString("NetworkSettingsApplicationSettingsButton", resourceCulture);
            }
        }
        
        public static string NetworkSettingsAutomaticallyFilterTraffic {
            get {
                return ResourceManager.GetString("NetworkSettingsAutomaticallyFilterTraffic", resourceCulture);
            }
        }
        
        public static string NetworkSettingsCheckingProxyConfig {
            get {
                return ResourceManager.GetString("NetworkSettingsCheckingProxyConfig", resourceCulture);
            }
        }
        
        public static string NetworkSettingsCheckingProxyError {
            get {
                return ResourceManager.GetString("NetworkSettingsCheckingProxyError", resourceCulture);
            }
        }
        
        public static string NetworkSettingsCheckingProxySuccess {
            get {
                return ResourceManager.GetString("NetworkSettingsCheckingProxySuccess", resourceCulture);
            }
        }
        
        public static string NetworkSettingsCheckProxy {
            get {
                return ResourceManager.GetString("NetworkSettingsCheckProxy", resourceCulture);
            }
        }
        
        public static string NetworkSettingsDescription {
            get {
                return ResourceManager.GetString("NetworkSettingsDescription", resourceCulture);
            }
        }
        
        public static string NetworkSettingsDriverTypeSockDescription {
            get {
                return ResourceManager.GetString("NetworkSettingsDriverTypeSockDescription", resourceCulture);
            }
        }
        
        public static string NetworkSettingsDriverTypeSockText {
            get {
                return ResourceManager.GetString("NetworkSettingsDriverTypeSockText", resourceCulture);
            }
        }
        
        public static string NetworkSettingsDriverTypeTdiDescription {
            get {
                return ResourceManager.GetString("NetworkSettingsDriverTypeTdiDescription", resourceCulture);
            }
        }
        
        public static string NetworkSettingsDriverTypeTdiText {
            get {
                return ResourceManager.GetString("NetworkSettingsDriverTypeTdiText", resourceCulture);
            }
        }
        
        public static string NetworkSettingsDriverTypeWfpDescription {
            get {
                return ResourceManager.GetString("NetworkSettingsDriverTypeWfpDescription", resourceCulture);
            }
        }
        
        public static string NetworkSettingsDriverTypeWfpText {
            get {
                return ResourceManager.GetString("NetworkSettingsDriverTypeWfpText", resourceCulture);
            }
        }
        
        public static string NetworkSettingsFilterEvCertificates {
            get {
                return ResourceManager.GetString("NetworkSettingsFilterEvCertificates", resourceCulture);
            }
        }
        
        public static string NetworkSettingsFilterEvCertificatesHelp {
            get {
                return ResourceManager.GetString("NetworkSettingsFilterEvCertificatesHelp", resourceCulture);
            }
        }
        
        public static string NetworkSettingsFilterHttpsConfirmationDescription {
            get {
                return ResourceManager.GetString("NetworkSettingsFilterHttpsConfirmationDescription", resourceCulture);
            }
        }
        
        public static string NetworkSettingsFilterHttpsConfirmationTitle {
            get {
                return ResourceManager.GetString("NetworkSettingsFilterHttpsConfirmationTitle", resourceCulture);
            }
        }
        
        public static string NetworkSettingsHttpsFiltering {
            get {
                return ResourceManager.GetString("NetworkSettingsHttpsFiltering", resourceCulture);
            }
        }
        
        public static string NetworkSettingsHttpsProtocol {
            get {
                return ResourceManager.GetString("NetworkSettingsHttpsProtocol", resourceCulture);
            }
        }
        
        public static string NetworkSettingsHttpsProtocolHelp {
            get {
                return ResourceManager.GetString("NetworkSettingsHttpsProtocolHelp", resourceCulture);
            }
        }
        
        public static string NetworkSettingsInvalidHostError {
            get {
                return ResourceManager.GetString("NetworkSettingsInvalidHostError", resourceCulture);
            }
        }
        
        public static string NetworkSettingsInvalidPortError {
            get {
                return ResourceManager.GetString("NetworkSettingsInvalidPortError", resourceCulture);
            }
        }
        
        public static string NetworkSettingsManageEvFilterAnywayExclusionsButton {
            get {
                return ResourceManager.GetString("NetworkSettingsManageEvFilterAnywayExclusionsButton", resourceCulture);
            }
        }
        
        public static string NetworkSettingsManageHttpsExclusionsButton {
            get {
                return ResourceManager.GetString("NetworkSettingsManageHttpsExclusionsButton", resourceCulture);
            }
        }
        
        public static string NetworkSettingsManuallyInstallCertificateText {
            get {
                return ResourceManager.GetString("NetworkSettingsManuallyInstallCertificateText", resourceCulture);
            }
        }
        
        public static string NetworkSettingsManualProxy {
            get {
                return ResourceManager.GetString("NetworkSettingsManualProxy", resourceCulture);
            }
        }
        
        public static string NetworkSettingsManualProxyHelp {
            get {
                return ResourceManager.GetString("NetworkSettingsManualProxyHelp", resourceCulture);
            }
        }
        
        public static string NetworkSettingsNoProxy {
            get {
                return ResourceManager.GetString("NetworkSettingsNoProxy", resourceCulture);
            }
        }
        
        public static string NetworkSettingsNoProxyHelp {
            get {
                return ResourceManager.GetString("NetworkSettingsNoProxyHelp", resourceCulture);
            }
        }
        
        public static string NetworkSettingsPasswordTextBox {
            get {
                return ResourceManager.GetString("NetworkSettingsPasswordTextBox", resourceCulture);
            }
        }
        
        public static string NetworkSettingsPortTextBox {
            get {
                return ResourceManager.GetString("NetworkSettingsPortTextBox", resourceCulture);
            }
        }
        
        public static string NetworkSettingsProxyAuthorizationDescription {
            get {
                return ResourceManager.GetString("NetworkSettingsProxyAuthorizationDescription", resourceCulture);
            }
        }
        
        public static string NetworkSettingsProxyHelp {
            get {
                return ResourceManager.GetString("NetworkSettingsProxyHelp", resourceCulture);
            }
        }
        
        public static string NetworkSettingsProxyServerTextBox {
            get {
                return ResourceManager.GetString("NetworkSettingsProxyServerTextBox", resourceCulture);
            }
        }
        
        public static string NetworkSettingsProxySettingsDescription {
            get {
                return ResourceManager.GetString("NetworkSettingsProxySettingsDescription", resourceCulture);
            }
        }
        
        public static string NetworkSettingsProxySettingsTitle {
            get {
                return ResourceManager.GetString("NetworkSettingsProxySettingsTitle", resourceCulture);
            }
        }
        
        public static string NetworkSettingsProxyTitle {
            get {
                return ResourceManager.GetString("NetworkSettingsProxyTitle", resourceCulture);
            }
        }
        
        public static string NetworkSettingsReinstallCertificateButtonText {
            get {
                return ResourceManager.GetString("NetworkSettingsReinstallCertificateButtonText", resourceCulture);
            }
        }
        
        public static string NetworkSettingsReinstallCertificateProgressButtonText {
            get {
                return ResourceManager.GetString("NetworkSettingsReinstallCertificateProgressButtonText", resourceCulture);
            }
        }
        
        public static string NetworkSettingsReinstallCertificateProgressSuccessText {
            get {
                return ResourceManager.GetString("NetworkSettingsReinstallCertificateProgressSuccessText", resourceCulture);
            }
        }
        
        public static string NetworkSettingsReinstallCertificateProgressText {
            get {
                return ResourceManager.GetString("NetworkSettingsReinstallCertificateProgressText", resourceCulture);
            }
        }
        
        public static string NetworkSettingsReinstallCertificateProgressTitle {
            get {
                return ResourceManager.GetString("NetworkSettingsReinstallCertificateProgressTitle", resourceCulture);
            }
        }
        
        public static string NetworkSettingsSwitchDriverConfirmationDescription {
            get {
                return ResourceManager.GetString("NetworkSettingsSwitchDriverConfirmationDescription", resourceCulture);
            }
        }
        
        public static string NetworkSettingsSwitchDriverConfirmationTitle {
            get {
                return ResourceManager.GetString("NetworkSettingsSwitchDriverConfirmationTitle", resourceCulture);
            }
        }
        
        public static string NetworkSettingsTestProxyButton {
            get {
                return ResourceManager.GetString("NetworkSettingsTestProxyButton", resourceCulture);
            }
        }
        
        public static string NetworkSettingsTitle {
            get {
                return ResourceManager.GetString("NetworkSettingsTitle", resourceCulture);
            }
        }
        
        public static string NetworkSettingsTrafficFiltering {
            get {
                return ResourceManager.GetString("NetworkSettingsTrafficFiltering", resourceCulture);
            }
        }
        
        public static string NetworkSettingsUserNameTextBox {
            get {
                return ResourceManager.GetString("NetworkSettingsUserNameTextBox", resourceCulture);
            }
        }
        
        public static string NetworkSettingsUseSystemProxySettings {
            get {
                return ResourceManager.GetString("NetworkSettingsUseSystemProxySettings", resourceCulture);
            }
        }
        
        public static string NetworkSettingsUseSystemProxySettingsHelp {
            get {
                return ResourceManager.GetString("NetworkSettingsUseSystemProxySettingsHelp", resourceCulture);
            }
        }
        
        public static string NetworkSettingsWarning {
            get {
                return ResourceManager.GetString("NetworkSettingsWarning", resourceCulture);
            }
        }
        
        public static string NetworkSettingsWfpDriver {
            get {
                return ResourceManager.GetString("NetworkSettingsWfpDriver", resourceCulture);
            }
        }
        
        public static string NetworkSettingsWfpDriverHelp {
            get {
                return ResourceManager.GetString("NetworkSettingsWfpDriverHelp", resourceCulture);
            }
        }
        
        public static string NotValidLicenseError {
            get {
                return ResourceManager.GetString("NotValidLicenseError", resourceCulture);
            }
        }
        
        public static string NoWebBrowser_Caption {
            get {
                return ResourceManager.GetString("NoWebBrowser_Caption", resourceCulture);
            }
        }
        
        public static string NoWebBrowser_Message {
            get {
                return ResourceManager.GetString("NoWebBrowser_Message", resourceCulture);
            }
        }
        
        public static string OldOsUpdateWarningButtonText {
            get {
                return ResourceManager.GetString("OldOsUpdateWarningButtonText", resourceCulture);
            }
        }
        
        public static string OldOsUpdateWarningText {
            get {
                return ResourceManager.GetString("OldOsUpdateWarningText", resourceCulture);
            }
        }
        
        public static string OldOsUpdateWarningTitle {
            get {
                return ResourceManager.GetString("OldOsUpdateWarningTitle", resourceCulture);
            }
        }
        
        public static string OpenFolder {
            get {
                return ResourceManager.GetString("OpenFolder", resourceCulture);
            }
        }
        
        public static string ParentalControlBlacklistDialogOwlButtonText {
            get {
                return ResourceManager.GetString("ParentalControlBlacklistDialogOwlButtonText", resourceCulture);
            }
        }
        
        public static string ParentalControlBlacklistDialogOwlText {
            get {
                return ResourceManager.GetString("ParentalControlBlacklistDialogOwlText", resourceCulture);
            }
        }
        
        public static string ParentalControlBlacklistDialogTitle {
            get {
                return ResourceManager.GetString("ParentalControlBlacklistDialogTitle", resourceCulture);
            }
        }
        
        public static string ParentalControlDialogSave {
            get {
                return ResourceManager.GetString("ParentalControlDialogSave", resourceCulture);
            }
        }
    }
}
