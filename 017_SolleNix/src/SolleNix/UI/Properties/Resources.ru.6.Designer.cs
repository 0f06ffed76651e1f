namespace Sollenix.UI.Properties {
    public partial class Resources_ru {
        
        public static string UserscriptEditorDialogSave {
            get {
                return ResourceManager.GetString("UserscriptEditorDialogSave", eVLkwLmZG9);
            }
        }
        
        public static string UserscriptEditorDialogSearch {
            get {
                return ResourceManager.GetString("UserscriptEditorDialogSearch", eVLkwLmZG9);
            }
        }
        
        public static string UserscriptEditorDialogUndo {
            get {
                return ResourceManager.GetString("UserscriptEditorDialogUndo", eVLkwLmZG9);
            }
        }
        
        public static string UserscriptInstallDialogBrowseButton {
            get {
                return ResourceManager.GetString("UserscriptInstallDialogBrowseButton", eVLkwLmZG9);
            }
        }
        
        public static string UserscriptInstallDialogDescription {
            get {
                return ResourceManager.GetString("UserscriptInstallDialogDescription", eVLkwLmZG9);
            }
        }
        
        public static string UserscriptInstallDialogEnterUrlOrPath {
            get {
                return ResourceManager.GetString("UserscriptInstallDialogEnterUrlOrPath", eVLkwLmZG9);
            }
        }
        
        public static string UserscriptInstallDialogInstall {
            get {
                return ResourceManager.GetString("UserscriptInstallDialogInstall", eVLkwLmZG9);
            }
        }
        
        public static string UserscriptInstallDialogMoreExtensions {
            get {
                return ResourceManager.GetString("UserscriptInstallDialogMoreExtensions", eVLkwLmZG9);
            }
        }
        
        public static string UserscriptInstallDialogTitle {
            get {
                return ResourceManager.GetString("UserscriptInstallDialogTitle", eVLkwLmZG9);
            }
        }
        
        public static string UserscriptResetToDefaultsDialogDescription {
            get {
                return ResourceManager.GetString("UserscriptResetToDefaultsDialogDescription", eVLkwLmZG9);
            }
        }
        
        public static string UserscriptResetToDefaultsDialogTitle {
            get {
                return ResourceManager.GetString("UserscriptResetToDefaultsDialogTitle", eVLkwLmZG9);
            }
        }
        
        public static string UserscriptSettingsDetectUserscript {
            get {
                return ResourceManager.GetString("UserscriptSettingsDetectUserscript", eVLkwLmZG9);
            }
        }
        
        public static string UserscriptSettingsDetectUserscriptDescription {
            get {
                return ResourceManager.GetString("UserscriptSettingsDetectUserscriptDescription", eVLkwLmZG9);
            }
        }
        
        public static string UserscriptSettingsEnableDescription {
            get {
                return ResourceManager.GetString("UserscriptSettingsEnableDescription", eVLkwLmZG9);
            }
        }
        
        public static string UserscriptSettingsEnableText {
            get {
                return ResourceManager.GetString("UserscriptSettingsEnableText", eVLkwLmZG9);
            }
        }
        
        public static string UserscriptUninstallDialogDescription {
            get {
                return ResourceManager.GetString("UserscriptUninstallDialogDescription", eVLkwLmZG9);
            }
        }
        
        public static string UserscriptUninstallDialogTitle {
            get {
                return ResourceManager.GetString("UserscriptUninstallDialogTitle", eVLkwLmZG9);
            }
        }
        
        public static string UserscriptUpdateError {
            get {
                return ResourceManager.GetString("UserscriptUpdateError", eVLkwLmZG9);
            }
        }
        
        public static string UsescriptUpdateGmPropertiesError {
            get {
                return ResourceManager.GetString("UsescriptUpdateGmPropertiesError", eVLkwLmZG9);
            }
        }
        
        public static string WizardAndroidDescriptionText {
            get {
                return ResourceManager.GetString("WizardAndroidDescriptionText", eVLkwLmZG9);
            }
        }
        
        public static string WizardAndroidDownloadFirstLine {
            get {
                return ResourceManager.GetString("WizardAndroidDownloadFirstLine", eVLkwLmZG9);
            }
        }
        
        public static string WizardAndroidDownloadSecondLine {
            get {
                return ResourceManager.GetString("WizardAndroidDownloadSecondLine", eVLkwLmZG9);
            }
        }
        
        public static string WizardAndroidHeaderText {
            get {
                return ResourceManager.GetString("WizardAndroidHeaderText", eVLkwLmZG9);
            }
        }
        
        public static string WizardAppStoreDownloadFirstLine {
            get {
                return ResourceManager.GetString("WizardAppStoreDownloadFirstLine", eVLkwLmZG9);
            }
        }
        
        public static string WizardAppStoreDownloadSecondLine {
            get {
                return ResourceManager.GetString("WizardAppStoreDownloadSecondLine", eVLkwLmZG9);
            }
        }
        
        public static string WizardCustomizeButton {
            get {
                return ResourceManager.GetString("WizardCustomizeButton", eVLkwLmZG9);
            }
        }
        
        public static string WizardExtensionsDescriptionText {
            get {
                return ResourceManager.GetString("WizardExtensionsDescriptionText", eVLkwLmZG9);
            }
        }
        
        public static string WizardExtensionsHeaderText {
            get {
                return ResourceManager.GetString("WizardExtensionsHeaderText", eVLkwLmZG9);
            }
        }
        
        public static string WizardFinishButton {
            get {
                return ResourceManager.GetString("WizardFinishButton", eVLkwLmZG9);
            }
        }
        
        public static string WizardNetworkConfirmationHeader {
            get {
                return ResourceManager.GetString("WizardNetworkConfirmationHeader", eVLkwLmZG9);
            }
        }
        
        public static string WizardNetworkConfirmationText {
            get {
                return ResourceManager.GetString("WizardNetworkConfirmationText", eVLkwLmZG9);
            }
        }
        
        public static string WizardNoButton {
            get {
                return ResourceManager.GetString("WizardNoButton", eVLkwLmZG9);
            }
        }
        
        public static string WizardPhishingDescriptionText {
            get {
                return ResourceManager.GetString("WizardPhishingDescriptionText", eVLkwLmZG9);
            }
        }
        
        public static string WizardPhishingHeaderText {
            get {
                return ResourceManager.GetString("WizardPhishingHeaderText", eVLkwLmZG9);
            }
        }
        
        public static string WizardPopupsConfirmationHeader {
            get {
                return ResourceManager.GetString("WizardPopupsConfirmationHeader", eVLkwLmZG9);
            }
        }
        
        public static string WizardPopupsConfirmationText {
            get {
                return ResourceManager.GetString("WizardPopupsConfirmationText", eVLkwLmZG9);
            }
        }
        
        public static string WizardPopupsDescriptionText {
            get {
                return ResourceManager.GetString("WizardPopupsDescriptionText", eVLkwLmZG9);
            }
        }
        
        public static string WizardPopupsHeaderText {
            get {
                return ResourceManager.GetString("WizardPopupsHeaderText", eVLkwLmZG9);
            }
        }
        
        public static string WizardPrivacyDescriptionText {
            get {
                return ResourceManager.GetString("WizardPrivacyDescriptionText", eVLkwLmZG9);
            }
        }
        
        public static string WizardPrivacyHeaderText {
            get {
                return ResourceManager.GetString("WizardPrivacyHeaderText", eVLkwLmZG9);
            }
        }
        
        public static string WizardProceedButton {
            get {
                return ResourceManager.GetString("WizardProceedButton", eVLkwLmZG9);
            }
        }
        
        public static string WizardProtectionDescriptionText {
            get {
                return ResourceManager.GetString("WizardProtectionDescriptionText", eVLkwLmZG9);
            }
        }
        
        public static string WizardProtectionHeaderText {
            get {
                return ResourceManager.GetString("WizardProtectionHeaderText", eVLkwLmZG9);
            }
        }
        
        public static string WizardSkipButton {
            get {
                return ResourceManager.GetString("WizardSkipButton", eVLkwLmZG9);
            }
        }
        
        public static string WizardWelcomeDescriptionText {
            get {
                return ResourceManager.GetString("WizardWelcomeDescriptionText", eVLkwLmZG9);
            }
        }
        
        public static string WizardWelcomeHeaderText {
            get {
                return ResourceManager.GetString("WizardWelcomeHeaderText", eVLkwLmZG9);
            }
        }
        
        public static string WizardWidgetsDescriptionText {
            get {
                return ResourceManager.GetString("WizardWidgetsDescriptionText", eVLkwLmZG9);
            }
        }
        
        public static string WizardWidgetsHeaderText {
            get {
                return ResourceManager.GetString("WizardWidgetsHeaderText", eVLkwLmZG9);
            }
        }
        
        public static string WizardWlcomeStartButton {
            get {
                return ResourceManager.GetString("WizardWlcomeStartButton", eVLkwLmZG9);
            }
        }
    }
}
