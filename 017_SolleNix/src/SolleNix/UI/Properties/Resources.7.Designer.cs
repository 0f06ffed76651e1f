namespace Sollenix.UI.Properties {
    using SolleNix.Utils.Lang;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string similar to Browse....
        /// </summary>
        public static string UserscriptInstallDialogBrowseButton {
            get {
                return ResourceManager.GetString("UserscriptInstallDialogBrowseButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose a userscript file or enter a link to install it directly from the website.
        ///
        ///Userscripts are small isolated scripts similar to extensions. A popular library of userscripts is available at {0}.
        ///Note that some userscripts might conflict with other filters. Such incompatibility should be reported to the userscript server or author..
        /// </summary>
        public static string UserscriptInstallDialogDescription {
            get {
                return ResourceManager.GetString("UserscriptInstallDialogDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter the URL for installation....
        /// </summary>
        public static string UserscriptInstallDialogEnterUrlOrPath {
            get {
                return ResourceManager.GetString("UserscriptInstallDialogEnterUrlOrPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Install....
        /// </summary>
        public static string UserscriptInstallDialogInstall {
            get {
                return ResourceManager.GetString("UserscriptInstallDialogInstall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Get more extensions.
        /// </summary>
        public static string UserscriptInstallDialogMoreExtensions {
            get {
                return ResourceManager.GetString("UserscriptInstallDialogMoreExtensions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Install extension....
        /// </summary>
        public static string UserscriptInstallDialogTitle {
            get {
                return ResourceManager.GetString("UserscriptInstallDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warning: ongoing script update will be stopped..
        /// </summary>
        public static string UserscriptResetDialogTitle {
            get {
                return ResourceManager.GetString("UserscriptResetDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WARNING: the script settings that you&apos;ve made will be discarded.
        ///
        ///Execution whitelist, non-compatible website list, auto-update status, and custom source will be reset to values specified by the developer.
        ///No extension data will be deleted..
        /// </summary>
        public static string UserscriptResetToDefaultsDialogDescription {
            get {
                return ResourceManager.GetString("UserscriptResetToDefaultsDialogDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset to defaults?.
        /// </summary>
        public static string UserscriptResetToDefaultsDialogTitle {
            get {
                return ResourceManager.GetString("UserscriptResetToDefaultsDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Detect script automatically.
        /// </summary>
        public static string UserscriptSettingsDetectUserscript {
            get {
                return ResourceManager.GetString("UserscriptSettingsDetectUserscript", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable extension.
        /// </summary>
        public static string UserscriptSettingsEnableText {
            get {
                return ResourceManager.GetString("UserscriptSettingsEnableText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Turn off protection on this page.
        /// </summary>
        public static string UserscriptSettingsTitleDisable {
            get {
                return ResourceManager.GetString("UserscriptSettingsTitleDisable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are unsaved changes in the script configurator. Would you like to save them before proceeding?.
        /// </summary>
        public static string UserScriptSettingsUnsavedChangesDialogDescription {
            get {
                return ResourceManager.GetString("UserScriptSettingsUnsavedChangesDialogDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Don&apos;t save.
        /// </summary>
        public static string UserScriptSettingsUnsavedChangesDialogDiscardButton {
            get {
                return ResourceManager.GetString("UserScriptSettingsUnsavedChangesDialogDiscardButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save changes.
        /// </summary>
        public static string UserScriptSettingsUnsavedChangesDialogSaveButton {
            get {
                return ResourceManager.GetString("UserScriptSettingsUnsavedChangesDialogSaveButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unsaved changes.
        /// </summary>
        public static string UserScriptSettingsUnsavedChangesDialogTitle {
            get {
                return ResourceManager.GetString("UserScriptSettingsUnsavedChangesDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WARNING: all user data will be deleted (such as your notes and other script-related changes).
        /// </summary>
        public static string UserscriptUninstallDialogDescription {
            get {
                return ResourceManager.GetString("UserscriptUninstallDialogDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Uninstall the extension?.
        /// </summary>
        public static string UserscriptUninstallDialogTitle {
            get {
                return ResourceManager.GetString("UserscriptUninstallDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The userscript won&apos;t run because it requires custom manager&apos;s Content-Security-Policy configuration.
        ///
        ///WARNING: this might make websites insecure..
        /// </summary>
        public static string UserscriptUnsafeCspRequiredWarning {
            get {
                return ResourceManager.GetString("UserscriptUnsafeCspRequiredWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update in progress, please wait shortly....
        /// </summary>
        public static string UserscriptUpdateError {
            get {
                return ResourceManager.GetString("UserscriptUpdateError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Some ads may use spyware marks to track website visitors. SolleNix can remove such spyware marks in URLs..
        /// </summary>
        public static string UserStripUrlsFilterDescription {
            get {
                return ResourceManager.GetString("UserStripUrlsFilterDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Block trackers in ad URLs.
        /// </summary>
        public static string UserStripUrlsFilterName {
            get {
                return ResourceManager.GetString("UserStripUrlsFilterName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There was an error when updating the GM* properties, discarding changes..
        /// </summary>
        public static string UsescriptUpdateGmPropertiesError {
            get {
                return ResourceManager.GetString("UsescriptUpdateGmPropertiesError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View website certificate.
        /// </summary>
        public static string ViewWebsiteCertificateButton {
            get {
                return ResourceManager.GetString("ViewWebsiteCertificateButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View our website.
        /// </summary>
        public static string VpnPromoDownloadButtonText {
            get {
                return ResourceManager.GetString("VpnPromoDownloadButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Homepage.
        /// </summary>
        public static string VpnPromoHomepageButtonText {
            get {
                return ResourceManager.GetString("VpnPromoHomepageButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open Android app.
        /// </summary>
        public static string VpnPromoOpenAppButtonText {
            get {
                return ResourceManager.GetString("VpnPromoOpenAppButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use SolleNix VPN for Android for secure private connections via VPN server.
        /// </summary>
        public static string VpnPromoSettingsDescription {
            get {
                return ResourceManager.GetString("VpnPromoSettingsDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You need the exclusive SolleNix VPN to use Secure DNS.
        /// </summary>
        public static string WelcomeTrialText1 {
            get {
                return ResourceManager.GetString("WelcomeTrialText1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To get unlimited Secure DNS, simply subscribe to SolleNix VPN for Android.
        /// </summary>
        public static string WelcomeTrialText2 {
            get {
                return ResourceManager.GetString("WelcomeTrialText2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start your seven-day trial of SolleNix VPN now.
        /// </summary>
        public static string WelcomeTrialText3 {
            get {
                return ResourceManager.GetString("WelcomeTrialText3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Note: the free version is available on Android too.
        /// </summary>
        public static string WelcomeTrialText4 {
            get {
                return ResourceManager.GetString("WelcomeTrialText4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close window.
        /// </summary>
        public static string WindowCloseButtonText {
            get {
                return ResourceManager.GetString("WindowCloseButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximize window.
        /// </summary>
        public static string WindowMaximizeButtonText {
            get {
                return ResourceManager.GetString("WindowMaximizeButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimize window.
        /// </summary>
        public static string WindowMinimizeButtonText {
            get {
                return ResourceManager.GetString("WindowMinimizeButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Includes a list of advertising sources and services that display ads on their websites..
        /// </summary>
        public static string WizardAdBlockerAutoActivateHelp {
            get {
                return ResourceManager.GetString("WizardAdBlockerAutoActivateHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable SolleNix Base Filter as default ad blocking filter.
        /// </summary>
        public static string WizardAdBlockerAutoActivateText {
            get {
                return ResourceManager.GetString("WizardAdBlockerAutoActivateText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use as an all-in-one ad blocking and parental control solution in an app for Android..
        /// </summary>
        public static string WizardAndroidDescriptionText {
            get {
                return ResourceManager.GetString("WizardAndroidDescriptionText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to YOUR MOBILE OPTION.
        /// </summary>
        public static string WizardAndroidHeaderText {
            get {
                return ResourceManager.GetString("WizardAndroidHeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter by blocking banners and other intrusive ad formats on YouTube, Twitch, and Facebook and by scanning files from downloads.
        /// </summary>
        public static string WizardAssistantDescription {
            get {
                return ResourceManager.GetString("WizardAssistantDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable SolleNix Assistant.
        /// </summary>
        public static string WizardAssistantEnableText {
            get {
                return ResourceManager.GetString("WizardAssistantEnableText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Get SolleNix Assistant.
        /// </summary>
        public static string WizardAssistantGetExtension {
            get {
                return ResourceManager.GetString("WizardAssistantGetExtension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SolleNix Assistant.
        /// </summary>
        public static string WizardAssistantHeader {
            get {
                return ResourceManager.GetString("WizardAssistantHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back.
        /// </summary>
        public static string WizardBackButton {
            get {
                return ResourceManager.GetString("WizardBackButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finish.
        /// </summary>
        public static string WizardFinishButton {
            get {
                return ResourceManager.GetString("WizardFinishButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Block malicious sites.
        /// </summary>
        public static string WizardFishingBlockMaliciousSites {
            get {
                return ResourceManager.GetString("WizardFishingBlockMaliciousSites", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notify me when a threat is detected.
        /// </summary>
        public static string WizardFishingBlockNotify {
            get {
                return ResourceManager.GetString("WizardFishingBlockNotify", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SolleNix will use a local certificate to detect unsafe connections and block HTTPS websites containing hidden advertising. This mode can also block ads on any kind of website and require web browsers to be restarted..
        /// </summary>
        public static string WizardHttpsFilteringDescriptionHelp {
            get {
                return ResourceManager.GetString("WizardHttpsFilteringDescriptionHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In this mode, SolleNix will use a complicated blocking mechanism to reliably filter content of secure websites..
        /// </summary>
        public static string WizardHttpsFilteringDescriptionText {
            get {
                return ResourceManager.GetString("WizardHttpsFilteringDescriptionText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Block malicious sites such as phishing links in your browser to keep your identification data safe..
        /// </summary>
        public static string WizardPhishingDescriptionText {
            get {
                return ResourceManager.GetString("WizardPhishingDescriptionText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PHISHING PROTECTION.
        /// </summary>
        public static string WizardPhishingHeaderText {
            get {
                return ResourceManager.GetString("WizardPhishingHeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Block popups on all websites, including unwanted install menus and social media feed pushes..
        /// </summary>
        public static string WizardPopupsDescriptionText {
            get {
                return ResourceManager.GetString("WizardPopupsDescriptionText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to POPUP BLOCKER.
        /// </summary>
        public static string WizardPopupsHeaderText {
            get {
                return ResourceManager.GetString("WizardPopupsHeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This level is the default one offering a mix of protection and comfort. Ad blocking, placing ad networking cookies in the Privacy section, masking your Referrer Policy with DuckDuckGo Tracker Protection, and protection from WebRTC leaks are guaranteed. Additional protection is available for search engines such as Google and DuckDuckGo..
        /// </summary>
        public static string WizardPrivacyComfortDescription {
            get {
                return ResourceManager.GetString("WizardPrivacyComfortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Comfort.
        /// </summary>
        public static string WizardPrivacyComfortLevel {
            get {
                return ResourceManager.GetString("WizardPrivacyComfortLevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HIGHLY RECOMMENDED.
        /// </summary>
        public static string WizardPrivacyComfortLevelHeader {
            get {
                return ResourceManager.GetString("WizardPrivacyComfortLevelHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to We recommend including social tracking cookie blocking within privacy protection settings for better online protection..
        /// </summary>
        public static string WizardPrivacyDescriptionText {
            get {
                return ResourceManager.GetString("WizardPrivacyDescriptionText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to COOKIE FILTERING.
        /// </summary>
        public static string WizardPrivacyHeaderText {
            get {
                return ResourceManager.GetString("WizardPrivacyHeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This level implements extended protection for third-party content on search engines and other websites. The next feature introduced in this mode is automatic conferral of user consent for processing personal data in the cookie banners..
        /// </summary>
        public static string WizardPrivacyHighDescription {
            get {
                return ResourceManager.GetString("WizardPrivacyHighDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to High.
        /// </summary>
        public static string WizardPrivacyHighLevel {
            get {
                return ResourceManager.GetString("WizardPrivacyHighLevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RECOMMENDED.
        /// </summary>
        public static string WizardPrivacyHighLevelHeader {
            get {
                return ResourceManager.GetString("WizardPrivacyHighLevelHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disabling the filter lists for social media and sites with widgets may affect the accuracy of their display and operation..
        /// </summary>
        public static string WizardPrivacyHighWarning {
            get {
                return ResourceManager.GetString("WizardPrivacyHighWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This level provides no protection against social media tracking and website analytics services, so most actual cookies will be sent by websites. I don&apos;t recommend this filter for advanced computer users..
        /// </summary>
        public static string WizardPrivacyNoneDescription {
            get {
                return ResourceManager.GetString("WizardPrivacyNoneDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string WizardPrivacyNoneLevel {
            get {
                return ResourceManager.GetString("WizardPrivacyNoneLevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NOT RECOMMENDED.
        /// </summary>
        public static string WizardPrivacyNoneLevelHeader {
            get {
                return ResourceManager.GetString("WizardPrivacyNoneLevelHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This is a security mode where cookie placing requests to all trackers are removed. This will prevent web pages from displaying social buttons, comment pages in social networks, and YouTube feed..
        /// </summary>
        public static string WizardPrivacyUltimateDescription {
            get {
                return ResourceManager.GetString("WizardPrivacyUltimateDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ultimate.
        /// </summary>
        public static string WizardPrivacyUltimateLevel {
            get {
                return ResourceManager.GetString("WizardPrivacyUltimateLevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OPTIONAL.
        /// </summary>
        public static string WizardPrivacyUltimateLevelHeader {
            get {
                return ResourceManager.GetString("WizardPrivacyUltimateLevelHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Using this level you will lose the ability to automatically sign in to many websites using your Google, Facebook, Vkontakte, and other accounts..
        /// </summary>
        public static string WizardPrivacyUltimateWarning {
            get {
                return ResourceManager.GetString("WizardPrivacyUltimateWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Proceed.
        /// </summary>
        public static string WizardProceedButton {
            get {
                return ResourceManager.GetString("WizardProceedButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SolleNix is an all-in-one solution for blocking ads, trackers, adult content, malicious websites, and other unwanted content!.
        /// </summary>
        public static string WizardWelcomeDescriptionText {
            get {
                return ResourceManager.GetString("WizardWelcomeDescriptionText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WELCOME TO SOLLENIX.
        /// </summary>
        public static string WizardWelcomeHeaderText {
            get {
                return ResourceManager.GetString("WizardWelcomeHeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Skip.
        /// </summary>
        public static string WizardWelcomeSkipButton {
            get {
                return ResourceManager.GetString("WizardWelcomeSkipButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start.
        /// </summary>
        public static string WizardWelcomeStartButton {
            get {
                return ResourceManager.GetString("WizardWelcomeStartButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove outdated social media buttons, embedded messengers, comments, and other useless visual clutter from web pages..
        /// </summary>
        public static string WizardWidgetsDescriptionText {
            get {
                return ResourceManager.GetString("WizardWidgetsDescriptionText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SOCIAL WIDGET BLOCKER.
        /// </summary>
        public static string WizardWidgetsHeaderText {
            get {
                return ResourceManager.GetString("WizardWidgetsHeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove social buttons.
        /// </summary>
        public static string WizardWidgetsRemoveButtons {
            get {
                return ResourceManager.GetString("WizardWidgetsRemoveButtons", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove chats.
        /// </summary>
        public static string WizardWidgetsRemoveChats {
            get {
                return ResourceManager.GetString("WizardWidgetsRemoveChats", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Removes frames containing chat rooms with external Reddit, Twitch, and other communities..
        /// </summary>
        public static string WizardWidgetsRemoveChatsHelp {
            get {
                return ResourceManager.GetString("WizardWidgetsRemoveChatsHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contact support.
        /// </summary>
        public static string WriteToSupport {
            get {
                return ResourceManager.GetString("WriteToSupport", resourceCulture);
            }
        }
    }
}
