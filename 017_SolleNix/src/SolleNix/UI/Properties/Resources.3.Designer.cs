namespace Sollenix.UI.Properties {
    public partial class Resources {

        public static string FilteringLogDetailsDnsEventType => ResourceManager.GetString(ResourceKeys.FilteringLogDetailsDnsEventType(), resourceCulture);

        public static string FilteringLogDetailsDnsStatus => ResourceManager.GetString(ResourceKeys.FilteringLogDetailsDnsStatus(), resourceCulture);

        public static string FilteringLogDetailsDnsUpstream => ResourceManager.GetString(ResourceKeys.FilteringLogDetailsDnsUpstream(), resourceCulture);

        public static string FilteringLogDetailsExportRecords => ResourceManager.GetString(ResourceKeys.FilteringLogDetailsExportRecords(), resourceCulture);

        public static string FilteringLogDetailsHost => ResourceManager.GetString(ResourceKeys.FilteringLogDetailsHost(), resourceCulture);

        public static string FilteringLogDetailsHtmlElement => ResourceManager.GetString(ResourceKeys.FilteringLogDetailsHtmlElement(), resourceCulture);

        public static string FilteringLogDetailsModifiedCookie => ResourceManager.GetString(ResourceKeys.FilteringLogDetailsModifiedCookie(), resourceCulture);

        public static string FilteringLogDetailsOriginalCookie => ResourceManager.GetString(ResourceKeys.FilteringLogDetailsOriginalCookie(), resourceCulture);

        public static string FilteringLogDetailsPreviewElementContent => ResourceManager.GetString(ResourceKeys.FilteringLogDetailsPreviewElementContent(), resourceCulture);

        public static string FilteringLogDetailsProtocolType => ResourceManager.GetString(ResourceKeys.FilteringLogDetailsProtocolType(), resourceCulture);

        public static string FilteringLogDetailsRedirectUrl => ResourceManager.GetString(ResourceKeys.FilteringLogDetailsRedirectUrl(), resourceCulture);

        public static string FilteringLogDetailsRemoteAddress => ResourceManager.GetString(ResourceKeys.FilteringLogDetailsRemoteAddress(), resourceCulture);

        public static string FilteringLogDetailsRequestHeaders => ResourceManager.GetString(ResourceKeys.FilteringLogDetailsRequestHeaders(), resourceCulture);

        public static string FilteringLogDetailsRequestHeadersViewParsed => ResourceManager.GetString(ResourceKeys.FilteringLogDetailsRequestHeadersViewParsed(), resourceCulture);

        public static string FilteringLogDetailsRequestHeadersViewSource => ResourceManager.GetString(ResourceKeys.FilteringLogDetailsRequestHeadersViewSource(), resourceCulture);

        public static string FilteringLogDetailsRequestMethod => ResourceManager.GetString(ResourceKeys.FilteringLogDetailsRequestMethod(), resourceCulture);

        public static string FilteringLogDetailsRequestUrl => ResourceManager.GetString(ResourceKeys.FilteringLogDetailsRequestUrl(), resourceCulture);

        public static string FilteringLogDetailsResponseHeaders => ResourceManager.GetString(ResourceKeys.FilteringLogDetailsResponseHeaders(), resourceCulture);

        public static string FilteringLogDetailsSize => ResourceManager.GetString(ResourceKeys.FilteringLogDetailsSize(), resourceCulture);

        public static string FilteringLogDetailsSourceUrl => ResourceManager.GetString(ResourceKeys.FilteringLogDetailsSourceUrl(), resourceCulture);

        public static string FilteringLogDetailsStartTime => ResourceManager.GetString(ResourceKeys.FilteringLogDetailsStartTime(), resourceCulture);

        public static string FilteringLogDetailsStatus => ResourceManager.GetString(ResourceKeys.FilteringLogDetailsStatus(), resourceCulture);

        public static string FilteringLogDetailsStatusCode => ResourceManager.GetString(ResourceKeys.FilteringLogDetailsStatusCode(), resourceCulture);

        public static string FilteringLogDetailsStealthMode => ResourceManager.GetString(ResourceKeys.FilteringLogDetailsStealthMode(), resourceCulture);

        public static string FilteringLogDetailsTime => ResourceManager.GetString(ResourceKeys.FilteringLogDetailsTime(), resourceCulture);

        public static string FilteringLogDetailsTlsVersion => ResourceManager.GetString(ResourceKeys.FilteringLogDetailsTlsVersion(), resourceCulture);

        public static string FilteringLogDetailsUnblockRequest => ResourceManager.GetString(ResourceKeys.FilteringLogDetailsUnblockRequest(), resourceCulture);

        public static string FilteringLogExportRecordsButton => ResourceManager.GetString(ResourceKeys.FilteringLogExportRecordsButton(), resourceCulture);

        public static string FilteringLogExportRecordsFilter => ResourceManager.GetString(ResourceKeys.FilteringLogExportRecordsFilter(), resourceCulture);

        public static string FilteringLogExportRecordsTitle => ResourceManager.GetString(ResourceKeys.FilteringLogExportRecordsTitle(), resourceCulture);

        public static string FilteringLogFiredFilterHeader => ResourceManager.GetString(ResourceKeys.FilteringLogFiredFilterHeader(), resourceCulture);

        public static string FilteringLogFirstPartyCheckBox => ResourceManager.GetString(ResourceKeys.FilteringLogFirstPartyCheckBox(), resourceCulture);

        public static string FilteringLogFromCacheSubstring => ResourceManager.GetString(ResourceKeys.FilteringLogFromCacheSubstring(), resourceCulture);

        public static string FilteringLogImportRecordsButton => ResourceManager.GetString(ResourceKeys.FilteringLogImportRecordsButton(), resourceCulture);

        public static string FilteringLogImportRecordsTitle => ResourceManager.GetString(ResourceKeys.FilteringLogImportRecordsTitle(), resourceCulture);

        public static string FilteringLogLogSearchTextBox => ResourceManager.GetString(ResourceKeys.FilteringLogLogSearchTextBox(), resourceCulture);

        public static string FilteringLogModifiedCheckBox => ResourceManager.GetString(ResourceKeys.FilteringLogModifiedCheckBox(), resourceCulture);

        public static string FilteringLogModifiedMetaCheckBox => ResourceManager.GetString(ResourceKeys.FilteringLogModifiedMetaCheckBox(), resourceCulture);

        public static string FilteringLogNameHeader => ResourceManager.GetString(ResourceKeys.FilteringLogNameHeader(), resourceCulture);

        public static string FilteringLogOwlText => ResourceManager.GetString(ResourceKeys.FilteringLogOwlText(), resourceCulture);

        public static string FilteringLogProcessNameHeader => ResourceManager.GetString(ResourceKeys.FilteringLogProcessNameHeader(), resourceCulture);

        public static string FilteringLogProxyClient => ResourceManager.GetString(ResourceKeys.FilteringLogProxyClient(), resourceCulture);

        public static string FilteringLogRegularCheckBox => ResourceManager.GetString(ResourceKeys.FilteringLogRegularCheckBox(), resourceCulture);

        public static string FilteringLogRuleHeader => ResourceManager.GetString(ResourceKeys.FilteringLogRuleHeader(), resourceCulture);

        public static string FilteringLogRulesAppliedDual => ResourceManager.GetString(ResourceKeys.FilteringLogRulesAppliedDual(), resourceCulture);

        public static string FilteringLogRulesAppliedPlural => ResourceManager.GetString(ResourceKeys.FilteringLogRulesAppliedPlural(), resourceCulture);

        public static string FilteringLogRulesAppliedSingular => ResourceManager.GetString(ResourceKeys.FilteringLogRulesAppliedSingular(), resourceCulture);

        public static string FilteringLogSeveralFilters => ResourceManager.GetString(ResourceKeys.FilteringLogSeveralFilters(), resourceCulture);

        public static string FilteringLogSourceHeader => ResourceManager.GetString(ResourceKeys.FilteringLogSourceHeader(), resourceCulture);

        public static string FilteringLogThirdPartyCheckBox => ResourceManager.GetString(ResourceKeys.FilteringLogThirdPartyCheckBox(), resourceCulture);

        public static string FilteringLogTitle => ResourceManager.GetString(ResourceKeys.FilteringLogTitle(), resourceCulture);

        public static string FilteringLogTlsHeader => ResourceManager.GetString(ResourceKeys.FilteringLogTlsHeader(), resourceCulture);

        public static string FilteringLogTooltipCertificateCipherInfo => ResourceManager.GetString(ResourceKeys.FilteringLogTooltipCertificateCipherInfo(), resourceCulture);

        public static string FilteringLogTooltipCertificateClientHelloEncrypted => ResourceManager.GetString(ResourceKeys.FilteringLogTooltipCertificateClientHelloEncrypted(), resourceCulture);

        public static string FilteringLogTooltipCertificateClientHelloNotEncrypted => ResourceManager.GetString(ResourceKeys.FilteringLogTooltipCertificateClientHelloNotEncrypted(), resourceCulture);

        public static string FilteringLogTooltipCertificateIssuerInfo => ResourceManager.GetString(ResourceKeys.FilteringLogTooltipCertificateIssuerInfo(), resourceCulture);

        public static string FilteringLogTooltipCertificateProtocolInfo => ResourceManager.GetString(ResourceKeys.FilteringLogTooltipCertificateProtocolInfo(), resourceCulture);

        public static string FilteringLogTypeHeader => ResourceManager.GetString(ResourceKeys.FilteringLogTypeHeader(), resourceCulture);

        public static string FilteringLogUserRulesCheckBox => ResourceManager.GetString(ResourceKeys.FilteringLogUserRulesCheckBox(), resourceCulture);

        public static string FilteringLogWhitelistedCheckBox => ResourceManager.GetString(ResourceKeys.FilteringLogWhitelistedCheckBox(), resourceCulture);

        public static string FilteringLogWindowBlockTypeCookie => ResourceManager.GetString(ResourceKeys.FilteringLogWindowBlockTypeCookie(), resourceCulture);

        public static string FilteringLogWindowBlockTypeCosmetic => ResourceManager.GetString(ResourceKeys.FilteringLogWindowBlockTypeCosmetic(), resourceCulture);

        public static string FilteringLogWindowBlockTypeCsp => ResourceManager.GetString(ResourceKeys.FilteringLogWindowBlockTypeCsp(), resourceCulture);

        public static string FilteringLogWindowBlockTypeExtension => ResourceManager.GetString(ResourceKeys.FilteringLogWindowBlockTypeExtension(), resourceCulture);

        public static string FilteringLogWindowBlockTypeHeader => ResourceManager.GetString(ResourceKeys.FilteringLogWindowBlockTypeHeader(), resourceCulture);

        public static string FilteringLogWindowBlockTypeHls => ResourceManager.GetString(ResourceKeys.FilteringLogWindowBlockTypeHls(), resourceCulture);

        public static string FilteringLogWindowBlockTypeHtmlElement => ResourceManager.GetString(ResourceKeys.FilteringLogWindowBlockTypeHtmlElement(), resourceCulture);

        public static string FilteringLogWindowBlockTypeJsonPrune => ResourceManager.GetString(ResourceKeys.FilteringLogWindowBlockTypeJsonPrune(), resourceCulture);

        public static string FilteringLogWindowBlockTypeParental => ResourceManager.GetString(ResourceKeys.FilteringLogWindowBlockTypeParental(), resourceCulture);

        public static string FilteringLogWindowBlockTypePermissions => ResourceManager.GetString(ResourceKeys.FilteringLogWindowBlockTypePermissions(), resourceCulture);

        public static string FilteringLogWindowBlockTypeReferrerPolicy => ResourceManager.GetString(ResourceKeys.FilteringLogWindowBlockTypeReferrerPolicy(), resourceCulture);

        public static string FilteringLogWindowBlockTypeRemoveParam => ResourceManager.GetString(ResourceKeys.FilteringLogWindowBlockTypeRemoveParam(), resourceCulture);

        public static string FilteringLogWindowBlockTypeReplace => ResourceManager.GetString(ResourceKeys.FilteringLogWindowBlockTypeReplace(), resourceCulture);

        public static string FilteringLogWindowBlockTypeSafebrowsing => ResourceManager.GetString(ResourceKeys.FilteringLogWindowBlockTypeSafebrowsing(), resourceCulture);

        public static string FilteringLogWindowBlockTypeStealth => ResourceManager.GetString(ResourceKeys.FilteringLogWindowBlockTypeStealth(), resourceCulture);

        public static string FilteringLogWindowBlockTypeUrlTransform => ResourceManager.GetString(ResourceKeys.FilteringLogWindowBlockTypeUrlTransform(), resourceCulture);

        public static string FilteringLogWindowBlockTypeXmlPrune => ResourceManager.GetString(ResourceKeys.FilteringLogWindowBlockTypeXmlPrune(), resourceCulture);

        public static string FilteringLogWindowRecordTypeBlocked => ResourceManager.GetString(ResourceKeys.FilteringLogWindowRecordTypeBlocked(), resourceCulture);

        public static string FilteringLogWindowRecordTypeBypassed => ResourceManager.GetString(ResourceKeys.FilteringLogWindowRecordTypeBypassed(), resourceCulture);

        public static string FilteringLogWindowRecordTypeFailed => ResourceManager.GetString(ResourceKeys.FilteringLogWindowRecordTypeFailed(), resourceCulture);

        public static string FilteringLogWindowRecordTypeProcessed => ResourceManager.GetString(ResourceKeys.FilteringLogWindowRecordTypeProcessed(), resourceCulture);

        public static string FilteringLogWindowRecordTypeProcessedMeta => ResourceManager.GetString(ResourceKeys.FilteringLogWindowRecordTypeProcessedMeta(), resourceCulture);

        public static string FilteringLogWindowRecordTypeWhitelisted => ResourceManager.GetString(ResourceKeys.FilteringLogWindowRecordTypeWhitelisted(), resourceCulture);

        public static string FilterNameValidationError => ResourceManager.GetString(ResourceKeys.FilterNameValidationError(), resourceCulture);

        public static string FilterRuleExportDialogTitle => ResourceManager.GetString(ResourceKeys.FilterRuleExportDialogTitle(), resourceCulture);

        public static string FilterRuleImportDialogTitle => ResourceManager.GetString(ResourceKeys.FilterRuleImportDialogTitle(), resourceCulture);

        public static string FiltersAutomaticalyActivatedPopupContent => ResourceManager.GetString(ResourceKeys.FiltersAutomaticalyActivatedPopupContent(), resourceCulture);

        public static string FilterSubscriptionDetectedDialogDescription => ResourceManager.GetString(ResourceKeys.FilterSubscriptionDetectedDialogDescription(), resourceCulture);

        public static string FilterSubscriptionDetectedDialogRequiredTitle => ResourceManager.GetString(ResourceKeys.FilterSubscriptionDetectedDialogRequiredTitle(), resourceCulture);

        public static string FilterSubscriptionDetectedDialogUrl => ResourceManager.GetString(ResourceKeys.FilterSubscriptionDetectedDialogUrl(), resourceCulture);

        public static string FilterSubscriptionDetectedDialogVersion => ResourceManager.GetString(ResourceKeys.FilterSubscriptionDetectedDialogVersion(), resourceCulture);

        public static string FilterSubscriptionDialogAddCustomButton => ResourceManager.GetString(ResourceKeys.FilterSubscriptionDialogAddCustomButton(), resourceCulture);

        public static string FilterSubscriptionDialogAddCustomTextButton => ResourceManager.GetString(ResourceKeys.FilterSubscriptionDialogAddCustomTextButton(), resourceCulture);

        public static string FilterSubscriptionDialogSearchWatermark => ResourceManager.GetString(ResourceKeys.FilterSubscriptionDialogSearchWatermark(), resourceCulture);

        public static string FilterSubscriptionsDialogAddSelectedButton => ResourceManager.GetString(ResourceKeys.FilterSubscriptionsDialogAddSelectedButton(), resourceCulture);

        public static string FilterSubscriptionsDialogHomepage => ResourceManager.GetString(ResourceKeys.FilterSubscriptionsDialogHomepage(), resourceCulture);

        public static string FilterSubscriptionsDialogTitle => ResourceManager.GetString(ResourceKeys.FilterSubscriptionsDialogTitle(), resourceCulture);

        public static string FilterSubscriptionsDownloadingProgressButton => ResourceManager.GetString(ResourceKeys.FilterSubscriptionsDownloadingProgressButton(), resourceCulture);

        public static string FilterSubscriptionsDownloadingProgressDescription => ResourceManager.GetString(ResourceKeys.FilterSubscriptionsDownloadingProgressDescription(), resourceCulture);

        public static string FilterSubscriptionsDownloadingProgressHeader => ResourceManager.GetString(ResourceKeys.FilterSubscriptionsDownloadingProgressHeader(), resourceCulture);

        public static string ForceSockDriverText => ResourceManager.GetString(ResourceKeys.ForceSockDriverText(), resourceCulture);

        public static string ForceSockDriverTitle => ResourceManager.GetString(ResourceKeys.ForceSockDriverTitle(), resourceCulture);

        public static string ForceWfpDriverText => ResourceManager.GetString(ResourceKeys.ForceWfpDriverText(), resourceCulture);

        public static string ForceWfpDriverTitle => ResourceManager.GetString(ResourceKeys.ForceWfpDriverTitle(), resourceCulture);

        public static string FormatDayDeclensionDual => ResourceManager.GetString(ResourceKeys.FormatDayDeclensionDual(), resourceCulture);

        public static string FormatDayDeclensionPlural => ResourceManager.GetString(ResourceKeys.FormatDayDeclensionPlural(), resourceCulture);

        public static string FormatDayDeclensionSingular => ResourceManager.GetString(ResourceKeys.FormatDayDeclensionSingular(), resourceCulture);

        public static string FormatHourDeclensionDual => ResourceManager.GetString(ResourceKeys.FormatHourDeclensionDual(), resourceCulture);

        public static string FormatHourDeclensionPlural => ResourceManager.GetString(ResourceKeys.FormatHourDeclensionPlural(), resourceCulture);

        public static string FormatHourDeclensionSingular => ResourceManager.GetString(ResourceKeys.FormatHourDeclensionSingular(), resourceCulture);

        public static string FormatMinuteDeclensionDual => ResourceManager.GetString(ResourceKeys.FormatMinuteDeclensionDual(), resourceCulture);

        public static string FormatMinuteDeclensionPlural => ResourceManager.GetString(ResourceKeys.FormatMinuteDeclensionPlural(), resourceCulture);

        public static string FormatMinuteDeclensionSingular => ResourceManager.GetString(ResourceKeys.FormatMinuteDeclensionSingular(), resourceCulture);

        public static string GeneralFilteringLogDetails => ResourceManager.GetString(ResourceKeys.GeneralFilteringLogDetails(), resourceCulture);

        public static string GeneralSettingsEnableTelemetry => ResourceManager.GetString(ResourceKeys.GeneralSettingsEnableTelemetry(), resourceCulture);

        public static string GeneralSettingsExportLog => ResourceManager.GetString(ResourceKeys.GeneralSettingsExportLog(), resourceCulture);

        public static string GeneralSettingsExportLogFileType => ResourceManager.GetString(ResourceKeys.GeneralSettingsExportLogFileType(), resourceCulture);

        public static string GeneralSettingsExportLogTitle => ResourceManager.GetString(ResourceKeys.GeneralSettingsExportLogTitle(), resourceCulture);

        public static string GeneralSettingsExportSettingsButtonText => ResourceManager.GetString(ResourceKeys.GeneralSettingsExportSettingsButtonText(), resourceCulture);

        public static string GeneralSettingsExportSettingsTitle => ResourceManager.GetString(ResourceKeys.GeneralSettingsExportSettingsTitle(), resourceCulture);

        public static string GeneralSettingsImportSettingsButtonText => ResourceManager.GetString(ResourceKeys.GeneralSettingsImportSettingsButtonText(), resourceCulture);

        public static string GeneralSettingsImportSettingsDescription => ResourceManager.GetString(ResourceKeys.GeneralSettingsImportSettingsDescription(), resourceCulture);

        public static string GeneralSettingsImportSettingsTitle => ResourceManager.GetString(ResourceKeys.GeneralSettingsImportSettingsTitle(), resourceCulture);

        public static string GeneralSettingsImportSettingsVersionGreater => ResourceManager.GetString(ResourceKeys.GeneralSettingsImportSettingsVersionGreater(), resourceCulture);

        public static string GeneralSettingsImportSettingsVersionOlder => ResourceManager.GetString(ResourceKeys.GeneralSettingsImportSettingsVersionOlder(), resourceCulture);

        public static string GeneralSettingsLanguage => ResourceManager.GetString(ResourceKeys.GeneralSettingsLanguage(), resourceCulture);

        public static string GeneralSettingsLanguageHelp => ResourceManager.GetString(ResourceKeys.GeneralSettingsLanguageHelp(), resourceCulture);

        public static string GeneralSettingsLaunchSollenix => ResourceManager.GetString(ResourceKeys.GeneralSettingsLaunchSollenix(), resourceCulture);

        public static string GeneralSettingsOpenSettingsFilter => ResourceManager.GetString(ResourceKeys.GeneralSettingsOpenSettingsFilter(), resourceCulture);

        public static string GeneralSettingsSelectUpdateChannel => ResourceManager.GetString(ResourceKeys.GeneralSettingsSelectUpdateChannel(), resourceCulture);

        public static string GeneralSettingsSelectUpdateChannelHelp => ResourceManager.GetString(ResourceKeys.GeneralSettingsSelectUpdateChannelHelp(), resourceCulture);

        public static string GeneralSettingsShareSettingsButtonText => ResourceManager.GetString(ResourceKeys.GeneralSettingsShareSettingsButtonText(), resourceCulture);

        public static string GeneralSettingsSilentUpdates => ResourceManager.GetString(ResourceKeys.GeneralSettingsSilentUpdates(), resourceCulture);

        public static string GeneralSettingsTheme => ResourceManager.GetString(ResourceKeys.GeneralSettingsTheme(), resourceCulture);

        public static string GeneralSettingsThemeDark => ResourceManager.GetString(ResourceKeys.GeneralSettingsThemeDark(), resourceCulture);

        public static string GeneralSettingsThemeLight => ResourceManager.GetString(ResourceKeys.GeneralSettingsThemeLight(), resourceCulture);

        public static string GeneralSettingsThemeSystem => ResourceManager.GetString(ResourceKeys.GeneralSettingsThemeSystem(), resourceCulture);

        public static string GeneralSettingsTitle => ResourceManager.GetString(ResourceKeys.GeneralSettingsTitle(), resourceCulture);

        public static string GoogleSocialAuthorizationTooltip => ResourceManager.GetString(ResourceKeys.GoogleSocialAuthorizationTooltip(), resourceCulture);

        public static string HostsRuleBlockingModeAddressDescription => ResourceManager.GetString(ResourceKeys.HostsRuleBlockingModeAddressDescription(), resourceCulture);

        public static string HostsRuleBlockingModeUnspecifiedAddressDescription => ResourceManager.GetString(ResourceKeys.HostsRuleBlockingModeUnspecifiedAddressDescription(), resourceCulture);

        public static string HttpsFilteringStatusChangedCaption => ResourceManager.GetString(ResourceKeys.HttpsFilteringStatusChangedCaption(), resourceCulture);

        public static string HttpsFilteringStatusDisabled => ResourceManager.GetString(ResourceKeys.HttpsFilteringStatusDisabled(), resourceCulture);

        public static string HttpsFilteringStatusEnabled => ResourceManager.GetString(ResourceKeys.HttpsFilteringStatusEnabled(), resourceCulture);

        public static string ImportUserConfigurationCancelButton => ResourceManager.GetString(ResourceKeys.ImportUserConfigurationCancelButton(), resourceCulture);

        public static string ImportUserConfigurationCloseButton => ResourceManager.GetString(ResourceKeys.ImportUserConfigurationCloseButton(), resourceCulture);

        public static string ImportUserConfigurationDialogDescription => ResourceManager.GetString(ResourceKeys.ImportUserConfigurationDialogDescription(), resourceCulture);

        public static string ImportUserConfigurationDialogTitle => ResourceManager.GetString(ResourceKeys.ImportUserConfigurationDialogTitle(), resourceCulture);

        public static string ImportUserConfigurationDnsFiltersError => ResourceManager.GetString(ResourceKeys.ImportUserConfigurationDnsFiltersError(), resourceCulture);

        public static string ImportUserConfigurationDnsProviderError => ResourceManager.GetString(ResourceKeys.ImportUserConfigurationDnsProviderError(), resourceCulture);

        public static string ImportUserConfigurationErrorBody => ResourceManager.GetString(ResourceKeys.ImportUserConfigurationErrorBody(), resourceCulture);

        public static string ImportUserConfigurationFailedDialogTitle => ResourceManager.GetString(ResourceKeys.ImportUserConfigurationFailedDialogTitle(), resourceCulture);

        public static string ImportUserConfigurationFiltersError => ResourceManager.GetString(ResourceKeys.ImportUserConfigurationFiltersError(), resourceCulture);

        public static string ImportUserConfigurationGeneralSettingsError => ResourceManager.GetString(ResourceKeys.ImportUserConfigurationGeneralSettingsError(), resourceCulture);

        public static string ImportUserConfigurationImportButton => ResourceManager.GetString(ResourceKeys.ImportUserConfigurationImportButton(), resourceCulture);

        public static string ImportUserConfigurationProcessDialogDescription => ResourceManager.GetString(ResourceKeys.ImportUserConfigurationProcessDialogDescription(), resourceCulture);

        public static string ImportUserConfigurationProcessDialogTitle => ResourceManager.GetString(ResourceKeys.ImportUserConfigurationProcessDialogTitle(), resourceCulture);

        public static string ImportUserConfigurationSuccessDialogDescription => ResourceManager.GetString(ResourceKeys.ImportUserConfigurationSuccessDialogDescription(), resourceCulture);

        public static string ImportUserConfigurationSuccessDialogTitle => ResourceManager.GetString(ResourceKeys.ImportUserConfigurationSuccessDialogTitle(), resourceCulture);

        public static string ImportUserConfigurationUrlError => ResourceManager.GetString(ResourceKeys.ImportUserConfigurationUrlError(), resourceCulture);

        public static string ImportUserConfigurationUserscriptsError => ResourceManager.GetString(ResourceKeys.ImportUserConfigurationUserscriptsError(), resourceCulture);

        public static string IncompatibleWithVpnSetting => ResourceManager.GetString(ResourceKeys.IncompatibleWithVpnSetting(), resourceCulture);

        public static string IncompatibleWithVpnSettingHeader => ResourceManager.GetString(ResourceKeys.IncompatibleWithVpnSettingHeader(), resourceCulture);

        public static string IncompatibleWithVpnSettingPopup => ResourceManager.GetString(ResourceKeys.IncompatibleWithVpnSettingPopup(), resourceCulture);

        public static string IncompatibleWithVpnSettingPopupHeader => ResourceManager.GetString(ResourceKeys.IncompatibleWithVpnSettingPopupHeader(), resourceCulture);

        public static string InstallCustomFilterDialogErrorWhileInstalling => ResourceManager.GetString(ResourceKeys.InstallCustomFilterDialogErrorWhileInstalling(), resourceCulture);

        public static string InstallUserscriptDialogCantReinstall => ResourceManager.GetString(ResourceKeys.InstallUserscriptDialogCantReinstall(), resourceCulture);

        public static string InstallUserscriptDialogEmptyContentError => ResourceManager.GetString(ResourceKeys.InstallUserscriptDialogEmptyContentError(), resourceCulture);

        public static string InstallUserscriptDialogFilter => ResourceManager.GetString(ResourceKeys.InstallUserscriptDialogFilter(), resourceCulture);
    }
}
