namespace Sollenix.UI.Properties {
    
    
    public partial class Resources_ru {
        
        public static string ExtensionsSettingsStorageButton {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "ExtensionsSettingsStorageButton", eVLkwLmZG9)));
            }
        }
        
        public static string ExtensionsSettingsTitle {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "ExtensionsSettingsTitle", eVLkwLmZG9)));
            }
        }
        
        public static string FilterAutomaticalyActivatedPopupContent {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterAutomaticalyActivatedPopupContent", eVLkwLmZG9)));
            }
        }
        
        public static string FilterAutomaticalyActivatedPopupTitle {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterAutomaticalyActivatedPopupTitle", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorAddRule {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorAddRule", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorEnableAllRules {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorEnableAllRules", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorFilteringRule {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorFilteringRule", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorFrom {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorFrom", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorHowToCreateRules {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorHowToCreateRules", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorInstalledFilters {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorInstalledFilters", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorMenuDelete {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorMenuDelete", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorMenuDisable {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorMenuDisable", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorMenuDisableFilter {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorMenuDisableFilter", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorMenuDisableRule {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorMenuDisableRule", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorMenuEnable {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorMenuEnable", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorMenuEnableFilter {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorMenuEnableFilter", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorMenuEnableRule {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorMenuEnableRule", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorMenuExportRules {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorMenuExportRules", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorMenuImportRules {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorMenuImportRules", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorMenuShowAllFilters {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorMenuShowAllFilters", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorMenuShowDisabledFilters {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorMenuShowDisabledFilters", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorMenuShowEnabledFilters {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorMenuShowEnabledFilters", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorPreparing {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorPreparing", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorSaveChangesDialog {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorSaveChangesDialog", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorSavingProgressButton {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorSavingProgressButton", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorSavingProgressSuccess {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorSavingProgressSuccess", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorSavingProgressText {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorSavingProgressText", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorSavingProgressTitle {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorSavingProgressTitle", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorSearchFilter {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorSearchFilter", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorSearchRule {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorSearchRule", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorShowDisabledRules {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorShowDisabledRules", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorSomeRulesDisabled {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorSomeRulesDisabled", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorTitle {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorTitle", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorTooltipAddFilter {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorTooltipAddFilter", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorTooltipAddRule {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorTooltipAddRule", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorTooltipCancelChanges {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorTooltipCancelChanges", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorTooltipDeleteFilter {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorTooltipDeleteFilter", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorTooltipDeleteRule {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorTooltipDeleteRule", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorTooltipOpenSettings {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorTooltipOpenSettings", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorTooltipSaveChanges {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorTooltipSaveChanges", eVLkwLmZG9)));
            }
        }
        
        public static string FilterEditorTooltipShowRuleEditor {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilterEditorTooltipShowRuleEditor", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogAllRequestsTab {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogAllRequestsTab", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogBlockedCheckBox {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogBlockedCheckBox", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogClearLogButton {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogClearLogButton", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogContextMenuBlockRequestTitle {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogContextMenuBlockRequestTitle", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogContextMenuCopyNameTitle {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogContextMenuCopyNameTitle", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogContextMenuCopyProcessNameTitle {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogContextMenuCopyProcessNameTitle", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogContextMenuCopyRecordTitle {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogContextMenuCopyRecordTitle", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogContextMenuCopyRuleTextTitle {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogContextMenuCopyRuleTextTitle", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogContextMenuCopySourceTitle {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogContextMenuCopySourceTitle", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogContextMenuExportRecordTitle {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogContextMenuExportRecordTitle", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogContextMenuOpenInBrowserTitle {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogContextMenuOpenInBrowserTitle", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogContextMenuUnblockRequestTitle {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogContextMenuUnblockRequestTitle", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogDescriptionContentRulesHeader {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogDescriptionContentRulesHeader", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogDescriptionCopyRequestButton {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogDescriptionCopyRequestButton", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogDescriptionDataTypeHeader {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogDescriptionDataTypeHeader", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogDescriptionRuleHeader {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogDescriptionRuleHeader", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogDescriptionSourceHeader {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogDescriptionSourceHeader", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogDetailsAppliedRuleAction {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogDetailsAppliedRuleAction", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogDetailsAppliedRuleFilterName {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogDetailsAppliedRuleFilterName", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogDetailsBlockRequest {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogDetailsBlockRequest", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogDetailsCopyToClipboardContextMenu {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogDetailsCopyToClipboardContextMenu", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogDetailsExportRecords {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogDetailsExportRecords", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogDetailsOpenInBrowser {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogDetailsOpenInBrowser", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogDetailsOpenInBrowserContextMenu {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogDetailsOpenInBrowserContextMenu", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogDetailsPreviewElementContent {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogDetailsPreviewElementContent", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogDetailsRequestHeadersViewParsed {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogDetailsRequestHeadersViewParsed", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogDetailsRequestHeadersViewSource {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogDetailsRequestHeadersViewSource", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogDetailsUnblockRequest {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogDetailsUnblockRequest", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogDialogRuleDescriptionForContentRules {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogDialogRuleDescriptionForContentRules", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogExportRecordsButton {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogExportRecordsButton", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogExportRecordsFilter {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogExportRecordsFilter", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogFiredFilterHeader {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogFiredFilterHeader", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogFromCacheSubstring {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogFromCacheSubstring", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogImportRecordsButton {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogImportRecordsButton", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogLogSearchTextBox {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogLogSearchTextBox", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogNameHeader {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogNameHeader", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogOwlText {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogOwlText", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogProcessNameHeader {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogProcessNameHeader", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogRemovedHtmlElement {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogRemovedHtmlElement", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogRemovedHtmlElements {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogRemovedHtmlElements", eVLkwLmZG9)));
            }
        }
        
        public static string FilteringLogRuleHeader {
            get {
                return ((string)(OWr84jMQw5WBvToRQeT(oZy1SJMa5xv9qxVwpPW(), "FilteringLogRuleHeader", eVLkwLmZG9)));
            }
        }
    }
}
