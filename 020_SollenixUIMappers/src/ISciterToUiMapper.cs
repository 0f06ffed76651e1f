/*
 * Declares one-way conversions from types in the Sciter API namespace to model types of the same
 * name in the UI namespace, with one MapToUi overload for each pair. All methods share one name
 * and take one parameter, so the compiler picks the overload from the static type of the argument
 * at the call site, and callers never name a method per type. The two namespace aliases keep the
 * same-named types apart throughout. No shared state or call order is declared here; each method
 * stands alone, and an implementing class must supply every overload.
 */
namespace Sollenix.UI.Mappers
{
    using UI = Sollenix.UI.Models;
    using API = SolleNix.Sciter.Types;

    /// <summary>
    /// Adding a member here breaks the build of every implementing class until that class supplies
    /// it, so a new pair should be added together with its implementation. Return types play no
    /// part in overload resolution, so each API parameter type can appear only once; a second
    /// method taking the same API type, even with a different UI return type, will not compile.
    /// </summary>
    public interface ISciterToUiMapper
    {
        /// <summary>
        /// Every overload has the same shape: the parameter is called source, and the result is the
        /// UI type with the simple name of the parameter's type. For example,
        /// API.AdblockingSettings goes in and UI.AdblockingSettings comes out. Keeping this pattern
        /// lets a reader find the target type from the source type alone.
        /// </summary>
        UI.AdblockingSettings MapToUi(API.AdblockingSettings source);

        UI.AdvancedSettings MapToUi(API.AdvancedSettings source);

        UI.BlockingModeForDnsRules MapToUi(API.BlockingModeForDnsRules source);

        /// <summary>
        /// The advanced-setting variants in this group (Boolean, BlockingMode, DnsFallbackMode,
        /// RepeatedString, SecureDnsFilteringMethod, String, Uint32) are distinct parameter types
        /// despite their shared suffix, so each needs its own overload.
        /// </summary>
        UI.BooleanAdvancedSetting MapToUi(API.BooleanAdvancedSetting source);

        UI.BlockingModeAdvancedSetting MapToUi(API.BlockingModeAdvancedSetting source);

        UI.DnsFallbackModeAdvancedSetting MapToUi(API.DnsFallbackModeAdvancedSetting source);

        UI.DnsFallbackSettings MapToUi(API.DnsFallbackSettings source);

        UI.ExcludeAppsFromFiltering MapToUi(API.ExcludeAppsFromFiltering source);

        UI.ExcludeIpRangesFromFiltering MapToUi(API.ExcludeIpRangesFromFiltering source);

        UI.FilterSecureDns MapToUi(API.FilterSecureDns source);

        UI.RepeatedStringAdvancedSetting MapToUi(API.RepeatedStringAdvancedSetting source);

        UI.SecureDnsFilteringMethodAdvancedSetting MapToUi(API.SecureDnsFilteringMethodAdvancedSetting source);

        UI.StringAdvancedSetting MapToUi(API.StringAdvancedSetting source);

        UI.TcpKeepaliveForOutgoingSockets MapToUi(API.TcpKeepaliveForOutgoingSockets source);

        UI.Uint32AdvancedSetting MapToUi(API.Uint32AdvancedSetting source);

        UI.WindowsAdvancedSettings MapToUi(API.WindowsAdvancedSettings source);

        UI.AnnoyancesBlockingSettings MapToUi(API.AnnoyancesBlockingSettings source);

        UI.AppInfo MapToUi(API.AppInfo source);

        UI.ApplicationReadyResult MapToUi(API.ApplicationReadyResult source);

        UI.Browser MapToUi(API.Browser source);

        UI.CustomTelemetryEvent MapToUi(API.CustomTelemetryEvent source);

        UI.CustomTrackingProtectionSettingsMiscellaneous MapToUi(API.CustomTrackingProtectionSettingsMiscellaneous source);

        /// <summary>
        /// Many result types here and further down end in OperationResult, and the plain
        /// OperationResult at its own line is yet another type. Each is a separate parameter type
        /// with its own overload, so a specific result does not share the general one's mapping.
        /// </summary>
        UI.CustomTrackingProtectionSettingsOperationResult MapToUi(API.CustomTrackingProtectionSettingsOperationResult source);

