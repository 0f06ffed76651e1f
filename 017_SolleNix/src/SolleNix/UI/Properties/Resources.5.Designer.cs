namespace Sollenix.UI.Properties {
    public partial class Resources {
        
        public static string ParentalControlListHostAdd {
            get {
                return ResourceManager.GetString("ParentalControlListHostAdd", resourceCulture);
            }
        }

        public static string ParentalControlListHostRemove {
            get {
                return ResourceManager.GetString("ParentalControlListHostRemove", resourceCulture);
            }
        }

        public static string ParentalControlSettingsBlackListButton {
            get {
                return ResourceManager.GetString("ParentalControlSettingsBlackListButton", resourceCulture);
            }
        }

        public static string ParentalControlSettingsDescription {
            get {
                return ResourceManager.GetString("ParentalControlSettingsDescription", resourceCulture);
            }
        }

        public static string ParentalControlSettingsExecFiles {
            get {
                return ResourceManager.GetString("ParentalControlSettingsExecFiles", resourceCulture);
            }
        }

        public static string ParentalControlSettingsExecFilesHelp {
            get {
                return ResourceManager.GetString("ParentalControlSettingsExecFilesHelp", resourceCulture);
            }
        }

        public static string ParentalControlSettingsPassword {
            get {
                return ResourceManager.GetString("ParentalControlSettingsPassword", resourceCulture);
            }
        }

        public static string ParentalControlSettingsPasswordButton {
            get {
                return ResourceManager.GetString("ParentalControlSettingsPasswordButton", resourceCulture);
            }
        }

        public static string ParentalControlSettingsPasswordHelp {
            get {
                return ResourceManager.GetString("ParentalControlSettingsPasswordHelp", resourceCulture);
            }
        }

        public static string ParentalControlSettingsSafeSearch {
            get {
                return ResourceManager.GetString("ParentalControlSettingsSafeSearch", resourceCulture);
            }
        }

        public static string ParentalControlSettingsSafeSearchHelp {
            get {
                return ResourceManager.GetString("ParentalControlSettingsSafeSearchHelp", resourceCulture);
            }
        }

        public static string ParentalControlSettingsTitle {
            get {
                return ResourceManager.GetString("ParentalControlSettingsTitle", resourceCulture);
            }
        }

        public static string ParentalControlSettingsTitleDisable {
            get {
                return ResourceManager.GetString("ParentalControlSettingsTitleDisable", resourceCulture);
            }
        }

        public static string ParentalControlSettingsTitleEnable {
            get {
                return ResourceManager.GetString("ParentalControlSettingsTitleEnable", resourceCulture);
            }
        }

        public static string ParentalControlSettingsUsers {
            get {
                return ResourceManager.GetString("ParentalControlSettingsUsers", resourceCulture);
            }
        }

        public static string ParentalControlSettingsWhiteListButton {
            get {
                return ResourceManager.GetString("ParentalControlSettingsWhiteListButton", resourceCulture);
            }
        }

        public static string ParentalControlUsersDescription {
            get {
                return ResourceManager.GetString("ParentalControlUsersDescription", resourceCulture);
            }
        }

        public static string ParentalControlWhitelistDialogOwlButtonText {
            get {
                return ResourceManager.GetString("ParentalControlWhitelistDialogOwlButtonText", resourceCulture);
            }
        }

        public static string ParentalControlWhitelistDialogOwlText {
            get {
                return ResourceManager.GetString("ParentalControlWhitelistDialogOwlText", resourceCulture);
            }
        }

        public static string ParentalControlWhitelistDialogSearchDomain {
            get {
                return ResourceManager.GetString("ParentalControlWhitelistDialogSearchDomain", resourceCulture);
            }
        }

        public static string ParentalControlWhitelistDialogTitle {
            get {
                return ResourceManager.GetString("ParentalControlWhitelistDialogTitle", resourceCulture);
            }
        }

        public static string PasswordDialogEnterButton {
            get {
                return ResourceManager.GetString("PasswordDialogEnterButton", resourceCulture);
            }
        }

        public static string PasswordDialogEnterPassword {
            get {
                return ResourceManager.GetString("PasswordDialogEnterPassword", resourceCulture);
            }
        }

        public static string PasswordDialogEnterPasswordDescription {
            get {
                return ResourceManager.GetString("PasswordDialogEnterPasswordDescription", resourceCulture);
            }
        }

        public static string PasswordEnterDialogWrongPasswordTooltip {
            get {
                return ResourceManager.GetString("PasswordEnterDialogWrongPasswordTooltip", resourceCulture);
            }
        }

        public static string PasswordProtectionDialogConfirmPassword {
            get {
                return ResourceManager.GetString("PasswordProtectionDialogConfirmPassword", resourceCulture);
            }
        }

        public static string PasswordProtectionDialogDescription {
            get {
                return ResourceManager.GetString("PasswordProtectionDialogDescription", resourceCulture);
            }
        }

        public static string PasswordProtectionDialogEmptyPassword {
            get {
                return ResourceManager.GetString("PasswordProtectionDialogEmptyPassword", resourceCulture);
            }
        }

        public static string PasswordProtectionDialogNewPassword {
            get {
                return ResourceManager.GetString("PasswordProtectionDialogNewPassword", resourceCulture);
            }
        }

        public static string PasswordProtectionDialogOldPassword {
            get {
                return ResourceManager.GetString("PasswordProtectionDialogOldPassword", resourceCulture);
            }
        }

        public static string PasswordProtectionDialogPasswordNotMatchTooltip {
            get {
                return ResourceManager.GetString("PasswordProtectionDialogPasswordNotMatchTooltip", resourceCulture);
            }
        }

        public static string PasswordProtectionDialogPasswordTooShortDual {
            get {
                return ResourceManager.GetString("PasswordProtectionDialogPasswordTooShortDual", resourceCulture);
            }
        }

        public static string PasswordProtectionDialogPasswordTooShortPlural {
            get {
                return ResourceManager.GetString("PasswordProtectionDialogPasswordTooShortPlural", resourceCulture);
            }
        }

        public static string PasswordProtectionDialogPasswordTooShortSingular {
            get {
                return ResourceManager.GetString("PasswordProtectionDialogPasswordTooShortSingular", resourceCulture);
            }
        }

        public static string PasswordProtectionDialogSave {
            get {
                return ResourceManager.GetString("PasswordProtectionDialogSave", resourceCulture);
            }
        }

        public static string PasswordProtectionDialogTitle {
            get {
                return ResourceManager.GetString("PasswordProtectionDialogTitle", resourceCulture);
            }
        }

        public static string PopupConnectionErrorDescription {
            get {
                return ResourceManager.GetString("PopupConnectionErrorDescription", resourceCulture);
            }
        }

        public static string PopupConnectionErrorTitle {
            get {
                return ResourceManager.GetString("PopupConnectionErrorTitle", resourceCulture);
            }
        }

        public static string PopupDnsProxyInitializationActionText {
            get {
                return ResourceManager.GetString("PopupDnsProxyInitializationActionText", resourceCulture);
            }
        }

        public static string PopupDnsProxyInitializationFailedDescription {
            get {
                return ResourceManager.GetString("PopupDnsProxyInitializationFailedDescription", resourceCulture);
            }
        }

        public static string PopupDnsProxyInitializationFailedTitle {
            get {
                return ResourceManager.GetString("PopupDnsProxyInitializationFailedTitle", resourceCulture);
            }
        }

        public static string PopupProxyPortBusyDescription {
            get {
                return ResourceManager.GetString("PopupProxyPortBusyDescription", resourceCulture);
            }
        }

        public static string PopupProxyPortBusyTitle {
            get {
                return ResourceManager.GetString("PopupProxyPortBusyTitle", resourceCulture);
            }
        }

        public static string PreviewFilteringLogDetails {
            get {
                return ResourceManager.GetString("PreviewFilteringLogDetails", resourceCulture);
            }
        }

        public static string PreviewFilteringLogDetailsLoading {
            get {
                return ResourceManager.GetString("PreviewFilteringLogDetailsLoading", resourceCulture);
            }
        }

        public static string PreviewFilteringLogDetailsNotAvailable {
            get {
                return ResourceManager.GetString("PreviewFilteringLogDetailsNotAvailable", resourceCulture);
            }
        }

        public static string PreviewFilteringLogDetailsSearchWatermark {
            get {
                return ResourceManager.GetString("PreviewFilteringLogDetailsSearchWatermark", resourceCulture);
            }
        }

        public static string PreviewFilteringLogDetailsTooltipBeautifyText {
            get {
                return ResourceManager.GetString("PreviewFilteringLogDetailsTooltipBeautifyText", resourceCulture);
            }
        }

        public static string PreviewFilteringLogDetailsTooltipSearchDown {
            get {
                return ResourceManager.GetString("PreviewFilteringLogDetailsTooltipSearchDown", resourceCulture);
            }
        }

        public static string PreviewFilteringLogDetailsTooltipSearchUp {
            get {
                return ResourceManager.GetString("PreviewFilteringLogDetailsTooltipSearchUp", resourceCulture);
            }
        }

        public static string ProgressDialogAddedRule {
            get {
                return ResourceManager.GetString("ProgressDialogAddedRule", resourceCulture);
            }
        }

        public static string ProgressDialogAddingRule {
            get {
                return ResourceManager.GetString("ProgressDialogAddingRule", resourceCulture);
            }
        }

        public static string ProgressDialogAddRule {
            get {
                return ResourceManager.GetString("ProgressDialogAddRule", resourceCulture);
            }
        }

        public static string ProgressDialogAdvancedSettingsSaved {
            get {
                return ResourceManager.GetString("ProgressDialogAdvancedSettingsSaved", resourceCulture);
            }
        }

        public static string ProgressDialogAdvancedSettingsSavingError {
            get {
                return ResourceManager.GetString("ProgressDialogAdvancedSettingsSavingError", resourceCulture);
            }
        }

        public static string ProgressDialogApplications {
            get {
                return ResourceManager.GetString("ProgressDialogApplications", resourceCulture);
            }
        }

        public static string ProgressDialogCancelButtonText {
            get {
                return ResourceManager.GetString("ProgressDialogCancelButtonText", resourceCulture);
            }
        }

        public static string ProgressDialogClose {
            get {
                return ResourceManager.GetString("ProgressDialogClose", resourceCulture);
            }
        }

        public static string ProgressDialogCloseButton {
            get {
                return ResourceManager.GetString("ProgressDialogCloseButton", resourceCulture);
            }
        }

        public static string ProgressDialogCustomFilter {
            get {
                return ResourceManager.GetString("ProgressDialogCustomFilter", resourceCulture);
            }
        }

        public static string ProgressDialogCustomFilterInstalled {
            get {
                return ResourceManager.GetString("ProgressDialogCustomFilterInstalled", resourceCulture);
            }
        }

        public static string ProgressDialogExportFilter {
            get {
                return ResourceManager.GetString("ProgressDialogExportFilter", resourceCulture);
            }
        }

        public static string ProgressDialogExportingFilter {
            get {
                return ResourceManager.GetString("ProgressDialogExportingFilter", resourceCulture);
            }
        }

        public static string ProgressDialogExportingLog {
            get {
                return ResourceManager.GetString("ProgressDialogExportingLog", resourceCulture);
            }
        }

        public static string ProgressDialogExportingRecords {
            get {
                return ResourceManager.GetString("ProgressDialogExportingRecords", resourceCulture);
            }
        }

        public static string ProgressDialogExportingRecordsError {
            get {
                return ResourceManager.GetString("ProgressDialogExportingRecordsError", resourceCulture);
            }
        }

        public static string ProgressDialogExportingSettings {
            get {
                return ResourceManager.GetString("ProgressDialogExportingSettings", resourceCulture);
            }
        }

        public static string ProgressDialogExportingSettingsError {
            get {
                return ResourceManager.GetString("ProgressDialogExportingSettingsError", resourceCulture);
            }
        }

        public static string ProgressDialogExportLog {
            get {
                return ResourceManager.GetString("ProgressDialogExportLog", resourceCulture);
            }
        }

        public static string ProgressDialogExportLogError {
            get {
                return ResourceManager.GetString("ProgressDialogExportLogError", resourceCulture);
            }
        }

        public static string ProgressDialogExportLogTitle {
            get {
                return ResourceManager.GetString("ProgressDialogExportLogTitle", resourceCulture);
            }
        }

        public static string ProgressDialogExportRecords {
            get {
                return ResourceManager.GetString("ProgressDialogExportRecords", resourceCulture);
            }
        }

        public static string ProgressDialogExportSettings {
            get {
                return ResourceManager.GetString("ProgressDialogExportSettings", resourceCulture);
            }
        }

        public static string ProgressDialogFilterExported {
            get {
                return ResourceManager.GetString("ProgressDialogFilterExported", resourceCulture);
            }
        }

        public static string ProgressDialogFilterImported {
            get {
                return ResourceManager.GetString("ProgressDialogFilterImported", resourceCulture);
            }
        }

        public static string ProgressDialogGetInstalledApplications {
            get {
                return ResourceManager.GetString("ProgressDialogGetInstalledApplications", resourceCulture);
            }
        }

        public static string ProgressDialogGettingInstalledApps {
            get {
                return ResourceManager.GetString("ProgressDialogGettingInstalledApps", resourceCulture);
            }
        }

        public static string ProgressDialogImportFilter {
            get {
                return ResourceManager.GetString("ProgressDialogImportFilter", resourceCulture);
            }
        }

        public static string ProgressDialogImportingFilter {
            get {
                return ResourceManager.GetString("ProgressDialogImportingFilter", resourceCulture);
            }
        }

        public static string ProgressDialogImportingRecords {
            get {
                return ResourceManager.GetString("ProgressDialogImportingRecords", resourceCulture);
            }
        }

        public static string ProgressDialogImportingRecordsError {
            get {
                return ResourceManager.GetString("ProgressDialogImportingRecordsError", resourceCulture);
            }
        }

        public static string ProgressDialogImportingSettings {
            get {
                return ResourceManager.GetString("ProgressDialogImportingSettings", resourceCulture);
            }
        }

        public static string ProgressDialogImportingSettingsError {
            get {
                return ResourceManager.GetString("ProgressDialogImportingSettingsError", resourceCulture);
            }
        }

        public static string ProgressDialogImportingUserConfiguration {
            get {
                return ResourceManager.GetString("ProgressDialogImportingUserConfiguration", resourceCulture);
            }
        }

        public static string ProgressDialogImportRecords {
            get {
                return ResourceManager.GetString("ProgressDialogImportRecords", resourceCulture);
            }
        }

        public static string ProgressDialogImportSettings {
            get {
                return ResourceManager.GetString("ProgressDialogImportSettings", resourceCulture);
            }
        }

        public static string ProgressDialogImportUserConfigurationTitle {
            get {
                return ResourceManager.GetString("ProgressDialogImportUserConfigurationTitle", resourceCulture);
            }
        }

        public static string ProgressDialogInstall {
            get {
                return ResourceManager.GetString("ProgressDialogInstall", resourceCulture);
            }
        }

        public static string ProgressDialogInstallCustomFilterTitle {
            get {
                return ResourceManager.GetString("ProgressDialogInstallCustomFilterTitle", resourceCulture);
            }
        }

        public static string ProgressDialogInstallingCustomFilter {
            get {
                return ResourceManager.GetString("ProgressDialogInstallingCustomFilter", resourceCulture);
            }
        }

        public static string ProgressDialogInstallingSubscriptions {
            get {
                return ResourceManager.GetString("ProgressDialogInstallingSubscriptions", resourceCulture);
            }
        }

        public static string ProgressDialogInstallingUserscript {
            get {
                return ResourceManager.GetString("ProgressDialogInstallingUserscript", resourceCulture);
            }
        }

        public static string ProgressDialogInstallSubscriptions {
            get {
                return ResourceManager.GetString("ProgressDialogInstallSubscriptions", resourceCulture);
            }
        }

        public static string ProgressDialogInstallUserscriptTitle {
            get {
                return ResourceManager.GetString("ProgressDialogInstallUserscriptTitle", resourceCulture);
            }
        }

        public static string ProgressDialogLogExported {
            get {
                return ResourceManager.GetString("ProgressDialogLogExported", resourceCulture);
            }
        }

        public static string ProgressDialogMessageSent {
            get {
                return ResourceManager.GetString("ProgressDialogMessageSent", resourceCulture);
            }
        }

        public static string ProgressDialogNewRule {
            get {
                return ResourceManager.GetString("ProgressDialogNewRule", resourceCulture);
            }
        }

        public static string ProgressDialogRecordsExported {
            get {
                return ResourceManager.GetString("ProgressDialogRecordsExported", resourceCulture);
            }
        }

        public static string ProgressDialogRecordsImported {
            get {
                return ResourceManager.GetString("ProgressDialogRecordsImported", resourceCulture);
            }
        }

        public static string ProgressDialogReinstallingUserscripts {
            get {
                return ResourceManager.GetString("ProgressDialogReinstallingUserscripts", resourceCulture);
            }
        }

        public static string ProgressDialogReinstallUserscript {
            get {
                return ResourceManager.GetString("ProgressDialogReinstallUserscript", resourceCulture);
            }
        }

        public static string ProgressDialogResetSettingsToDefaults {
            get {
                return ResourceManager.GetString("ProgressDialogResetSettingsToDefaults", resourceCulture);
            }
        }

        public static string ProgressDialogResettingSettingsToDefaults {
            get {
                return ResourceManager.GetString("ProgressDialogResettingSettingsToDefaults", resourceCulture);
            }
        }

        public static string ProgressDialogResettingSettingsToDefaultsError {
            get {
                return ResourceManager.GetString("ProgressDialogResettingSettingsToDefaultsError", resourceCulture);
            }
        }

        public static string ProgressDialogResettingUserscriptsToDefaults {
            get {
                return ResourceManager.GetString("ProgressDialogResettingUserscriptsToDefaults", resourceCulture);
            }
        }

        public static string ProgressDialogResettingUserscriptsToDefaultsError {
            get {
                return ResourceManager.GetString("ProgressDialogResettingUserscriptsToDefaultsError", resourceCulture);
            }
        }

        public static string ProgressDialogResetUserscriptsToDefaults {
            get {
                return ResourceManager.GetString("ProgressDialogResetUserscriptsToDefaults", resourceCulture);
            }
        }

        public static string ProgressDialogRetry {
            get {
                return ResourceManager.GetString("ProgressDialogRetry", resourceCulture);
            }
        }

        public static string ProgressDialogSaveAdvancedSettings {
            get {
                return ResourceManager.GetString("ProgressDialogSaveAdvancedSettings", resourceCulture);
            }
        }

        public static string ProgressDialogSaveAdvancedSettingsTitle {
            get {
                return ResourceManager.GetString("ProgressDialogSaveAdvancedSettingsTitle", resourceCulture);
            }
        }

        public static string ProgressDialogSaveGmProperties {
            get {
                return ResourceManager.GetString("ProgressDialogSaveGmProperties", resourceCulture);
            }
        }

        public static string ProgressDialogSaveSourceCode {
            get {
                return ResourceManager.GetString("ProgressDialogSaveSourceCode", resourceCulture);
            }
        }

        public static string ProgressDialogSavingAdvancedSettings {
            get {
                return ResourceManager.GetString("ProgressDialogSavingAdvancedSettings", resourceCulture);
            }
        }

        public static string ProgressDialogSavingGmProperties {
            get {
                return ResourceManager.GetString("ProgressDialogSavingGmProperties", resourceCulture);
            }
        }

        public static string ProgressDialogSavingSourceCode {
            get {
                return ResourceManager.GetString("ProgressDialogSavingSourceCode", resourceCulture);
            }
        }

        public static string ProgressDialogSendingMessage {
            get {
                return ResourceManager.GetString("ProgressDialogSendingMessage", resourceCulture);
            }
        }

        public static string ProgressDialogSendingMessageFail {
            get {
                return ResourceManager.GetString("ProgressDialogSendingMessageFail", resourceCulture);
            }
        }

        public static string ProgressDialogSendMessage {
            get {
                return ResourceManager.GetString("ProgressDialogSendMessage", resourceCulture);
            }
        }

        public static string ProgressDialogSettingsExported {
            get {
                return ResourceManager.GetString("ProgressDialogSettingsExported", resourceCulture);
            }
        }

        public static string ProgressDialogSettingsImported {
            get {
                return ResourceManager.GetString("ProgressDialogSettingsImported", resourceCulture);
            }
        }

        public static string ProgressDialogSettingsResetToDefaults {
            get {
                return ResourceManager.GetString("ProgressDialogSettingsResetToDefaults", resourceCulture);
            }
        }

        public static string ProgressDialogSourceCodeSaved {
            get {
                return ResourceManager.GetString("ProgressDialogSourceCodeSaved", resourceCulture);
            }
        }

        public static string ProgressDialogSourceGmPropertiesSaved {
            get {
                return ResourceManager.GetString("ProgressDialogSourceGmPropertiesSaved", resourceCulture);
            }
        }

        public static string ProgressDialogSubscriptionsInstalled {
            get {
                return ResourceManager.GetString("ProgressDialogSubscriptionsInstalled", resourceCulture);
            }
        }

        public static string ProgressDialogSupport {
            get {
                return ResourceManager.GetString("ProgressDialogSupport", resourceCulture);
            }
        }

        public static string ProgressDialogUninstallingUserscript {
            get {
                return ResourceManager.GetString("ProgressDialogUninstallingUserscript", resourceCulture);
            }
        }

        public static string ProgressDialogUninstallUserscript {
            get {
                return ResourceManager.GetString("ProgressDialogUninstallUserscript", resourceCulture);
            }
        }

        public static string ProgressDialogUserConfigurationImported {
            get {
                return ResourceManager.GetString("ProgressDialogUserConfigurationImported", resourceCulture);
            }
        }

        public static string ProgressDialogUserscriptInstalled {
            get {
                return ResourceManager.GetString("ProgressDialogUserscriptInstalled", resourceCulture);
            }
        }

        public static string ProgressDialogUserscripts {
            get {
                return ResourceManager.GetString("ProgressDialogUserscripts", resourceCulture);
            }
        }

        public static string ProgressDialogUserscriptsException {
            get {
                return ResourceManager.GetString("ProgressDialogUserscriptsException", resourceCulture);
            }
        }

        public static string ProgressDialogUserscriptsExtensionSameNameErrorDescription {
            get {
                return ResourceManager.GetString("ProgressDialogUserscriptsExtensionSameNameErrorDescription", resourceCulture);
            }
        }

        public static string ProgressDialogUserscriptsExtensionSameNameErrorFinishButton {
            get {
                return ResourceManager.GetString("ProgressDialogUserscriptsExtensionSameNameErrorFinishButton", resourceCulture);
            }
        }

        public static string ProgressDialogUserscriptsExtensionSameNameErrorSecondButton {
            get {
                return ResourceManager.GetString("ProgressDialogUserscriptsExtensionSameNameErrorSecondButton", resourceCulture);
            }
        }

        public static string ProgressDialogUserscriptsExtensionSameNameErrorTitle {
            get {
                return ResourceManager.GetString("ProgressDialogUserscriptsExtensionSameNameErrorTitle", resourceCulture);
            }
        }

        public static string ProgressDialogUserscriptsFailed {
            get {
                return ResourceManager.GetString("ProgressDialogUserscriptsFailed", resourceCulture);
            }
        }

        public static string ProgressDialogUserscriptsFailedButtonText {
            get {
                return ResourceManager.GetString("ProgressDialogUserscriptsFailedButtonText", resourceCulture);
            }
        }

        public static string ProgressDialogUserscriptsFailedImportExtensionRetryButtonText {
            get {
                return ResourceManager.GetString("ProgressDialogUserscriptsFailedImportExtensionRetryButtonText", resourceCulture);
            }
        }

        public static string ProgressDialogUserscriptsFailedSaveExtension {
            get {
                return ResourceManager.GetString("ProgressDialogUserscriptsFailedSaveExtension", resourceCulture);
            }
        }

        public static string ProgressDialogUserscriptsInstalledError {
            get {
                return ResourceManager.GetString("ProgressDialogUserscriptsInstalledError", resourceCulture);
            }
        }

        public static string ProgressDialogUserscriptsInvalidInputButtonText {
            get {
                return ResourceManager.GetString("ProgressDialogUserscriptsInvalidInputButtonText", resourceCulture);
            }
        }

        public static string ProgressDialogUserscriptsInvalidInputDescription {
            get {
                return ResourceManager.GetString("ProgressDialogUserscriptsInvalidInputDescription", resourceCulture);
            }
        }

        public static string ProgressDialogUserscriptsInvalidInputTitle {
            get {
                return ResourceManager.GetString("ProgressDialogUserscriptsInvalidInputTitle", resourceCulture);
            }
        }

        public static string ProgressDialogUserscriptsProgressText {
            get {
                return ResourceManager.GetString("ProgressDialogUserscriptsProgressText", resourceCulture);
            }
        }

        public static string ProgressDialogUserscriptsReinstalled {
            get {
                return ResourceManager.GetString("ProgressDialogUserscriptsReinstalled", resourceCulture);
            }
        }

        public static string ProgressDialogUserscriptsResetToDefaults {
            get {
                return ResourceManager.GetString("ProgressDialogUserscriptsResetToDefaults", resourceCulture);
            }
        }

        public static string ProgressDialogUserscriptsUnsupportedUserstyle {
            get {
                return ResourceManager.GetString("ProgressDialogUserscriptsUnsupportedUserstyle", resourceCulture);
            }
        }

        public static string ProgressDialogUserscriptUninstalled {
            get {
                return ResourceManager.GetString("ProgressDialogUserscriptUninstalled", resourceCulture);
            }
        }

        public static string ProgressPrepareDialogAddingRule {
            get {
                return ResourceManager.GetString("ProgressPrepareDialogAddingRule", resourceCulture);
            }
        }

        public static string ProgressPreparingDialogAddingRule {
            get {
                return ResourceManager.GetString("ProgressPreparingDialogAddingRule", resourceCulture);
            }
        }

        public static string Purchase {
            get {
                return ResourceManager.GetString("Purchase", resourceCulture);
            }
        }

        public static string RecommendedFilterTag {
            get {
                return ResourceManager.GetString("RecommendedFilterTag", resourceCulture);
            }
        }

        public static string Renew {
            get {
                return ResourceManager.GetString("Renew", resourceCulture);
            }
        }

        public static string RestartPCRequiredAfterUpdate {
            get {
                return ResourceManager.GetString("RestartPCRequiredAfterUpdate", resourceCulture);
            }
        }

        public static string RestartPCRequiredTitle {
            get {
                return ResourceManager.GetString("RestartPCRequiredTitle", resourceCulture);
            }
        }

        public static string RuleTextDuplicateErrorText {
            get {
                return ResourceManager.GetString("RuleTextDuplicateErrorText", resourceCulture);
            }
        }

        public static string RuleTextValidationError {
            get {
                return ResourceManager.GetString("RuleTextValidationError", resourceCulture);
            }
        }

        public static string SecureDnsFilteringMethodFilterTransparentlyDescription {
            get {
                return ResourceManager.GetString("SecureDnsFilteringMethodFilterTransparentlyDescription", resourceCulture);
            }
        }

        public static string SecureDnsFilteringMethodRedirectToChosenDnsServerDescription {
            get {
                return ResourceManager.GetString("SecureDnsFilteringMethodRedirectToChosenDnsServerDescription", resourceCulture);
            }
        }

        public static string SettingsUpgradeFailedPopupText {
            get {
                return ResourceManager.GetString("SettingsUpgradeFailedPopupText", resourceCulture);
            }
        }

        public static string SettingsUpgradeFailedPopupTitle {
            get {
                return ResourceManager.GetString("SettingsUpgradeFailedPopupTitle", resourceCulture);
            }
        }

        public static string ShortTrialDialogEmailInUse {
            get {
                return ResourceManager.GetString("ShortTrialDialogEmailInUse", resourceCulture);
            }
        }

        public static string ShortTrialDialogEmailInvalid {
            get {
                return ResourceManager.GetString("ShortTrialDialogEmailInvalid", resourceCulture);
            }
        }

        public static string ShortTrialDialogServiceError {
            get {
                return ResourceManager.GetString("ShortTrialDialogServiceError", resourceCulture);
            }
        }

        public static string ShowHideWindowNotificationDescription {
            get {
                return ResourceManager.GetString("ShowHideWindowNotificationDescription", resourceCulture);
            }
        }

        public static string ShowHideWindowNotificationTitle {
            get {
                return ResourceManager.GetString("ShowHideWindowNotificationTitle", resourceCulture);
            }
        }

        public static string SocksProxyErrorNotificationDescription {
            get {
                return ResourceManager.GetString("SocksProxyErrorNotificationDescription", resourceCulture);
            }
        }

        public static string SocksProxyErrorNotificationTitle {
            get {
                return ResourceManager.GetString("SocksProxyErrorNotificationTitle", resourceCulture);
            }
        }

        public static string SplashScreenTitle {
            get {
                return ResourceManager.GetString("SplashScreenTitle", resourceCulture);
            }
        }

        public static string SslExclusionsDialogOwlButtonText {
            get {
                return ResourceManager.GetString("SslExclusionsDialogOwlButtonText", resourceCulture);
            }
        }
    }
}
