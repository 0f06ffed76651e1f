namespace Sollenix.UI.Properties {
    public partial class Resources {
        
        public static string SslExclusionsDialogOwlText {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.LK(), resourceCulture);
            }
        }
        
        public static string SslExclusionsDialogTitle {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Lk(), resourceCulture);
            }
        }
        
        public static string SslExclusionsSearchExclusion {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.LL(), resourceCulture);
            }
        }
        
        public static string StartFilteringFailedMessage {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Ll(), resourceCulture);
            }
        }
        
        public static string StealthModeBrowserApi {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.LM(), resourceCulture);
            }
        }
        
        public static string StealthModeMiscellaneous {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Lm(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsAdvertisingID {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.LN(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsAdvertisingIDHelp {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Ln(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsBlockFirstPartyCookie {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.LO(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsBlockFirstPartyCookieHelp {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Lo(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsBlockFirstPartyCookiePeriodHelp {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.LP(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsBlockFirstPartyCookieWarning {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Lp(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsBlockLocationApi {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.LQ(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsBlockLocationApiHelp {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Lq(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsBlockPushApi {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.LR(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsBlockPushApiHelp {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Lr(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsBlockThirdPartyAuthorization {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.LS(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsBlockThirdPartyAuthorizationHelp {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Ls(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsBlockThirdPartyAuthorizationWarning {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.LT(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsBlockThirdPartyCookie {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Lt(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsBlockThirdPartyCookieHelp {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.LU(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsBlockThirdPartyCookiePeriodHelp {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Lu(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsBlockTrackers {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.LV(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsBlockTrackersHelp {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Lv(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsBlockWebRtc {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.LW(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsBlockWebRtcHelp {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Lw(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsBlockWebRtcWarning {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.LX(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsCustomIpHelp {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Lx(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsCustomUserAgentHelp {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.LY(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsDisable {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Ly(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsDisableCache {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.LZ(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsDisableCahceHelp {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Lz(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsDoNotTrack {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lA(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsDoNotTrackHelp {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.la(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsEnable {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lB(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsHideIp {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lb(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsHideIpWatermark {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lC(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsHideQueries {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lc(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsHideQueriesHelp {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lD(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsHideReferrer {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.ld(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsHideReferrerHelp {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lE(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsHideTlsSni {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.le(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsHideTlsSniHelp {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lF(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsHideUserAgent {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lf(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsIpError {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lG(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsRefererWatermark {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lg(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsStripUrl {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lH(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsTitle {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lh(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsTitleDescription {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lI(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsUserAgentInvalidCharactersErrorText {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.li(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsUserAgentWatermark {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lJ(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsWAPPushMessageRoutingService {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lj(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsWAPPushMessageRoutingServiceHelp {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lK(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsWindowsDefender {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lk(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsWindowsDefenderHelp {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lL(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsWindowsRecall {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.ll(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsWindowsRecallHelp {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lM(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsWindowsTelemetry {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lm(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsWindowsTelemetryHelp {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lN(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsXClientData {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.ln(), resourceCulture);
            }
        }
        
        public static string StealthModeSettingsXClientDataHelp {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lO(), resourceCulture);
            }
        }
        
        public static string StealthModeTrackingMethods {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lo(), resourceCulture);
            }
        }
        
        public static string StealthModeUserAgentsExamples {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lP(), resourceCulture);
            }
        }
        
        public static string StealthModeWindowsTracking {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lp(), resourceCulture);
            }
        }
        
        public static string StoreWarningText {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lQ(), resourceCulture);
            }
        }
        
        public static string StoreWarningTitle {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lq(), resourceCulture);
            }
        }
        
        public static string StripUrlParamsHasBeenDeleted {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lR(), resourceCulture);
            }
        }
        
        public static string SupportDialogDescription {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lr(), resourceCulture);
            }
        }
        
        public static string SupportDialogDescriptionParagraph {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lS(), resourceCulture);
            }
        }
        
        public static string SupportDialogDiagnosticReport {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.ls(), resourceCulture);
            }
        }
        
        public static string SupportDialogDiagnosticReportHelp {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lT(), resourceCulture);
            }
        }
        
        public static string SupportDialogEmailWatermark {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lt(), resourceCulture);
            }
        }
        
        public static string SupportDialogInvalidEmailTooltip {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lU(), resourceCulture);
            }
        }
        
        public static string SupportDialogMessage {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lu(), resourceCulture);
            }
        }
        
        public static string SupportDialogMessageWatermark {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lV(), resourceCulture);
            }
        }
        
        public static string SupportDialogProblemType {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lv(), resourceCulture);
            }
        }
        
        public static string SupportDialogProblemTypeBugReport {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lW(), resourceCulture);
            }
        }
        
        public static string SupportDialogProblemTypeCustom {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lw(), resourceCulture);
            }
        }
        
        public static string SupportDialogProblemTypeFeatureRequest {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lX(), resourceCulture);
            }
        }
        
        public static string SupportDialogSendMessageButton {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lx(), resourceCulture);
            }
        }
        
        public static string SupportDialogTitle {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lY(), resourceCulture);
            }
        }
        
        public static string SupportDialogYourEmail {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.ly(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuAbout {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lZ(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuAdvanced {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.lz(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuAdvancedSettings {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.MA(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuBuyFullVersion {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Ma(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuCheckFilterUpdate {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.MB(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuCheckUpdate {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Mb(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuDebugLogDescription {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.MC(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuDebugLogHeader {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Mc(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuDisableProtection {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.MD(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuEnableProtection {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Md(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuExit {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.ME(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuExitWarningText {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Me(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuExitWarningTitle {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.MF(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuExitWithoutStop {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Mf(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuExportLog {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.MG(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuLastPopupMessage {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Mg(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuLoggingLevel {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.MH(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuLoggingLevelDebug {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Mh(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuLoggingLevelDefault {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.MI(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuNewVersionAvaliable {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Mi(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuOpenSollenix {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.MJ(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuOpenDnsEditor {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Mj(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuOpenDnsFilters {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.MK(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuOpenFilterEditor {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Mk(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuOpenFilteringLog {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.ML(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuResetSettings {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Ml(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuResetSettingsDescription {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.MM(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuResetStatistics {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Mm(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuResetStatisticsDescription {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.MN(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuResetStatisticsSuccessDescription {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Mn(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuResetStatisticsSuccessTitle {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.MO(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuResetStatisticsTitle {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Mo(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuSettings {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.MP(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuSupport {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Mp(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuTemporarilyDisableProtection {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.MQ(), resourceCulture);
            }
        }
        
        public static string TaskbarMenuTools {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Mq(), resourceCulture);
            }
        }
        
        public static string TooLongRuleWarningDescription {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.MR(), resourceCulture);
            }
        }
        
        public static string TooLongRuleWarningTitle {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Mr(), resourceCulture);
            }
        }
        
        public static string TrayUpdateNotFoundBallonMessageFormat {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.MS(), resourceCulture);
            }
        }
        
        public static string TrayUpdateSuccessBallonMessageFormat {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Ms(), resourceCulture);
            }
        }
        
        public static string Trial {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.MT(), resourceCulture);
            }
        }
        
        public static string TrialExpired {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Mt(), resourceCulture);
            }
        }
        
        public static string TrialExpiringPopupText {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.MU(), resourceCulture);
            }
        }
        
        public static string TrialExpiringPopupTitle {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Mu(), resourceCulture);
            }
        }
        
        public static string TrustedFilterTag {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.MV(), resourceCulture);
            }
        }
        
        public static string UnknowCertificateDetectedPopupButtonTitle {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Mv(), resourceCulture);
            }
        }
        
        public static string UnknowCertificateDetectedPopupDescription {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.MW(), resourceCulture);
            }
        }
        
        public static string UnknowCertificateDetectedPopupTitle {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Mw(), resourceCulture);
            }
        }
        
        public static string UnsafePopupDescription {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.MX(), resourceCulture);
            }
        }
        
        public static string UnsafePopupSiteUrl {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Mx(), resourceCulture);
            }
        }
        
        public static string UnsafePopupThreatBlocked {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.MY(), resourceCulture);
            }
        }
        
        public static string UpdateBaloonCheckTitle {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.My(), resourceCulture);
            }
        }
        
        public static string UpdateBaloonSuccessTitle {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.MZ(), resourceCulture);
            }
        }
        
        public static string UpdateChannelBeta {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.Mz(), resourceCulture);
            }
        }
        
        public static string UpdateChannelNightly {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.mA(), resourceCulture);
            }
        }
        
        public static string UpdateChannelRelease {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.ma(), resourceCulture);
            }
        }
        
        public static string UpdateCheckFailedPopupHeader {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.mB(), resourceCulture);
            }
        }
        
        public static string UpdateCheckFailedPopupText {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.mb(), resourceCulture);
            }
        }
        
        public static string UpdateDownloadFailedPopupHeader {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.mC(), resourceCulture);
            }
        }
        
        public static string UpdateDownloadFailedPopupNoVersionText {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.mc(), resourceCulture);
            }
        }
        
        public static string UpdateDownloadFailedPopupWithVersionTextTemplate {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.mD(), resourceCulture);
            }
        }
        
        public static string UpdateFailedPopupNoVersionText {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.md(), resourceCulture);
            }
        }
        
        public static string UpdateFailedPopupWithVersionTextTemplate {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.mE(), resourceCulture);
            }
        }
        
        public static string UpdateSuccessBallonMessageFormat {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.me(), resourceCulture);
            }
        }
        
        public static string UrlOrPathValidationError {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.mF(), resourceCulture);
            }
        }
        
        public static string UrlValidationError {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.mf(), resourceCulture);
            }
        }
        
        public static string UserConfigurationDialogErrorWhileImporting {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.mG(), resourceCulture);
            }
        }
        
        public static string UserFilterDescription {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.mg(), resourceCulture);
            }
        }
        
        public static string UserFilterEmptyPlaceholder {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.mH(), resourceCulture);
            }
        }
        
        public static string UserFilterName {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.mh(), resourceCulture);
            }
        }
        
        public static string UserFiltersGroupName {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.mI(), resourceCulture);
            }
        }
        
        public static string UserscriptDetectDialogExtensionTypeText {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.mi(), resourceCulture);
            }
        }
        
        public static string UserscriptDetectedDialogIgnoreButton {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.mJ(), resourceCulture);
            }
        }
        
        public static string UserscriptDetectedDialogMetaName {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.mj(), resourceCulture);
            }
        }
        
        public static string UserscriptDialogDialogMetaDscription {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.mK(), resourceCulture);
            }
        }
        
        public static string UserscriptDialogMetaDownloadUrl {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.mk(), resourceCulture);
            }
        }
        
        public static string UserscriptDialogMetaUnsafeCspRequiredWarning {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.mL(), resourceCulture);
            }
        }
        
        public static string UserscriptDialogMetaVersion {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.ml(), resourceCulture);
            }
        }
        
        public static string UserscriptEditorDialogCopy {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.mM(), resourceCulture);
            }
        }
        
        public static string UserscriptEditorDialogCut {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.mm(), resourceCulture);
            }
        }
        
        public static string UserscriptEditorDialogDelete {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.mN(), resourceCulture);
            }
        }
        
        public static string UserscriptEditorDialogImproveReadability {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.mn(), resourceCulture);
            }
        }
        
        public static string UserscriptEditorDialogLoading {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.mO(), resourceCulture);
            }
        }
        
        public static string UserscriptEditorDialogPaste {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.mo(), resourceCulture);
            }
        }
        
        public static string UserscriptEditorDialogRedo {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.mP(), resourceCulture);
            }
        }
        
        public static string UserscriptEditorDialogSave {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.mp(), resourceCulture);
            }
        }
        
        public static string UserscriptEditorDialogSearch {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.mQ(), resourceCulture);
            }
        }
        
        public static string UserscriptEditorDialogUndo {
            get {
                return global::Sollenix.UI.Properties.Resources.ResourceManager.GetString(va.vb.mq(), resourceCulture);
            }
        }
    }
}