        UI.CustomTrackingProtectionSettingsTrackingMethods MapToUi(API.CustomTrackingProtectionSettingsTrackingMethods source);

        UI.DnsProtectionSettings MapToUi(API.DnsProtectionSettings source);

        UI.DnsServer MapToUi(API.DnsServer source);

        UI.DnsServerDetectedResult MapToUi(API.DnsServerDetectedResult source);

        UI.Domain MapToUi(API.Domain source);

        UI.DomainsList MapToUi(API.DomainsList source);

        UI.DomainsListOperationResult MapToUi(API.DomainsListOperationResult source);

        /// <summary>
        /// An argument whose static type is object matches none of these overloads, because object
        /// needs an explicit conversion to any of them; cast it to the concrete API type first. A
        /// null literal can match several reference-type parameters at once, so it also needs a
        /// cast to name the intended overload.
        /// </summary>
        UI.EmptyValue MapToUi(API.EmptyValue source);

        UI.EntireSettings MapToUi(API.EntireSettings source);

        UI.ExtensionMeta MapToUi(API.ExtensionMeta source);

        UI.ExtensionMetaOperationResult MapToUi(API.ExtensionMetaOperationResult source);

        UI.ExtensionsSettings MapToUi(API.ExtensionsSettings source);

        UI.Filter MapToUi(API.Filter source);

        UI.FilterRulesOperationResult MapToUi(API.FilterRulesOperationResult source);

        UI.FiltersList MapToUi(API.FiltersList source);

        UI.GeneralTrackingProtectionSettings MapToUi(API.GeneralTrackingProtectionSettings source);

        UI.HttpsSettings MapToUi(API.HttpsSettings source);

        UI.License MapToUi(API.License source);

        UI.NetworkSettings MapToUi(API.NetworkSettings source);

        UI.OperationResult MapToUi(API.OperationResult source);

        UI.PageView MapToUi(API.PageView source);

        UI.ParentalControlSettings MapToUi(API.ParentalControlSettings source);

        /// <summary>
        /// Each width and sign of these value types has its own overload, so the UI result keeps
        /// the width of the source. For example, an API.UInt32Value yields a UI.UInt32Value, not a
        /// UI.UInt64Value or a UI.Int32Value.
        /// </summary>
        UI.BoolValue MapToUi(API.BoolValue source);

        UI.BytesValue MapToUi(API.BytesValue source);

        UI.DoubleValue MapToUi(API.DoubleValue source);

        UI.FloatValue MapToUi(API.FloatValue source);

        UI.Int32Value MapToUi(API.Int32Value source);

        UI.Int64Value MapToUi(API.Int64Value source);

        UI.StringValue MapToUi(API.StringValue source);

        UI.UInt32Value MapToUi(API.UInt32Value source);

        UI.UInt64Value MapToUi(API.UInt64Value source);

        UI.ProtectionStateResult MapToUi(API.ProtectionStateResult source);

        UI.ProxySettings MapToUi(API.ProxySettings source);

        UI.RegionalFilter MapToUi(API.RegionalFilter source);

        UI.RegionalFiltersSettings MapToUi(API.RegionalFiltersSettings source);

        UI.RouteItem MapToUi(API.RouteItem source);

        UI.SettingsFromImportUrl MapToUi(API.SettingsFromImportUrl source);

        UI.TelemetryEvent MapToUi(API.TelemetryEvent source);

        UI.CustomTrackingProtectionSettings MapToUi(API.CustomTrackingProtectionSettings source);

        UI.TrackingSettingsLevelValue MapToUi(API.TrackingSettingsLevelValue source);

        UI.User MapToUi(API.User source);

        UI.UserAuthState MapToUi(API.UserAuthState source);

        UI.UserRule MapToUi(API.UserRule source);

        UI.UserRulesTypedOperationRequest MapToUi(API.UserRulesTypedOperationRequest source);

        UI.UserRulesViewState MapToUi(API.UserRulesViewState source);

        UI.UserRulesViewStateChangedType MapToUi(API.UserRulesViewStateChangedType source);

        UI.UserRulesViewStateOperationResult MapToUi(API.UserRulesViewStateOperationResult source);

        UI.SollenixVpnSettings MapToUi(API.SollenixVpnSettings source);

