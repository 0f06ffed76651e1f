namespace Sollenix.UI.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public partial class Resources_ru {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources_ru() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Sollenix.UI.Properties.Resources.ru", typeof(Resources_ru).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Переопределяет свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AboutDialogAcknowledgements {
            get {
                return ResourceManager.GetString("AboutDialogAcknowledgements", resourceCulture);
            }
        }
        
        public static string AboutDialogCheckingForUpdate {
            get {
                return ResourceManager.GetString("AboutDialogCheckingForUpdate", resourceCulture);
            }
        }
        
        public static string AboutDialogCheckingForUpdateError {
            get {
                return ResourceManager.GetString("AboutDialogCheckingForUpdateError", resourceCulture);
            }
        }
        
        public static string AboutDialogDownloadingUpdate {
            get {
                return ResourceManager.GetString("AboutDialogDownloadingUpdate", resourceCulture);
            }
        }
        
        public static string AboutDialogEmail {
            get {
                return ResourceManager.GetString("AboutDialogEmail", resourceCulture);
            }
        }
        
        public static string AboutDialogEula {
            get {
                return ResourceManager.GetString("AboutDialogEula", resourceCulture);
            }
        }
        
        public static string AboutDialogForum {
            get {
                return ResourceManager.GetString("AboutDialogForum", resourceCulture);
            }
        }
        
        public static string AboutDialogLastVersionUsed {
            get {
                return ResourceManager.GetString("AboutDialogLastVersionUsed", resourceCulture);
            }
        }
        
        public static string AboutDialogOfficialSite {
            get {
                return ResourceManager.GetString("AboutDialogOfficialSite", resourceCulture);
            }
        }
        
        public static string AboutDialogPrivacyPolicy {
            get {
                return ResourceManager.GetString("AboutDialogPrivacyPolicy", resourceCulture);
            }
        }
        
        public static string AboutDialogProgramProtected {
            get {
                return ResourceManager.GetString("AboutDialogProgramProtected", resourceCulture);
            }
        }
        
        public static string AboutDialogStartingUpdate {
            get {
                return ResourceManager.GetString("AboutDialogStartingUpdate", resourceCulture);
            }
        }
        
        public static string AboutDialogTitle {
            get {
                return ResourceManager.GetString("AboutDialogTitle", resourceCulture);
            }
        }
        
        public static string AboutDialogUpdateAvailable {
            get {
                return ResourceManager.GetString("AboutDialogUpdateAvailable", resourceCulture);
            }
        }
        
        public static string AboutDialogUpdateButton {
            get {
                return ResourceManager.GetString("AboutDialogUpdateButton", resourceCulture);
            }
        }
        
        public static string AboutDialogUpdateDownloadedFormat {
            get {
                return ResourceManager.GetString("AboutDialogUpdateDownloadedFormat", resourceCulture);
            }
        }
        
        public static string AboutDialogVersion {
            get {
                return ResourceManager.GetString("AboutDialogVersion", resourceCulture);
            }
        }
        
        public static string AboutDialogVersionHistory {
            get {
                return ResourceManager.GetString("AboutDialogVersionHistory", resourceCulture);
            }
        }
        
        public static string AboutDialogWhatsNewButton {
            get {
                return ResourceManager.GetString("AboutDialogWhatsNewButton", resourceCulture);
            }
        }
        
        public static string Activate {
            get {
                return ResourceManager.GetString("Activate", resourceCulture);
            }
        }
        
        public static string Active {
            get {
                return ResourceManager.GetString("Active", resourceCulture);
            }
        }
        
        public static string AdblockerDialogRemoveFilterDescription {
            get {
                return ResourceManager.GetString("AdblockerDialogRemoveFilterDescription", resourceCulture);
            }
        }
        
        public static string AdblockerDialogRemoveFilterTitle {
            get {
                return ResourceManager.GetString("AdblockerDialogRemoveFilterTitle", resourceCulture);
            }
        }
        
        public static string AdBlockerSettingAddFilterButton {
            get {
                return ResourceManager.GetString("AdBlockerSettingAddFilterButton", resourceCulture);
            }
        }
        
        public static string AdBlockerSettingRemoveButton {
            get {
                return ResourceManager.GetString("AdBlockerSettingRemoveButton", resourceCulture);
            }
        }
        
        public static string AdBlockerSettingsAutoActivate {
            get {
                return ResourceManager.GetString("AdBlockerSettingsAutoActivate", resourceCulture);
            }
        }
        
        public static string AdBlockerSettingsAutoActivateHelp {
            get {
                return ResourceManager.GetString("AdBlockerSettingsAutoActivateHelp", resourceCulture);
            }
        }
        
        public static string AdBlockerSettingsDefaultFilterUpdatePeriod {
            get {
                return ResourceManager.GetString("AdBlockerSettingsDefaultFilterUpdatePeriod", resourceCulture);
            }
        }
        
        public static string AdBlockerSettingsDescription {
            get {
                return ResourceManager.GetString("AdBlockerSettingsDescription", resourceCulture);
            }
        }
        
        public static string AdBlockerSettingsDoNotBlockUsefulAds {
            get {
                return ResourceManager.GetString("AdBlockerSettingsDoNotBlockUsefulAds", resourceCulture);
            }
        }
        
        public static string AdBlockerSettingsDoNotBlockUsefulAdsHelp {
            get {
                return ResourceManager.GetString("AdBlockerSettingsDoNotBlockUsefulAdsHelp", resourceCulture);
            }
        }
        
        public static string AdBlockerSettingsEditButton {
            get {
                return ResourceManager.GetString("AdBlockerSettingsEditButton", resourceCulture);
            }
        }
        
        public static string AdBlockerSettingsEnableDescription {
            get {
                return ResourceManager.GetString("AdBlockerSettingsEnableDescription", resourceCulture);
            }
        }
        
        public static string AdBlockerSettingsEnableText {
            get {
                return ResourceManager.GetString("AdBlockerSettingsEnableText", resourceCulture);
            }
        }
        
        public static string AdBlockerSettingsHomePageButton {
            get {
                return ResourceManager.GetString("AdBlockerSettingsHomePageButton", resourceCulture);
            }
        }
        
        public static string AdBlockerSettingsInstalledFiltersDescription {
            get {
                return ResourceManager.GetString("AdBlockerSettingsInstalledFiltersDescription", resourceCulture);
            }
        }
        
        public static string AdBlockerSettingsInstalledFiltersTitle {
            get {
                return ResourceManager.GetString("AdBlockerSettingsInstalledFiltersTitle", resourceCulture);
            }
        }
        
        public static string AdBlockerSettingsInstalledFiltersWarning {
            get {
                return ResourceManager.GetString("AdBlockerSettingsInstalledFiltersWarning", resourceCulture);
            }
        }
        
        public static string AdBlockerSettingsSelectFilterUpdatePeriod {
            get {
                return ResourceManager.GetString("AdBlockerSettingsSelectFilterUpdatePeriod", resourceCulture);
            }
        }
        
        public static string AdBlockerSettingsSelectFilterUpdatePeriodHelp {
            get {
                return ResourceManager.GetString("AdBlockerSettingsSelectFilterUpdatePeriodHelp", resourceCulture);
            }
        }
        
        public static string AdBlockerSettingsTitle {
            get {
                return ResourceManager.GetString("AdBlockerSettingsTitle", resourceCulture);
            }
        }
        
        public static string AdblockerSettingsToolTipLastUpdateTime {
            get {
                return ResourceManager.GetString("AdblockerSettingsToolTipLastUpdateTime", resourceCulture);
            }
        }
        
        public static string AdBlockerSettingsUsefulAdsExplanationButton {
            get {
                return ResourceManager.GetString("AdBlockerSettingsUsefulAdsExplanationButton", resourceCulture);
            }
        }
        
        public static string AdBlockerSettingToolTipVersion {
            get {
                return ResourceManager.GetString("AdBlockerSettingToolTipVersion", resourceCulture);
            }
        }
        
        public static string AdblockFilterInfoUpdateTimeFormat {
            get {
                return ResourceManager.GetString("AdblockFilterInfoUpdateTimeFormat", resourceCulture);
            }
        }
        
        public static string AddBrowserDialogExecutables {
            get {
                return ResourceManager.GetString("AddBrowserDialogExecutables", resourceCulture);
            }
        }
        
        public static string AddBrowsersDialogAddSelectedButton {
            get {
                return ResourceManager.GetString("AddBrowsersDialogAddSelectedButton", resourceCulture);
            }
        }
        
        public static string AddBrowsersDialogBrowseExecutable {
            get {
                return ResourceManager.GetString("AddBrowsersDialogBrowseExecutable", resourceCulture);
            }
        }
        
        public static string AddBrowsersDialogSearch {
            get {
                return ResourceManager.GetString("AddBrowsersDialogSearch", resourceCulture);
            }
        }
        
        public static string AddBrowsersDialogTitle {
            get {
                return ResourceManager.GetString("AddBrowsersDialogTitle", resourceCulture);
            }
        }
        
        public static string AddRuleDialogAddingButton {
            get {
                return ResourceManager.GetString("AddRuleDialogAddingButton", resourceCulture);
            }
        }
        
        public static string AddRuleDialogOptionAllWebsites {
            get {
                return ResourceManager.GetString("AddRuleDialogOptionAllWebsites", resourceCulture);
            }
        }
        
        public static string AddRuleDialogOptionApp {
            get {
                return ResourceManager.GetString("AddRuleDialogOptionApp", resourceCulture);
            }
        }
        
        public static string AddRuleDialogOptionImportant {
            get {
                return ResourceManager.GetString("AddRuleDialogOptionImportant", resourceCulture);
            }
        }
        
        public static string AddRuleDialogOptions {
            get {
                return ResourceManager.GetString("AddRuleDialogOptions", resourceCulture);
            }
        }
        
        public static string AddRuleDialogOptionThirdParty {
            get {
                return ResourceManager.GetString("AddRuleDialogOptionThirdParty", resourceCulture);
            }
        }
        
        public static string AddRuleDialogPatterns {
            get {
                return ResourceManager.GetString("AddRuleDialogPatterns", resourceCulture);
            }
        }
        
        public static string AddRuleDialogRuleText {
            get {
                return ResourceManager.GetString("AddRuleDialogRuleText", resourceCulture);
            }
        }
        
        public static string AddRuleDialogTitle {
            get {
                return ResourceManager.GetString("AddRuleDialogTitle", resourceCulture);
            }
        }
        
        public static string SollenixVersionTypeBetaName {
            get {
                return ResourceManager.GetString("SollenixVersionTypeBetaName", resourceCulture);
            }
        }
        
        public static string AdvancedSettingsBlockWfpTeredoDescription {
            get {
                return ResourceManager.GetString("AdvancedSettingsBlockWfpTeredoDescription", resourceCulture);
            }
        }
        
        public static string AdvancedSettingsBlockWfpTeredoName {
            get {
                return ResourceManager.GetString("AdvancedSettingsBlockWfpTeredoName", resourceCulture);
            }
        }
        
        public static string AdvancedSettingsDialogHeader {
            get {
                return ResourceManager.GetString("AdvancedSettingsDialogHeader", resourceCulture);
            }
        }
        
        public static string AdvancedSettingsDialogSave {
            get {
                return ResourceManager.GetString("AdvancedSettingsDialogSave", resourceCulture);
            }
        }
        
        public static string AdvancedSettingsDialogSearchWatermark {
            get {
                return ResourceManager.GetString("AdvancedSettingsDialogSearchWatermark", resourceCulture);
            }
        }
        
        public static string AdvancedSettingsDialogSubHeader {
            get {
                return ResourceManager.GetString("AdvancedSettingsDialogSubHeader", resourceCulture);
            }
        }
        
        public static string AdvancedSettingsDialogTitle {
            get {
                return ResourceManager.GetString("AdvancedSettingsDialogTitle", resourceCulture);
            }
        }
        
        public static string AdvancedSettingsEnableFilterEditorTooltipDescription {
            get {
                return ResourceManager.GetString("AdvancedSettingsEnableFilterEditorTooltipDescription", resourceCulture);
            }
        }
        
        public static string AdvancedSettingsEnableFilterEditorTooltipName {
            get {
                return ResourceManager.GetString("AdvancedSettingsEnableFilterEditorTooltipName", resourceCulture);
            }
        }
        
        public static string AdvancedSettingsEnablePopupNotificationsDescription {
            get {
                return ResourceManager.GetString("AdvancedSettingsEnablePopupNotificationsDescription", resourceCulture);
            }
        }
        
        public static string AdvancedSettingsEnablePopupNotificationsName {
            get {
                return ResourceManager.GetString("AdvancedSettingsEnablePopupNotificationsName", resourceCulture);
            }
        }
        
        public static string AdvancedSettingsFilteringExcludePathDescription {
            get {
                return ResourceManager.GetString("AdvancedSettingsFilteringExcludePathDescription", resourceCulture);
            }
        }
        
        public static string AdvancedSettingsFilteringExcludePathName {
            get {
                return ResourceManager.GetString("AdvancedSettingsFilteringExcludePathName", resourceCulture);
            }
        }
        
        public static string AdvancedSettingsTcpFastOpenBlockDescription {
            get {
                return ResourceManager.GetString("AdvancedSettingsTcpFastOpenBlockDescription", resourceCulture);
            }
        }
        
        public static string AdvancedSettingsTcpFastOpenBlockName {
            get {
                return ResourceManager.GetString("AdvancedSettingsTcpFastOpenBlockName", resourceCulture);
            }
        }
    }
}
