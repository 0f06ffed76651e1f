namespace Sollenix.UI.Properties {
    using System.CodeDom.Compiler;
    using System.Runtime.CompilerServices;

    public partial class Resources_ru {

        public static string StealthModeSettingsUserAgentWatermark {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("StealthModeSettingsUserAgentWatermark", eVLkwLmZG9);
            }
        }
        
        public static string StealthModeSettingsXClientData {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("StealthModeSettingsXClientData", eVLkwLmZG9);
            }
        }
        
        public static string StealthModeSettingsXClientDataHelp {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("StealthModeSettingsXClientDataHelp", eVLkwLmZG9);
            }
        }
        
        public static string StealthModeTrackingMethods {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("StealthModeTrackingMethods", eVLkwLmZG9);
            }
        }
        
        public static string StealthModeValidUserAgents {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("StealthModeValidUserAgents", eVLkwLmZG9);
            }
        }
        
        public static string SupportDialogDescription {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("SupportDialogDescription", eVLkwLmZG9);
            }
        }
        
        public static string SupportDialogDescriptionParagraph {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("SupportDialogDescriptionParagraph", eVLkwLmZG9);
            }
        }
        
        public static string SupportDialogDiagnosticReport {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("SupportDialogDiagnosticReport", eVLkwLmZG9);
            }
        }
        
        public static string SupportDialogDiagnosticReportHelp {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("SupportDialogDiagnosticReportHelp", eVLkwLmZG9);
            }
        }
        
        public static string SupportDialogEmailWatermark {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("SupportDialogEmailWatermark", eVLkwLmZG9);
            }
        }
        
        public static string SupportDialogInvalidEmailTooltip {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("SupportDialogInvalidEmailTooltip", eVLkwLmZG9);
            }
        }
        
        public static string SupportDialogMessage {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("SupportDialogMessage", eVLkwLmZG9);
            }
        }
        
        public static string SupportDialogMessageWatermark {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("SupportDialogMessageWatermark", eVLkwLmZG9);
            }
        }
        
        public static string SupportDialogProblemType {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("SupportDialogProblemType", eVLkwLmZG9);
            }
        }
        
        public static string SupportDialogProblemTypeBugReport {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("SupportDialogProblemTypeBugReport", eVLkwLmZG9);
            }
        }
        
        public static string SupportDialogProblemTypeCustom {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("SupportDialogProblemTypeCustom", eVLkwLmZG9);
            }
        }
        
        public static string SupportDialogProblemTypeFeatureRequest {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("SupportDialogProblemTypeFeatureRequest", eVLkwLmZG9);
            }
        }
        
        public static string SupportDialogSendMessageButton {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("SupportDialogSendMessageButton", eVLkwLmZG9);
            }
        }
        
        public static string SupportDialogTitle {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("SupportDialogTitle", eVLkwLmZG9);
            }
        }
        
        public static string SupportDialogYourEmail {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("SupportDialogYourEmail", eVLkwLmZG9);
            }
        }
        
        public static string TaskbarMenuAbout {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TaskbarMenuAbout", eVLkwLmZG9);
            }
        }
        
        public static string TaskbarMenuAdvanced {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TaskbarMenuAdvanced", eVLkwLmZG9);
            }
        }
        
        public static string TaskbarMenuAdvancedSettings {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TaskbarMenuAdvancedSettings", eVLkwLmZG9);
            }
        }
        
        public static string TaskbarMenuCheckUpdate {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TaskbarMenuCheckUpdate", eVLkwLmZG9);
            }
        }
        
        public static string TaskbarMenuDebugLogDescription {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TaskbarMenuDebugLogDescription", eVLkwLmZG9);
            }
        }
        
        public static string TaskbarMenuDebugLogHeader {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TaskbarMenuDebugLogHeader", eVLkwLmZG9);
            }
        }
        
        public static string TaskbarMenuDisableProtection {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TaskbarMenuDisableProtection", eVLkwLmZG9);
            }
        }
        
        public static string TaskbarMenuEnableProtection {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TaskbarMenuEnableProtection", eVLkwLmZG9);
            }
        }
        
        public static string TaskbarMenuExit {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TaskbarMenuExit", eVLkwLmZG9);
            }
        }
        
        public static string TaskbarMenuExitWarningText {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TaskbarMenuExitWarningText", eVLkwLmZG9);
            }
        }
        
        public static string TaskbarMenuExitWarningTitle {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TaskbarMenuExitWarningTitle", eVLkwLmZG9);
            }
        }
        
        public static string TaskbarMenuExitWithoutStop {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TaskbarMenuExitWithoutStop", eVLkwLmZG9);
            }
        }
        
        public static string TaskbarMenuExportLog {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TaskbarMenuExportLog", eVLkwLmZG9);
            }
        }
        
        public static string TaskbarMenuLastPopupMessage {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TaskbarMenuLastPopupMessage", eVLkwLmZG9);
            }
        }
        
        public static string TaskbarMenuLicense {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TaskbarMenuLicense", eVLkwLmZG9);
            }
        }
        
        public static string TaskbarMenuLoggingLevel {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TaskbarMenuLoggingLevel", eVLkwLmZG9);
            }
        }
        
        public static string TaskbarMenuLoggingLevelDebug {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TaskbarMenuLoggingLevelDebug", eVLkwLmZG9);
            }
        }
        
        public static string TaskbarMenuLoggingLevelDefault {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TaskbarMenuLoggingLevelDefault", eVLkwLmZG9);
            }
        }

        public static string TaskbarMenuNewVersionAvaliable {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TaskbarMenuNewVersionAvaliable", eVLkwLmZG9);
            }
        }
        
        public static string TaskbarMenuOpenSollenix {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TaskbarMenuOpenSollenix", eVLkwLmZG9);
            }
        }

        public static string TaskbarMenuOpenFilterEditor {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TaskbarMenuOpenFilterEditor", eVLkwLmZG9);
            }
        }

        public static string TaskbarMenuOpenFilteringLog {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TaskbarMenuOpenFilteringLog", eVLkwLmZG9);
            }
        }
        
        public static string TaskbarMenuResetSettings {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TaskbarMenuResetSettings", eVLkwLmZG9);
            }
        }
        
        public static string TaskbarMenuResetSettingsDescription {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TaskbarMenuResetSettingsDescription", eVLkwLmZG9);
            }
        }
        
        public static string TaskbarMenuResetStatistics {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TaskbarMenuResetStatistics", eVLkwLmZG9);
            }
        }
        
        public static string TaskbarMenuResetStatisticsDescription {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TaskbarMenuResetStatisticsDescription", eVLkwLmZG9);
            }
        }
        
        public static string TaskbarMenuResetStatisticsSuccessDescription {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TaskbarMenuResetStatisticsSuccessDescription", eVLkwLmZG9);
            }
        }
        
        public static string TaskbarMenuResetStatisticsSuccessTitle {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TaskbarMenuResetStatisticsSuccessTitle", eVLkwLmZG9);
            }
        }
        
        public static string TaskbarMenuResetStatisticsTitle {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TaskbarMenuResetStatisticsTitle", eVLkwLmZG9);
            }
        }
        
        public static string TaskbarMenuSettings {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TaskbarMenuSettings", eVLkwLmZG9);
            }
        }
        
        public static string TaskbarMenuSupport {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TaskbarMenuSupport", eVLkwLmZG9);
            }
        }
        
        public static string TaskbarMenuTools {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TaskbarMenuTools", eVLkwLmZG9);
            }
        }
        
        public static string TrayUpdateNotFoundBallonMessageFormat {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TrayUpdateNotFoundBallonMessageFormat", eVLkwLmZG9);
            }
        }
        
        public static string TrayUpdateSuccessBallonMessageFormat {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TrayUpdateSuccessBallonMessageFormat", eVLkwLmZG9);
            }
        }
        
        public static string Trial {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("Trial", eVLkwLmZG9);
            }
        }
        
        public static string TrialExpiringPopupText {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TrialExpiringPopupText", eVLkwLmZG9);
            }
        }
        
        public static string TrialExpiringPopupTitle {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TrialExpiringPopupTitle", eVLkwLmZG9);
            }
        }
        
        public static string UnsafePopupDescription {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("UnsafePopupDescription", eVLkwLmZG9);
            }
        }
        
        public static string UnsafePopupSiteUrl {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("UnsafePopupSiteUrl", eVLkwLmZG9);
            }
        }
        
        public static string UnsafePopupThreatBlocked {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("UnsafePopupThreatBlocked", eVLkwLmZG9);
            }
        }
        
        public static string UpdateBaloonCheckTitle {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("UpdateBaloonCheckTitle", eVLkwLmZG9);
            }
        }
        
        public static string UpdateBaloonSuccessTitle {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("UpdateBaloonSuccessTitle", eVLkwLmZG9);
            }
        }
        
        public static string UpdateDetailsChangelog {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("UpdateDetailsChangelog", eVLkwLmZG9);
            }
        }
        
        public static string UpdateDetailsHeader {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("UpdateDetailsHeader", eVLkwLmZG9);
            }
        }
        
        public static string UpdateDialogInstallButtonText {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("UpdateDialogInstallButtonText", eVLkwLmZG9);
            }
        }
        
        public static string UpdateSuccessBallonMessageFormat {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("UpdateSuccessBallonMessageFormat", eVLkwLmZG9);
            }
        }
        
        public static string UrlOrPathValidationError {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("UrlOrPathValidationError", eVLkwLmZG9);
            }
        }
        
        public static string UrlValidationError {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("UrlValidationError", eVLkwLmZG9);
            }
        }
        
        public static string UserDeclensionDual {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("UserDeclensionDual", eVLkwLmZG9);
            }
        }
        
        public static string UserDeclensionPlural {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("UserDeclensionPlural", eVLkwLmZG9);
            }
        }
        
        public static string UserDeclensionSingular {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("UserDeclensionSingular", eVLkwLmZG9);
            }
        }
        
        public static string UserFilterDescription {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("UserFilterDescription", eVLkwLmZG9);
            }
        }
        
        public static string UserFilterEmptyPlaceholder {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("UserFilterEmptyPlaceholder", eVLkwLmZG9);
            }
        }
        
        public static string UserFilterName {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("UserFilterName", eVLkwLmZG9);
            }
        }
        
        public static string UserscriptDetectedDialogIgnoreButton {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("UserscriptDetectedDialogIgnoreButton", eVLkwLmZG9);
            }
        }
        
        public static string UserscriptDetectedDialogMetaName {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("UserscriptDetectedDialogMetaName", eVLkwLmZG9);
            }
        }
        
        public static string UserscriptDialogDialogMetaDscription {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("UserscriptDialogDialogMetaDscription", eVLkwLmZG9);
            }
        }
        
        public static string UserscriptDialogMetaDownloadUrl {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("UserscriptDialogMetaDownloadUrl", eVLkwLmZG9);
            }
        }
        
        public static string UserscriptDialogMetaVersion {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("UserscriptDialogMetaVersion", eVLkwLmZG9);
            }
        }
        
        public static string UserscriptEditorDialogCopy {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("UserscriptEditorDialogCopy", eVLkwLmZG9);
            }
        }
        
        public static string UserscriptEditorDialogCut {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("UserscriptEditorDialogCut", eVLkwLmZG9);
            }
        }
        
        public static string UserscriptEditorDialogDelete {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("UserscriptEditorDialogDelete", eVLkwLmZG9);
            }
        }
        
        public static string UserscriptEditorDialogPaste {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("UserscriptEditorDialogPaste", eVLkwLmZG9);
            }
        }
        
        public static string UserscriptEditorDialogRedo {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("UserscriptEditorDialogRedo", eVLkwLmZG9);
            }
        }
    }
}