        /// <summary>
        /// This overload is separate from the BlockingModeForDnsRules and
        /// BlockingModeAdvancedSetting ones above. Only an argument whose static type is
        /// API.BlockingMode selects it.
        /// </summary>
        UI.BlockingMode MapToUi(API.BlockingMode source);

        UI.DnsFallbackMode MapToUi(API.DnsFallbackMode source);

        UI.SecureDnsFilteringMethod MapToUi(API.SecureDnsFilteringMethod source);

        UI.MacOsAdvancedSettings MapToUi(API.MacOsAdvancedSettings source);

        UI.AnnoyancesFiltersConsentSettings MapToUi(API.AnnoyancesFiltersConsentSettings source);

        UI.AnnoyancesFilters MapToUi(API.AnnoyancesFilters source);

        UI.AnnoyancesFilter MapToUi(API.AnnoyancesFilter source);

        UI.PlatformType MapToUi(API.PlatformType source);

        UI.OsArchitecture MapToUi(API.OsArchitecture source);

        UI.LibrariesVersions MapToUi(API.LibrariesVersions source);

        UI.RateUsDialogUserChoice MapToUi(API.RateUsDialogUserChoice source);

        UI.RateUsDialogResult MapToUi(API.RateUsDialogResult source);

        UI.ApplicationCategory MapToUi(API.ApplicationCategory source);

        UI.MultiApplication MapToUi(API.MultiApplication source);

        UI.Application MapToUi(API.Application source);

        UI.LogLevel MapToUi(API.LogLevel source);

        UI.FilterUpdateInterval MapToUi(API.FilterUpdateInterval source);

        UI.UpdateChannel MapToUi(API.UpdateChannel source);

        UI.ColorTheme MapToUi(API.ColorTheme source);

        UI.SystemColorTheme MapToUi(API.SystemColorTheme source);

        UI.ApplicationSettings MapToUi(API.ApplicationSettings source);

        UI.ApplicationReadyStatus MapToUi(API.ApplicationReadyStatus source);

        UI.GetApplicationsResponse MapToUi(API.GetApplicationsResponse source);

        UI.ApplicationsManagement MapToUi(API.ApplicationsManagement source);

        UI.ApplicationManagementData MapToUi(API.ApplicationManagementData source);

        UI.ApplicationFilteringStatus MapToUi(API.ApplicationFilteringStatus source);

        UI.ApplicationFilteringProblemStatus MapToUi(API.ApplicationFilteringProblemStatus source);

        UI.ProblemInfo MapToUi(API.ProblemInfo source);

        /// <summary>
        /// Types named as requests are also mapped from API to UI here, in the same direction as
        /// results and responses. Their names do not change which way the conversion runs.
        /// </summary>
        UI.SetFilteringStatusRequest MapToUi(API.SetFilteringStatusRequest source);

        UI.SetFilterAllStatusRequest MapToUi(API.SetFilterAllStatusRequest source);

        UI.SetRouteAllStatusRequest MapToUi(API.SetRouteAllStatusRequest source);

        UI.UserAuthStateOperationalResult MapToUi(API.UserAuthStateOperationalResult source);

        UI.BrowserApplicationState MapToUi(API.BrowserApplicationState source);

        UI.BrowserAssistantSettings MapToUi(API.BrowserAssistantSettings source);

        UI.BrowsersList MapToUi(API.BrowsersList source);

        UI.BrowsingSecuritySettings MapToUi(API.BrowsingSecuritySettings source);

        UI.Company MapToUi(API.Company source);

        /// <summary>
        /// DnsOperationError sits apart from the general OperationError, PlatformError and
        /// ErrorCode overloads further down. Passing one kind of error never selects another kind's
        /// method unless the argument's static type is changed.
        /// </summary>
        UI.DnsOperationError MapToUi(API.DnsOperationError source);

        UI.DnsServerProtocol MapToUi(API.DnsServerProtocol source);

        UI.DnsServerFeature MapToUi(API.DnsServerFeature source);

        UI.DnsProviderType MapToUi(API.DnsProviderType source);

        UI.DnsProvider MapToUi(API.DnsProvider source);

        UI.DnsFeatureInfo MapToUi(API.DnsFeatureInfo source);

        UI.DnsProvidersList MapToUi(API.DnsProvidersList source);

        UI.Domains MapToUi(API.Domains source);

        UI.DomainsViewState MapToUi(API.DomainsViewState source);

