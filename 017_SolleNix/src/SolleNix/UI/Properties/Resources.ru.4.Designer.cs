namespace Sollenix.UI.Properties {
    public partial class Resources_ru {
        
        public static string PasswordDialogEnterPassword {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("PasswordDialogEnterPassword", eVLkwLmZG9)));
            }
        }
        
        public static string PasswordDialogEnterPasswordDescription {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("PasswordDialogEnterPasswordDescription", eVLkwLmZG9)));
            }
        }
        
        public static string PasswordEnterDialogWrongPasswordTooltip {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("PasswordEnterDialogWrongPasswordTooltip", eVLkwLmZG9)));
            }
        }
        
        public static string PasswordProtectionDialogConfirmPassword {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("PasswordProtectionDialogConfirmPassword", eVLkwLmZG9)));
            }
        }
        
        public static string PasswordProtectionDialogDescription {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("PasswordProtectionDialogDescription", eVLkwLmZG9)));
            }
        }
        
        public static string PasswordProtectionDialogEmptyPassword {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("PasswordProtectionDialogEmptyPassword", eVLkwLmZG9)));
            }
        }
        
        public static string PasswordProtectionDialogNewPassword {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("PasswordProtectionDialogNewPassword", eVLkwLmZG9)));
            }
        }
        
        public static string PasswordProtectionDialogOldPassword {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("PasswordProtectionDialogOldPassword", eVLkwLmZG9)));
            }
        }
        
        public static string PasswordProtectionDialogPasswordNotMatchTooltip {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("PasswordProtectionDialogPasswordNotMatchTooltip", eVLkwLmZG9)));
            }
        }
        
        public static string PasswordProtectionDialogSave {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("PasswordProtectionDialogSave", eVLkwLmZG9)));
            }
        }
        
        public static string PasswordProtectionDialogTitle {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("PasswordProtectionDialogTitle", eVLkwLmZG9)));
            }
        }

        public static string PopupConnectionErrorDescription {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("PopupConnectionErrorDescription", eVLkwLmZG9)));
            }
        }
        
        public static string PopupConnectionErrorTitle {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("PopupConnectionErrorTitle", eVLkwLmZG9)));
            }
        }
        
        public static string PositiveIntegerValidationError {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("PositiveIntegerValidationError", eVLkwLmZG9)));
            }
        }
        
        public static string PreviewFilteringLogDetails {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("PreviewFilteringLogDetails", eVLkwLmZG9)));
            }
        }
        
        public static string PreviewFilteringLogDetailsLoading {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("PreviewFilteringLogDetailsLoading", eVLkwLmZG9)));
            }
        }
        
        public static string PreviewFilteringLogDetailsNotAvailable {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("PreviewFilteringLogDetailsNotAvailable", eVLkwLmZG9)));
            }
        }
        
        public static string PreviewFilteringLogDetailsSearchWatermark {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("PreviewFilteringLogDetailsSearchWatermark", eVLkwLmZG9)));
            }
        }
        
        public static string PreviewFilteringLogDetailsTooltipBeautifyText {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("PreviewFilteringLogDetailsTooltipBeautifyText", eVLkwLmZG9)));
            }
        }
        
        public static string PreviewFilteringLogDetailsTooltipSearchDown {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("PreviewFilteringLogDetailsTooltipSearchDown", eVLkwLmZG9)));
            }
        }
        
        public static string PreviewFilteringLogDetailsTooltipSearchUp {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("PreviewFilteringLogDetailsTooltipSearchUp", eVLkwLmZG9)));
            }
        }

        public static string ProgressDialogAddedRule {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogAddedRule", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogAddingRule {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogAddingRule", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogAddRule {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogAddRule", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogAdvancedSettingsSaved {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogAdvancedSettingsSaved", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogAdvancedSettingsSavingError {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogAdvancedSettingsSavingError", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogApplications {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogApplications", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogCheckingLicense {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogCheckingLicense", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogCheckLicense {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogCheckLicense", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogClose {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogClose", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogCloseButton {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogCloseButton", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogCustomFilter {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogCustomFilter", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogCustomFilterInstalled {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogCustomFilterInstalled", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogExportFilter {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogExportFilter", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogExportingFilter {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogExportingFilter", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogExportingLog {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogExportingLog", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogExportingRecords {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogExportingRecords", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogExportingRecordsError {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogExportingRecordsError", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogExportingSettings {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogExportingSettings", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogExportingSettingsError {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogExportingSettingsError", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogExportLog {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogExportLog", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogExportLogError {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogExportLogError", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogExportLogTitle {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogExportLogTitle", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogExportRecords {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogExportRecords", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogExportSettings {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogExportSettings", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogFilterExported {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogFilterExported", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogFilterImported {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogFilterImported", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogGetInstalledApplications {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogGetInstalledApplications", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogGettingInstalledApps {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogGettingInstalledApps", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogImportFilter {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogImportFilter", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogImportingFilter {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogImportingFilter", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogImportingRecords {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogImportingRecords", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogImportingRecordsError {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogImportingRecordsError", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogImportingSettings {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogImportingSettings", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogImportingSettingsError {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogImportingSettingsError", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogImportRecords {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogImportRecords", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogImportSettings {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogImportSettings", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogInstall {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogInstall", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogInstallCustomFilterTitle {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogInstallCustomFilterTitle", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogInstallingCustomFilter {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogInstallingCustomFilter", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogInstallingSubscriptions {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogInstallingSubscriptions", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogInstallingUserscript {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogInstallingUserscript", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogInstallSubscriptions {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogInstallSubscriptions", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogInstallUserscript {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogInstallUserscript", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogInstallUserscriptTitle {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogInstallUserscriptTitle", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogLicense {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogLicense", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogLicenseChecked {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogLicenseChecked", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogLicenseReset {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogLicenseReset", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogLogExported {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogLogExported", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogMessageSent {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogMessageSent", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogNewRule {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogNewRule", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogRecordsExported {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogRecordsExported", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogRecordsImported {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogRecordsImported", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogReinstallingUserscripts {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogReinstallingUserscripts", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogReinstallUserscript {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogReinstallUserscript", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogResetLicense {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogResetLicense", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogResettingLicense {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogResettingLicense", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogResettingUserscriptsToDefaults {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogResettingUserscriptsToDefaults", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogResettingUserscriptsToDefaultsError {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogResettingUserscriptsToDefaultsError", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogResetUserscriptsToDefaults {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogResetUserscriptsToDefaults", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogRetry {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogRetry", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogSaveAdvancedSettings {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogSaveAdvancedSettings", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogSaveAdvancedSettingsTitle {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogSaveAdvancedSettingsTitle", eVLkwLmZG9)));
            }
        }
    }
}
