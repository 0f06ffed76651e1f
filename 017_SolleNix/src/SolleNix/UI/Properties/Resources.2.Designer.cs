namespace Sollenix.UI.Properties {
    public partial class Resources {
        
        public static string BrowsingSecuritySettingsTitleDisable {
            get {
                return ResourceManager.GetString("BrowsingSecuritySettingsTitleDisable", resourceCulture);
            }
        }
        
        public static string BrowsingSecuritySettingsTitleEnable {
            get {
                return ResourceManager.GetString("BrowsingSecuritySettingsTitleEnable", resourceCulture);
            }
        }
        
        public static string CreateAccountText {
            get {
                return ResourceManager.GetString("CreateAccountText", resourceCulture);
            }
        }
        
        public static string CriticalUpdateErrorPopupHeader {
            get {
                return ResourceManager.GetString("CriticalUpdateErrorPopupHeader", resourceCulture);
            }
        }
        
        public static string CriticalUpdateErrorPopupTextTemplate {
            get {
                return ResourceManager.GetString("CriticalUpdateErrorPopupTextTemplate", resourceCulture);
            }
        }
        
        public static string CustomFilterNameIsAlreadyTaken {
            get {
                return ResourceManager.GetString("CustomFilterNameIsAlreadyTaken", resourceCulture);
            }
        }
        
        public static string CustomFilterSelectDialogTitle {
            get {
                return ResourceManager.GetString("CustomFilterSelectDialogTitle", resourceCulture);
            }
        }
        
        public static string CustomFilterSubscriptionDialogTitle {
            get {
                return ResourceManager.GetString("CustomFilterSubscriptionDialogTitle", resourceCulture);
            }
        }
        
        public static string CustomFilterSubscriptionDialogTrustedDescription {
            get {
                return ResourceManager.GetString("CustomFilterSubscriptionDialogTrustedDescription", resourceCulture);
            }
        }
        
        public static string CustomFilterSubscriptionDialogTrustedText {
            get {
                return ResourceManager.GetString("CustomFilterSubscriptionDialogTrustedText", resourceCulture);
            }
        }
        
        public static string CustomUserFilterSubscriptionDialogDescriptionText {
            get {
                return ResourceManager.GetString("CustomUserFilterSubscriptionDialogDescriptionText", resourceCulture);
            }
        }
        
        public static string CustomUserFilterSubscriptionDialogDescriptionWatermark {
            get {
                return ResourceManager.GetString("CustomUserFilterSubscriptionDialogDescriptionWatermark", resourceCulture);
            }
        }
        
        public static string CustomUserFilterSubscriptionDialogEnterFilterDescription {
            get {
                return ResourceManager.GetString("CustomUserFilterSubscriptionDialogEnterFilterDescription", resourceCulture);
            }
        }
        
        public static string CustomUserFilterSubscriptionDialogEnterFilterName {
            get {
                return ResourceManager.GetString("CustomUserFilterSubscriptionDialogEnterFilterName", resourceCulture);
            }
        }
        
        public static string CustomUserFilterSubscriptionDialogNameWatermark {
            get {
                return ResourceManager.GetString("CustomUserFilterSubscriptionDialogNameWatermark", resourceCulture);
            }
        }
        
        public static string DisableAutoActivationPopupButton {
            get {
                return ResourceManager.GetString("DisableAutoActivationPopupButton", resourceCulture);
            }
        }
        
        public static string DnsAllowlistFilteringLogName {
            get {
                return ResourceManager.GetString("DnsAllowlistFilteringLogName", resourceCulture);
            }
        }
        
        public static string DnsBlocklistFilteringLogName {
            get {
                return ResourceManager.GetString("DnsBlocklistFilteringLogName", resourceCulture);
            }
        }
        
        public static string DnsFilteringDisabledByWifiExclusionText {
            get {
                return ResourceManager.GetString("DnsFilteringDisabledByWifiExclusionText", resourceCulture);
            }
        }
        
        public static string DnsFilteringDisabledByWifiExclusionTitle {
            get {
                return ResourceManager.GetString("DnsFilteringDisabledByWifiExclusionTitle", resourceCulture);
            }
        }
        
        public static string DnsFilteringEnabledByWifiExclusionText {
            get {
                return ResourceManager.GetString("DnsFilteringEnabledByWifiExclusionText", resourceCulture);
            }
        }
        
        public static string DnsFilteringEnabledByWifiExclusionTitle {
            get {
                return ResourceManager.GetString("DnsFilteringEnabledByWifiExclusionTitle", resourceCulture);
            }
        }
        
        public static string DnsModuleEnableDescription {
            get {
                return ResourceManager.GetString("DnsModuleEnableDescription", resourceCulture);
            }
        }
        
        public static string DnsModuleEnableTitle {
            get {
                return ResourceManager.GetString("DnsModuleEnableTitle", resourceCulture);
            }
        }
        
        public static string DnsSettingsProtocol {
            get {
                return ResourceManager.GetString("DnsSettingsProtocol", resourceCulture);
            }
        }
        
        public static string DomainValidatorError {
            get {
                return ResourceManager.GetString("DomainValidatorError", resourceCulture);
            }
        }
        
        public static string EnterLicenseBlockedKeyError {
            get {
                return ResourceManager.GetString("EnterLicenseBlockedKeyError", resourceCulture);
            }
        }
        
        public static string EnterLicenseDevicesMaxed {
            get {
                return ResourceManager.GetString("EnterLicenseDevicesMaxed", resourceCulture);
            }
        }
        
        public static string EnterLicenseExpiredKey {
            get {
                return ResourceManager.GetString("EnterLicenseExpiredKey", resourceCulture);
            }
        }
        
        public static string EnterLicenseWrongKey {
            get {
                return ResourceManager.GetString("EnterLicenseWrongKey", resourceCulture);
            }
        }
        
        public static string EvCertificateIgnoredPopupDescription {
            get {
                return ResourceManager.GetString("EvCertificateIgnoredPopupDescription", resourceCulture);
            }
        }
        
        public static string EvCertificateIgnoredPopupTitle {
            get {
                return ResourceManager.GetString("EvCertificateIgnoredPopupTitle", resourceCulture);
            }
        }
        
        public static string EvFilterAnywayExclusionsDialogTitle {
            get {
                return ResourceManager.GetString("EvFilterAnywayExclusionsDialogTitle", resourceCulture);
            }
        }
        
        public static string EvFilterAnywayPopupButtonTitle {
            get {
                return ResourceManager.GetString("EvFilterAnywayPopupButtonTitle", resourceCulture);
            }
        }
        
        public static string ExclusionsDialogSave {
            get {
                return ResourceManager.GetString("ExclusionsDialogSave", resourceCulture);
            }
        }
        
        public static string ExclusionsListHostAdd {
            get {
                return ResourceManager.GetString("ExclusionsListHostAdd", resourceCulture);
            }
        }
        
        public static string ExclusionsListHostRemove {
            get {
                return ResourceManager.GetString("ExclusionsListHostRemove", resourceCulture);
            }
        }
        
        public static string ExperimentCloseQuestionText {
            get {
                return ResourceManager.GetString("ExperimentCloseQuestionText", resourceCulture);
            }
        }
        
        public static string ExperimentEmailAgreeCheckText {
            get {
                return ResourceManager.GetString("ExperimentEmailAgreeCheckText", resourceCulture);
            }
        }
        
        public static string ExperimentEmailPrivacyPolicyText {
            get {
                return ResourceManager.GetString("ExperimentEmailPrivacyPolicyText", resourceCulture);
            }
        }
        
        public static string ExperimentTrialStartedPopupHeader {
            get {
                return ResourceManager.GetString("ExperimentTrialStartedPopupHeader", resourceCulture);
            }
        }
        
        public static string ExperimentTrialStartedPopupTextDual {
            get {
                return ResourceManager.GetString("ExperimentTrialStartedPopupTextDual", resourceCulture);
            }
        }
        
        public static string ExperimentTrialStartedPopupTextPlural {
            get {
                return ResourceManager.GetString("ExperimentTrialStartedPopupTextPlural", resourceCulture);
            }
        }
        
        public static string ExperimentTrialStartedPopupTextSingular {
            get {
                return ResourceManager.GetString("ExperimentTrialStartedPopupTextSingular", resourceCulture);
            }
        }
        
        public static string Expired {
            get {
                return ResourceManager.GetString("Expired", resourceCulture);
            }
        }
        
        public static string Extend {
            get {
                return ResourceManager.GetString("Extend", resourceCulture);
            }
        }
        
        public static string ExtendAnotherTrialPeriodTextDual {
            get {
                return ResourceManager.GetString("ExtendAnotherTrialPeriodTextDual", resourceCulture);
            }
        }
        
        public static string ExtendAnotherTrialPeriodTextPlural {
            get {
                return ResourceManager.GetString("ExtendAnotherTrialPeriodTextPlural", resourceCulture);
            }
        }
        
        public static string ExtendAnotherTrialPeriodTextSingular {
            get {
                return ResourceManager.GetString("ExtendAnotherTrialPeriodTextSingular", resourceCulture);
            }
        }
        
        public static string ExtendedUpdateDialogCloseButton {
            get {
                return ResourceManager.GetString("ExtendedUpdateDialogCloseButton", resourceCulture);
            }
        }
        
        public static string ExtendedUpdateDialogDescription {
            get {
                return ResourceManager.GetString("ExtendedUpdateDialogDescription", resourceCulture);
            }
        }
        
        public static string ExtendedUpdateDialogError {
            get {
                return ResourceManager.GetString("ExtendedUpdateDialogError", resourceCulture);
            }
        }
        
        public static string ExtendedUpdateDialogFiltersError {
            get {
                return ResourceManager.GetString("ExtendedUpdateDialogFiltersError", resourceCulture);
            }
        }
        
        public static string ExtendedUpdateDialogFiltersName {
            get {
                return ResourceManager.GetString("ExtendedUpdateDialogFiltersName", resourceCulture);
            }
        }
        
        public static string ExtendedUpdateDialogFiltersResult {
            get {
                return ResourceManager.GetString("ExtendedUpdateDialogFiltersResult", resourceCulture);
            }
        }
        
        public static string ExtendedUpdateDialogProgresButton {
            get {
                return ResourceManager.GetString("ExtendedUpdateDialogProgresButton", resourceCulture);
            }
        }
        
        public static string ExtendedUpdateDialogProgresDescription {
            get {
                return ResourceManager.GetString("ExtendedUpdateDialogProgresDescription", resourceCulture);
            }
        }
        
        public static string ExtendedUpdateDialogTitle {
            get {
                return ResourceManager.GetString("ExtendedUpdateDialogTitle", resourceCulture);
            }
        }
        
        public static string ExtendedUpdateDialogUpToDate {
            get {
                return ResourceManager.GetString("ExtendedUpdateDialogUpToDate", resourceCulture);
            }
        }
        
        public static string ExtendedUpdateDialogUserscriptsError {
            get {
                return ResourceManager.GetString("ExtendedUpdateDialogUserscriptsError", resourceCulture);
            }
        }
        
        public static string ExtendTrialDialogButton {
            get {
                return ResourceManager.GetString("ExtendTrialDialogButton", resourceCulture);
            }
        }
        
        public static string ExtendTrialDialogEmail {
            get {
                return ResourceManager.GetString("ExtendTrialDialogEmail", resourceCulture);
            }
        }
        
        public static string ExtendTrialDialogHeader {
            get {
                return ResourceManager.GetString("ExtendTrialDialogHeader", resourceCulture);
            }
        }
        
        public static string ExtendTrialPeriodTextDual {
            get {
                return ResourceManager.GetString("ExtendTrialPeriodTextDual", resourceCulture);
            }
        }
        
        public static string ExtendTrialPeriodTextPlural {
            get {
                return ResourceManager.GetString("ExtendTrialPeriodTextPlural", resourceCulture);
            }
        }
        
        public static string ExtendTrialPeriodTextSingular {
            get {
                return ResourceManager.GetString("ExtendTrialPeriodTextSingular", resourceCulture);
            }
        }
        
        public static string ExtendUpdateDialogDisabled {
            get {
                return ResourceManager.GetString("ExtendUpdateDialogDisabled", resourceCulture);
            }
        }
        
        public static string ExtensionEmptyPlaceHolder {
            get {
                return ResourceManager.GetString("ExtensionEmptyPlaceHolder", resourceCulture);
            }
        }
        
        public static string ExtensionsSettingsAddExtensionButton {
            get {
                return ResourceManager.GetString("ExtensionsSettingsAddExtensionButton", resourceCulture);
            }
        }
        
        public static string ExtensionsSettingsCreateUserscriptButton {
            get {
                return ResourceManager.GetString("ExtensionsSettingsCreateUserscriptButton", resourceCulture);
            }
        }
        
        public static string ExtensionsSettingsCreateUserstyleButton {
            get {
                return ResourceManager.GetString("ExtensionsSettingsCreateUserstyleButton", resourceCulture);
            }
        }
        
        public static string ExtensionsSettingsDescription {
            get {
                return ResourceManager.GetString("ExtensionsSettingsDescription", resourceCulture);
            }
        }
        
        public static string ExtensionsSettingsDetectDialogUserscriptType {
            get {
                return ResourceManager.GetString("ExtensionsSettingsDetectDialogUserscriptType", resourceCulture);
            }
        }
        
        public static string ExtensionsSettingsDetectDialogUserstyleType {
            get {
                return ResourceManager.GetString("ExtensionsSettingsDetectDialogUserstyleType", resourceCulture);
            }
        }
        
        public static string ExtensionsSettingsEditButton {
            get {
                return ResourceManager.GetString("ExtensionsSettingsEditButton", resourceCulture);
            }
        }
        
        public static string ExtensionsSettingsHomepageButton {
            get {
                return ResourceManager.GetString("ExtensionsSettingsHomepageButton", resourceCulture);
            }
        }
        
        public static string ExtensionsSettingsImportExtensionButton {
            get {
                return ResourceManager.GetString("ExtensionsSettingsImportExtensionButton", resourceCulture);
            }
        }
        
        public static string ExtensionsSettingsMoreInformation {
            get {
                return ResourceManager.GetString("ExtensionsSettingsMoreInformation", resourceCulture);
            }
        }
        
        public static string ExtensionsSettingsReinstallButton {
            get {
                return ResourceManager.GetString("ExtensionsSettingsReinstallButton", resourceCulture);
            }
        }
        
        public static string ExtensionsSettingsRemoveButton {
            get {
                return ResourceManager.GetString("ExtensionsSettingsRemoveButton", resourceCulture);
            }
        }
        
        public static string ExtensionsSettingsResetDialogDescription {
            get {
                return ResourceManager.GetString("ExtensionsSettingsResetDialogDescription", resourceCulture);
            }
        }
        
        public static string ExtensionsSettingsResetDialogResetButton {
            get {
                return ResourceManager.GetString("ExtensionsSettingsResetDialogResetButton", resourceCulture);
            }
        }
        
        public static string ExtensionsSettingsResetDialogTitle {
            get {
                return ResourceManager.GetString("ExtensionsSettingsResetDialogTitle", resourceCulture);
            }
        }
        
        public static string ExtensionsSettingsResetUsersccriptsToDefaultsButton {
            get {
                return ResourceManager.GetString("ExtensionsSettingsResetUsersccriptsToDefaultsButton", resourceCulture);
            }
        }
        
        public static string ExtensionsSettingsStorageButton {
            get {
                return ResourceManager.GetString("ExtensionsSettingsStorageButton", resourceCulture);
            }
        }
        
        public static string FacebookSocialAuthorizationTooltip {
            get {
                return ResourceManager.GetString("FacebookSocialAuthorizationTooltip", resourceCulture);
            }
        }
        
        public static string FileTextContentValidationError {
            get {
                return ResourceManager.GetString("FileTextContentValidationError", resourceCulture);
            }
        }
        
        public static string FilterAutomaticalyActivatedPopupContent {
            get {
                return ResourceManager.GetString("FilterAutomaticalyActivatedPopupContent", resourceCulture);
            }
        }
        
        public static string FilterAutomaticalyActivatedPopupTitle {
            get {
                return ResourceManager.GetString("FilterAutomaticalyActivatedPopupTitle", resourceCulture);
            }
        }
        
        public static string FilterConsentCancel {
            get {
                return ResourceManager.GetString("FilterConsentCancel", resourceCulture);
            }
        }
        
        public static string FilterConsentDescription {
            get {
                return ResourceManager.GetString("FilterConsentDescription", resourceCulture);
            }
        }
        
        public static string FilterConsentDescriptionQuestionOne {
            get {
                return ResourceManager.GetString("FilterConsentDescriptionQuestionOne", resourceCulture);
            }
        }
        
        public static string FilterConsentDescriptionQuestionSeveral {
            get {
                return ResourceManager.GetString("FilterConsentDescriptionQuestionSeveral", resourceCulture);
            }
        }
        
        public static string FilterConsentEnable {
            get {
                return ResourceManager.GetString("FilterConsentEnable", resourceCulture);
            }
        }
        
        public static string FilterConsentFooterText {
            get {
                return ResourceManager.GetString("FilterConsentFooterText", resourceCulture);
            }
        }
        
        public static string FilterConsentHeader {
            get {
                return ResourceManager.GetString("FilterConsentHeader", resourceCulture);
            }
        }
        
        public static string FilterDnsEditorTitle {
            get {
                return ResourceManager.GetString("FilterDnsEditorTitle", resourceCulture);
            }
        }
        
        public static string FilteredApplicationEnableFailedDescription {
            get {
                return ResourceManager.GetString("FilteredApplicationEnableFailedDescription", resourceCulture);
            }
        }
        
        public static string FilteredApplicationEnableFailedTitle {
            get {
                return ResourceManager.GetString("FilteredApplicationEnableFailedTitle", resourceCulture);
            }
        }
        
        public static string FilteredApplicationSuccessfullyEnabledDescription {
            get {
                return ResourceManager.GetString("FilteredApplicationSuccessfullyEnabledDescription", resourceCulture);
            }
        }
        
        public static string FilteredApplicationSuccessfullyEnabledTitle {
            get {
                return ResourceManager.GetString("FilteredApplicationSuccessfullyEnabledTitle", resourceCulture);
            }
        }
        
        public static string FilterEditorAddRule {
            get {
                return ResourceManager.GetString("FilterEditorAddRule", resourceCulture);
            }
        }
        
        public static string FilterEditorEnableAllRules {
            get {
                return ResourceManager.GetString("FilterEditorEnableAllRules", resourceCulture);
            }
        }
        
        public static string FilterEditorFilteringRule {
            get {
                return ResourceManager.GetString("FilterEditorFilteringRule", resourceCulture);
            }
        }
        
        public static string FilterEditorFrom {
            get {
                return ResourceManager.GetString("FilterEditorFrom", resourceCulture);
            }
        }
        
        public static string FilterEditorHowToCreateRules {
            get {
                return ResourceManager.GetString("FilterEditorHowToCreateRules", resourceCulture);
            }
        }
        
        public static string FilterEditorInstalledFilters {
            get {
                return ResourceManager.GetString("FilterEditorInstalledFilters", resourceCulture);
            }
        }
        
        public static string FilterEditorMenuCopyLinkHeader {
            get {
                return ResourceManager.GetString("FilterEditorMenuCopyLinkHeader", resourceCulture);
            }
        }
        
        public static string FilterEditorMenuDelete {
            get {
                return ResourceManager.GetString("FilterEditorMenuDelete", resourceCulture);
            }
        }
        
        public static string FilterEditorMenuDisable {
            get {
                return ResourceManager.GetString("FilterEditorMenuDisable", resourceCulture);
            }
        }
        
        public static string FilterEditorMenuDisableFilter {
            get {
                return ResourceManager.GetString("FilterEditorMenuDisableFilter", resourceCulture);
            }
        }
        
        public static string FilterEditorMenuDisableRule {
            get {
                return ResourceManager.GetString("FilterEditorMenuDisableRule", resourceCulture);
            }
        }
        
        public static string FilterEditorMenuEnable {
            get {
                return ResourceManager.GetString("FilterEditorMenuEnable", resourceCulture);
            }
        }
        
        public static string FilterEditorMenuEnableFilter {
            get {
                return ResourceManager.GetString("FilterEditorMenuEnableFilter", resourceCulture);
            }
        }
        
        public static string FilterEditorMenuEnableRule {
            get {
                return ResourceManager.GetString("FilterEditorMenuEnableRule", resourceCulture);
            }
        }
        
        public static string FilterEditorMenuExportRules {
            get {
                return ResourceManager.GetString("FilterEditorMenuExportRules", resourceCulture);
            }
        }
        
        public static string FilterEditorMenuImportRules {
            get {
                return ResourceManager.GetString("FilterEditorMenuImportRules", resourceCulture);
            }
        }
        
        public static string FilterEditorMenuShowAllFilters {
            get {
                return ResourceManager.GetString("FilterEditorMenuShowAllFilters", resourceCulture);
            }
        }
        
        public static string FilterEditorMenuShowDisabledFilters {
            get {
                return ResourceManager.GetString("FilterEditorMenuShowDisabledFilters", resourceCulture);
            }
        }
        
        public static string FilterEditorMenuShowEnabledFilters {
            get {
                return ResourceManager.GetString("FilterEditorMenuShowEnabledFilters", resourceCulture);
            }
        }
        
        public static string FilterEditorSaveChangesDialog {
            get {
                return ResourceManager.GetString("FilterEditorSaveChangesDialog", resourceCulture);
            }
        }
        
        public static string FilterEditorSavingProgressButton {
            get {
                return ResourceManager.GetString("FilterEditorSavingProgressButton", resourceCulture);
            }
        }
        
        public static string FilterEditorSavingProgressSuccess {
            get {
                return ResourceManager.GetString("FilterEditorSavingProgressSuccess", resourceCulture);
            }
        }
        
        public static string FilterEditorSavingProgressText {
            get {
                return ResourceManager.GetString("FilterEditorSavingProgressText", resourceCulture);
            }
        }
        
        public static string FilterEditorSavingProgressTitle {
            get {
                return ResourceManager.GetString("FilterEditorSavingProgressTitle", resourceCulture);
            }
        }
        
        public static string FilterEditorSearchFilter {
            get {
                return ResourceManager.GetString("FilterEditorSearchFilter", resourceCulture);
            }
        }
        
        public static string FilterEditorSearchRule {
            get {
                return ResourceManager.GetString("FilterEditorSearchRule", resourceCulture);
            }
        }
        
        public static string FilterEditorShowDisabledRules {
            get {
                return ResourceManager.GetString("FilterEditorShowDisabledRules", resourceCulture);
            }
        }
        
        public static string FilterEditorSomeRulesDisabled {
            get {
                return ResourceManager.GetString("FilterEditorSomeRulesDisabled", resourceCulture);
            }
        }
        
        public static string InactiveReasonAdBlocking {
            get {
                return ResourceManager.GetString("InactiveReasonAdBlocking", resourceCulture);
            }
        }
        
        public static string InactiveReasonTrackingProtection {
            get {
                return ResourceManager.GetString("InactiveReasonTrackingProtection", resourceCulture);
            }
        }
        
        public static string InactiveReasonAnnoyanceBlocking {
            get {
                return ResourceManager.GetString("InactiveReasonAnnoyanceBlocking", resourceCulture);
            }
        }
        
        public static string InactiveReasonLanguageSpecific {
            get {
                return ResourceManager.GetString("InactiveReasonLanguageSpecific", resourceCulture);
            }
        }
        
        public static string InactiveReasonDnsProtection {
            get {
                return ResourceManager.GetString("InactiveReasonDnsProtection", resourceCulture);
            }
        }
        
        public static string InactiveGroupDisabledFormat {
            get {
                return ResourceManager.GetString("InactiveGroupDisabledFormat", resourceCulture);
            }
        }
        
        public static string InactiveTrackingLevelFormat {
            get {
                return ResourceManager.GetString("InactiveTrackingLevelFormat", resourceCulture);
            }
        }
        
        public static string InactiveTrackingLevelLinkText {
            get {
                return ResourceManager.GetString("InactiveTrackingLevelLinkText", resourceCulture);
            }
        }
        
        public static string FilterEditorTitle {
            get {
                return ResourceManager.GetString("FilterEditorTitle", resourceCulture);
            }
        }
        
        public static string FilterEditorTooltipAddFilter {
            get {
                return ResourceManager.GetString("FilterEditorTooltipAddFilter", resourceCulture);
            }
        }
        
        public static string FilterEditorTooltipAddRule {
            get {
                return ResourceManager.GetString("FilterEditorTooltipAddRule", resourceCulture);
            }
        }
        
        public static string FilterEditorTooltipCancelChanges {
            get {
                return ResourceManager.GetString("FilterEditorTooltipCancelChanges", resourceCulture);
            }
        }
        
        public static string FilterEditorTooltipDeleteFilter {
            get {
                return ResourceManager.GetString("FilterEditorTooltipDeleteFilter", resourceCulture);
            }
        }
        
        public static string FilterEditorTooltipDeleteRule {
            get {
                return ResourceManager.GetString("FilterEditorTooltipDeleteRule", resourceCulture);
            }
        }
        
        public static string FilterEditorTooltipOpenSettings {
            get {
                return ResourceManager.GetString("FilterEditorTooltipOpenSettings", resourceCulture);
            }
        }
        
        public static string FilterEditorTooltipSaveChanges {
            get {
                return ResourceManager.GetString("FilterEditorTooltipSaveChanges", resourceCulture);
            }
        }
        
        public static string FilterEditorTooltipShowRuleEditor {
            get {
                return ResourceManager.GetString("FilterEditorTooltipShowRuleEditor", resourceCulture);
            }
        }
        
        public static string FilteringLogAllCheckBox {
            get {
                return ResourceManager.GetString("FilteringLogAllCheckBox", resourceCulture);
            }
        }
        
        public static string FilteringLogAllRequestsTab {
            get {
                return ResourceManager.GetString("FilteringLogAllRequestsTab", resourceCulture);
            }
        }
        
        public static string FilteringLogBlockedCheckBox {
            get {
                return ResourceManager.GetString("FilteringLogBlockedCheckBox", resourceCulture);
            }
        }
        
        public static string FilteringLogClearLogButton {
            get {
                return ResourceManager.GetString("FilteringLogClearLogButton", resourceCulture);
            }
        }
        
        public static string FilteringLogContextMenuBlockRequestTitle {
            get {
                return ResourceManager.GetString("FilteringLogContextMenuBlockRequestTitle", resourceCulture);
            }
        }
        
        public static string FilteringLogContextMenuCopyNameTitle {
            get {
                return ResourceManager.GetString("FilteringLogContextMenuCopyNameTitle", resourceCulture);
            }
        }
        
        public static string FilteringLogContextMenuCopyProcessNameTitle {
            get {
                return ResourceManager.GetString("FilteringLogContextMenuCopyProcessNameTitle", resourceCulture);
            }
        }
        
        public static string FilteringLogContextMenuCopyRecordTitle {
            get {
                return ResourceManager.GetString("FilteringLogContextMenuCopyRecordTitle", resourceCulture);
            }
        }
        
        public static string FilteringLogContextMenuCopyRuleTextTitle {
            get {
                return ResourceManager.GetString("FilteringLogContextMenuCopyRuleTextTitle", resourceCulture);
            }
        }
        
        public static string FilteringLogContextMenuCopySourceTitle {
            get {
                return ResourceManager.GetString("FilteringLogContextMenuCopySourceTitle", resourceCulture);
            }
        }
        
        public static string FilteringLogContextMenuExportRecordTitle {
            get {
                return ResourceManager.GetString("FilteringLogContextMenuExportRecordTitle", resourceCulture);
            }
        }
        
        public static string FilteringLogContextMenuOpenInBrowserTitle {
            get {
                return ResourceManager.GetString("FilteringLogContextMenuOpenInBrowserTitle", resourceCulture);
            }
        }
        
        public static string FilteringLogContextMenuUnblockRequestTitle {
            get {
                return ResourceManager.GetString("FilteringLogContextMenuUnblockRequestTitle", resourceCulture);
            }
        }
        
        public static string FilteringLogDetailsBlockRequest {
            get {
                return ResourceManager.GetString("FilteringLogDetailsBlockRequest", resourceCulture);
            }
        }
        
        public static string FilteringLogDetailsCertificateIssuerInfo {
            get {
                return ResourceManager.GetString("FilteringLogDetailsCertificateIssuerInfo", resourceCulture);
            }
        }
        
        public static string FilteringLogDetailsCipher {
            get {
                return ResourceManager.GetString("FilteringLogDetailsCipher", resourceCulture);
            }
        }
        
        public static string FilteringLogDetailsClientHello {
            get {
                return ResourceManager.GetString("FilteringLogDetailsClientHello", resourceCulture);
            }
        }
        
        public static string FilteringLogDetailsClientHelloDisabled {
            get {
                return ResourceManager.GetString("FilteringLogDetailsClientHelloDisabled", resourceCulture);
            }
        }
        
        public static string FilteringLogDetailsClientHelloEnabled {
            get {
                return ResourceManager.GetString("FilteringLogDetailsClientHelloEnabled", resourceCulture);
            }
        }
        
        public static string FilteringLogDetailsConnectionId {
            get {
                return ResourceManager.GetString("FilteringLogDetailsConnectionId", resourceCulture);
            }
        }
        
        public static string FilteringLogDetailsContentLanguage {
            get {
                return ResourceManager.GetString("FilteringLogDetailsContentLanguage", resourceCulture);
            }
        }
        
        public static string FilteringLogDetailsContentOutboundProxyUsed {
            get {
                return ResourceManager.GetString("FilteringLogDetailsContentOutboundProxyUsed", resourceCulture);
            }
        }
        
        public static string FilteringLogDetailsContentType {
            get {
                return ResourceManager.GetString("FilteringLogDetailsContentType", resourceCulture);
            }
        }
        
        public static string FilteringLogDetailsDnsAnswer {
            get {
                return ResourceManager.GetString("FilteringLogDetailsDnsAnswer", resourceCulture);
            }
        }
    }
}