        UI.GetDomainsViewStateRequest MapToUi(API.GetDomainsViewStateRequest source);

        UI.CommonDomainsRequest MapToUi(API.CommonDomainsRequest source);

        UI.CommonDomainsResponse MapToUi(API.CommonDomainsResponse source);

        UI.CommonDomainsResponseOperationResult MapToUi(API.CommonDomainsResponseOperationResult source);

        UI.EntireSettingsOperationResult MapToUi(API.EntireSettingsOperationResult source);

        UI.ExtensionType MapToUi(API.ExtensionType source);

        UI.Extensions MapToUi(API.Extensions source);

        UI.ExtensionsUpdateResult MapToUi(API.ExtensionsUpdateResult source);

        UI.AddOrEditExtensionRequest MapToUi(API.AddOrEditExtensionRequest source);

        UI.FilterType MapToUi(API.FilterType source);

        UI.FilterRules MapToUi(API.FilterRules source);

        UI.FilterInfo MapToUi(API.FilterInfo source);

        UI.FilterRulesInfo MapToUi(API.FilterRulesInfo source);

        UI.RegionalFiltersList MapToUi(API.RegionalFiltersList source);

        /// <summary>
        /// The UI. and API. qualifiers tie Exception and IOError to the model namespaces. Other
        /// types with those simple names that may be in scope elsewhere are not what these
        /// overloads take or return.
        /// </summary>
        UI.Exception MapToUi(API.Exception source);

        UI.IOError MapToUi(API.IOError source);

        UI.LicenseType MapToUi(API.LicenseType source);

        UI.LicenseStatus MapToUi(API.LicenseStatus source);

        UI.TrialStatus MapToUi(API.TrialStatus source);

        UI.TrialType MapToUi(API.TrialType source);

        UI.SubscriptionState MapToUi(API.SubscriptionState source);

        UI.LicenseOperationalResult MapToUi(API.LicenseOperationalResult source);

        UI.TrialInfo MapToUi(API.TrialInfo source);

        UI.SubscriptionInfo MapToUi(API.SubscriptionInfo source);

        UI.LicenseInfo MapToUi(API.LicenseInfo source);

        UI.DriverType MapToUi(API.DriverType source);

        UI.FilterEvCertificateMode MapToUi(API.FilterEvCertificateMode source);

        UI.ProxySettingsType MapToUi(API.ProxySettingsType source);

        UI.ProxyType MapToUi(API.ProxyType source);

        UI.ManualProxyConfiguration MapToUi(API.ManualProxyConfiguration source);

        UI.NotifyShownType MapToUi(API.NotifyShownType source);

        UI.NotifyShown MapToUi(API.NotifyShown source);

        UI.SetNotifyShownRequest MapToUi(API.SetNotifyShownRequest source);

        UI.ErrorCode MapToUi(API.ErrorCode source);

        UI.OperationError MapToUi(API.OperationError source);

        UI.PlatformError MapToUi(API.PlatformError source);

        UI.ProtectionState MapToUi(API.ProtectionState source);

        UI.RestartReason MapToUi(API.RestartReason source);

        UI.RouteName MapToUi(API.RouteName source);

        UI.StatisticsPeriod MapToUi(API.StatisticsPeriod source);

        /// <summary>
        /// The statistics requests and responses come in separate pairs (general,
        /// multi-application, DNS, company), each with its own request and response overloads. A
        /// response is mapped on its own and is not derived from its request by anything declared
        /// here.
        /// </summary>
        UI.GeneralStatisticsRequest MapToUi(API.GeneralStatisticsRequest source);

        UI.GeneralStatisticsResponse MapToUi(API.GeneralStatisticsResponse source);

        UI.StatisticsForMultiApplication MapToUi(API.StatisticsForMultiApplication source);

        UI.StatisticsForCompany MapToUi(API.StatisticsForCompany source);

        UI.MultiApplicationStatisticsRequest MapToUi(API.MultiApplicationStatisticsRequest source);

        UI.MultiApplicationStatisticsResponse MapToUi(API.MultiApplicationStatisticsResponse source);

        UI.StatisticsForApplication MapToUi(API.StatisticsForApplication source);

        UI.DnsStatisticsRequest MapToUi(API.DnsStatisticsRequest source);

