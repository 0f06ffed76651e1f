namespace Sollenix.UI.Properties {
    public partial class Resources_ru {

        public static string ProgressDialogSaveGmProperties {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogSaveGmProperties", eVLkwLmZG9)));
            }
        }

        public static string ProgressDialogSaveSourceCode {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogSaveSourceCode", eVLkwLmZG9)));
            }
        }

        public static string ProgressDialogSavingAdvancedSettings {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogSavingAdvancedSettings", eVLkwLmZG9)));
            }
        }

        public static string ProgressDialogSavingGmProperties {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogSavingGmProperties", eVLkwLmZG9)));
            }
        }

        public static string ProgressDialogSavingSourceCode {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogSavingSourceCode", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogSendingMessage {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogSendingMessage", eVLkwLmZG9)));
            }
        }

        public static string ProgressDialogSendMessage {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogSendMessage", eVLkwLmZG9)));
            }
        }

        public static string ProgressDialogSettingsExported {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogSettingsExported", eVLkwLmZG9)));
            }
        }

        public static string ProgressDialogSettingsImported {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogSettingsImported", eVLkwLmZG9)));
            }
        }

        public static string ProgressDialogSourceCodeSaved {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogSourceCodeSaved", eVLkwLmZG9)));
            }
        }

        public static string ProgressDialogSourceGmPropertiesSaved {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogSourceGmPropertiesSaved", eVLkwLmZG9)));
            }
        }

        public static string ProgressDialogSubscriptionsInstalled {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogSubscriptionsInstalled", eVLkwLmZG9)));
            }
        }

        public static string ProgressDialogSupport {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogSupport", eVLkwLmZG9)));
            }
        }

        public static string ProgressDialogUninstallingUserscript {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogUninstallingUserscript", eVLkwLmZG9)));
            }
        }

        public static string ProgressDialogUninstallUserscript {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogUninstallUserscript", eVLkwLmZG9)));
            }
        }

        public static string ProgressDialogUserscriptInstalled {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogUserscriptInstalled", eVLkwLmZG9)));
            }
        }

        public static string ProgressDialogUserscripts {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogUserscripts", eVLkwLmZG9)));
            }
        }
        
        public static string ProgressDialogUserscriptsReinstalled {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogUserscriptsReinstalled", eVLkwLmZG9)));
            }
        }

        public static string ProgressDialogUserscriptsResetToDefaults {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogUserscriptsResetToDefaults", eVLkwLmZG9)));
            }
        }

        public static string ProgressDialogUserscriptUninstalled {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressDialogUserscriptUninstalled", eVLkwLmZG9)));
            }
        }

        public static string ProgressPrepareDialogAddingRule {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressPrepareDialogAddingRule", eVLkwLmZG9)));
            }
        }

        public static string ProgressPreparingDialogAddingRule {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProgressPreparingDialogAddingRule", eVLkwLmZG9)));
            }
        }

        public static string ProtectedDeclensionDual {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProtectedDeclensionDual", eVLkwLmZG9)));
            }
        }

        public static string ProtectedDeclensionPlural {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProtectedDeclensionPlural", eVLkwLmZG9)));
            }
        }

        public static string ProtectedDeclensionSingular {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("ProtectedDeclensionSingular", eVLkwLmZG9)));
            }
        }

        public static string Purchase {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("Purchase", eVLkwLmZG9)));
            }
        }

        public static string RuleDeclensionDual {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("RuleDeclensionDual", eVLkwLmZG9)));
            }
        }

        public static string RuleDeclensionPlural {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("RuleDeclensionPlural", eVLkwLmZG9)));
            }
        }

        public static string RuleDeclensionSingular {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("RuleDeclensionSingular", eVLkwLmZG9)));
            }
        }        

        public static string RuleTextValidationError {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("RuleTextValidationError", eVLkwLmZG9)));
            }
        }

        public static string SplashScreenTitle {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("SplashScreenTitle", eVLkwLmZG9)));
            }
        }

        public static string SslExclusionsDialogOwlButtonText {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("SslExclusionsDialogOwlButtonText", eVLkwLmZG9)));
            }
        }

        public static string SslExclusionsDialogOwlText {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("SslExclusionsDialogOwlText", eVLkwLmZG9)));
            }
        }

        public static string SslExclusionsDialogTitle {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("SslExclusionsDialogTitle", eVLkwLmZG9)));
            }
        }

        public static string SslExclusionsSearchExclusion {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("SslExclusionsSearchExclusion", eVLkwLmZG9)));
            }
        }

        public static string StealthModeBrowserApi {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeBrowserApi", eVLkwLmZG9)));
            }
        }

        public static string StealthModeMiscellaneous {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeMiscellaneous", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsBlockCookieHelp {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsBlockCookieHelp", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsBlockFirstPartyCookie {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsBlockFirstPartyCookie", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsBlockFirstPartyCookieHelp {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsBlockFirstPartyCookieHelp", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsBlockFirstPartyCookiePeriodHelp {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsBlockFirstPartyCookiePeriodHelp", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsBlockFirstPartyCookieWarning {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsBlockFirstPartyCookieWarning", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsBlockFlash {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsBlockFlash", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsBlockFlashHelp {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsBlockFlashHelp", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsBlockJava {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsBlockJava", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsBlockJavaHelp {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsBlockJavaHelp", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsBlockLocationApi {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsBlockLocationApi", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsBlockLocationApiHelp {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsBlockLocationApiHelp", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsBlockPushApi {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsBlockPushApi", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsBlockPushApiHelp {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsBlockPushApiHelp", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsBlockThirdPartyAuthorization {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsBlockThirdPartyAuthorization", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsBlockThirdPartyAuthorizationHelp {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsBlockThirdPartyAuthorizationHelp", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsBlockThirdPartyCookie {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsBlockThirdPartyCookie", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsBlockThirdPartyCookieHelp {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsBlockThirdPartyCookieHelp", eVLkwLmZG9)));
            }
        }
        
        public static string StealthModeSettingsBlockThirdPartyCookiePeriodHelp {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsBlockThirdPartyCookiePeriodHelp", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsBlockWebRtc {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsBlockWebRtc", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsBlockWebRtcHelp {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsBlockWebRtcHelp", eVLkwLmZG9)));
            }
        }
        
        public static string StealthModeSettingsCustomIpHelp {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsCustomIpHelp", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsCustomRefererHelp {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsCustomRefererHelp", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsCustomUserAgentHelp {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsCustomUserAgentHelp", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsDisableCache {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsDisableCache", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsDisableCahceHelp {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsDisableCahceHelp", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsDoNotTrack {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsDoNotTrack", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsDoNotTrackHelp {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsDoNotTrackHelp", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsEnable {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsEnable", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsEnableHelp {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsEnableHelp", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsHideIp {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsHideIp", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsHideIpHelp {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsHideIpHelp", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsHideIpWatermark {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsHideIpWatermark", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsHideQueries {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsHideQueries", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsHideQueriesHelp {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsHideQueriesHelp", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsHideReferrer {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsHideReferrer", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsHideReferrerHelp {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsHideReferrerHelp", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsHideUserAgent {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsHideUserAgent", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsHideUserAgentHelp {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsHideUserAgentHelp", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsRefererWatermark {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsRefererWatermark", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsStripUrl {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsStripUrl", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsStripUrlHelp {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsStripUrlHelp", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsTitle {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsTitle", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsTitleDescription {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsTitleDescription", eVLkwLmZG9)));
            }
        }

        public static string StealthModeSettingsUserAgentInvalidCharactersErrorText {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ((string)(ResourceManager.GetString("StealthModeSettingsUserAgentInvalidCharactersErrorText", eVLkwLmZG9)));
            }
        }        
    }
}