        UI.DnsStatisticsResponse MapToUi(API.DnsStatisticsResponse source);

        UI.CompanyStatisticsRequest MapToUi(API.CompanyStatisticsRequest source);

        UI.CompanyStatisticsResponse MapToUi(API.CompanyStatisticsResponse source);

        UI.StatisticsForDomain MapToUi(API.StatisticsForDomain source);

        UI.StatisticsTraffic MapToUi(API.StatisticsTraffic source);

        UI.StatisticsDataUsage MapToUi(API.StatisticsDataUsage source);

        UI.StatisticsSettings MapToUi(API.StatisticsSettings source);

        UI.FeedbackType MapToUi(API.FeedbackType source);

        UI.Feedback MapToUi(API.Feedback source);

        /// <summary>
        /// The result is UI.Timestamp, not a .NET date type, so callers who need DateTime or
        /// DateTimeOffset must convert it further themselves.
        /// </summary>
        UI.Timestamp MapToUi(API.Timestamp source);

        UI.ClientHelloSplitStrategy MapToUi(API.ClientHelloSplitStrategy source);

        UI.TrackingSettingsLevel MapToUi(API.TrackingSettingsLevel source);

        /// <summary>
        /// The custom tracking-protection pieces (General, BrowserAPI, WindowsTracking, and the
        /// Miscellaneous and TrackingMethods overloads earlier) each have their own overload,
        /// separate from the CustomTrackingProtectionSettings overload declared above.
        /// </summary>
        UI.CustomTrackingProtectionSettingsGeneral MapToUi(API.CustomTrackingProtectionSettingsGeneral source);

        UI.CustomTrackingProtectionSettingsBrowserAPI MapToUi(API.CustomTrackingProtectionSettingsBrowserAPI source);

        UI.CustomTrackingProtectionSettingsWindowsTracking MapToUi(API.CustomTrackingProtectionSettingsWindowsTracking source);

        UI.AntiDpiConfiguration MapToUi(API.AntiDpiConfiguration source);

        UI.ClientHelloSplitSettings MapToUi(API.ClientHelloSplitSettings source);

        UI.HttpSplitSettings MapToUi(API.HttpSplitSettings source);

        UI.SelfDestructionOfThirdPartyCookiesSettings MapToUi(API.SelfDestructionOfThirdPartyCookiesSettings source);

        UI.SelfDestructionOfFirstPartyCookiesSettings MapToUi(API.SelfDestructionOfFirstPartyCookiesSettings source);

        UI.HideRefererSettings MapToUi(API.HideRefererSettings source);

        UI.HideUserAgentSettings MapToUi(API.HideUserAgentSettings source);

        UI.MaskIpAddressSettings MapToUi(API.MaskIpAddressSettings source);

        /// <summary>
        /// The update-status and update-result types for applications and for entities are all
        /// distinct parameter types. ApplicationUpdateStatus and EntityUpdateStatus therefore
        /// resolve to different methods even when their values look alike.
        /// </summary>
        UI.ApplicationUpdateStatus MapToUi(API.ApplicationUpdateStatus source);

        UI.EntityType MapToUi(API.EntityType source);

        UI.EntityUpdateStatus MapToUi(API.EntityUpdateStatus source);

        UI.ApplicationUpdateResult MapToUi(API.ApplicationUpdateResult source);

        UI.EntitiesUpdateResult MapToUi(API.EntitiesUpdateResult source);

        UI.EntityUpdateResult MapToUi(API.EntityUpdateResult source);

        UI.EntityUpdateRequest MapToUi(API.EntityUpdateRequest source);

        UI.UserRulesType MapToUi(API.UserRulesType source);

        UI.GetUserRulesViewStateRequest MapToUi(API.GetUserRulesViewStateRequest source);

        UI.AddOrEditUserRuleRequest MapToUi(API.AddOrEditUserRuleRequest source);

        UI.UserRuleOperationRequest MapToUi(API.UserRuleOperationRequest source);

        UI.UserRules MapToUi(API.UserRules source);

        UI.WizardRouteName MapToUi(API.WizardRouteName source);

        /// <summary>
        /// The order of the members has no effect on overload selection, so a new pair can go
        /// anywhere in the list without changing how existing calls resolve.
        /// </summary>
        UI.WizardSettings MapToUi(API.WizardSettings source);
    }
}
