/*
 * Declares a one-way conversion contract from the UI model types in Sollenix.UI.Models to their
 * counterparts in SolleNix.Sciter.Types. Every member is an overload of MapToSciter that takes one
 * model value and returns the Sciter type with the same simple name, so callers choose a
 * conversion by the compile-time type of the argument. The interface declares no state and no
 * required call order, and each overload stands alone. Because this using directive sits outside
 * the namespace block, its types are found only after the members of Sollenix.UI.Mappers,
 * Sollenix.UI and Sollenix have been searched. Any matching name there wins over the import, which
 * is why Filter needs the alias below.
 */
using Sollenix.UI.Models;

namespace Sollenix.UI.Mappers
{
    // Sollenix.Filter (the filter engine's namespace) would otherwise hide the model for names inside Sollenix.*.
    using Filter = Sollenix.UI.Models.Filter;

    /// <summary>
    /// The interface is public, so every parameter and return type it names must also be public, or
    /// the build fails with an inconsistent-accessibility error. Each implementing class has to
    /// supply every overload. Adding a member here breaks every implementer until it adds a
    /// matching method.
    /// </summary>
    public interface IUiToSciterMapper
    {
        /// <summary>
        /// Return types are written in full because each model type in Sollenix.UI.Models shares its
        /// simple name with a type in SolleNix.Sciter.Types. Importing both namespaces would make
        /// every unqualified name ambiguous. The two namespace roots differ only in letter case,
        /// and C# treats them as separate namespaces.
        /// </summary>
        SolleNix.Sciter.Types.AdblockingSettings MapToSciter(AdblockingSettings source);

        /// <summary>
        /// The conversions are separate overloads, not one generic method. A value whose static
        /// type neither is nor converts implicitly to a listed parameter type has no applicable
        /// overload, and the call fails to compile instead of falling back to some general version.
        /// </summary>
        SolleNix.Sciter.Types.AdvancedSettings MapToSciter(AdvancedSettings source);

        SolleNix.Sciter.Types.BlockingModeForDnsRules MapToSciter(BlockingModeForDnsRules source);

        /// <summary>
        /// Overloads are chosen at compile time from the declared type of the argument, not from
        /// its run-time type. For example, a variable declared as BooleanAdvancedSetting binds here
        /// and yields SolleNix.Sciter.Types.BooleanAdvancedSetting. The same object held in a
        /// variable of another static type binds by that other type.
        /// </summary>
        SolleNix.Sciter.Types.BooleanAdvancedSetting MapToSciter(BooleanAdvancedSetting source);

        SolleNix.Sciter.Types.BlockingModeAdvancedSetting MapToSciter(BlockingModeAdvancedSetting source);

        SolleNix.Sciter.Types.DnsFallbackModeAdvancedSetting MapToSciter(DnsFallbackModeAdvancedSetting source);

        SolleNix.Sciter.Types.DnsFallbackSettings MapToSciter(DnsFallbackSettings source);

        SolleNix.Sciter.Types.ExcludeAppsFromFiltering MapToSciter(ExcludeAppsFromFiltering source);

        SolleNix.Sciter.Types.ExcludeIpRangesFromFiltering MapToSciter(ExcludeIpRangesFromFiltering source);

        SolleNix.Sciter.Types.FilterSecureDns MapToSciter(FilterSecureDns source);

        /// <summary>
        /// The advanced-setting overloads for string, repeated string, uint32 and boolean values
        /// take distinct parameter types. Each value kind therefore needs its own call, and a
        /// caller holding them through a shared variable type must use the concrete type to reach
        /// the right overload.
        /// </summary>
        SolleNix.Sciter.Types.RepeatedStringAdvancedSetting MapToSciter(RepeatedStringAdvancedSetting source);

        SolleNix.Sciter.Types.SecureDnsFilteringMethodAdvancedSetting MapToSciter(SecureDnsFilteringMethodAdvancedSetting source);

        SolleNix.Sciter.Types.StringAdvancedSetting MapToSciter(StringAdvancedSetting source);

        SolleNix.Sciter.Types.TcpKeepaliveForOutgoingSockets MapToSciter(TcpKeepaliveForOutgoingSockets source);

        SolleNix.Sciter.Types.Uint32AdvancedSetting MapToSciter(Uint32AdvancedSetting source);

        SolleNix.Sciter.Types.WindowsAdvancedSettings MapToSciter(WindowsAdvancedSettings source);

        SolleNix.Sciter.Types.AnnoyancesBlockingSettings MapToSciter(AnnoyancesBlockingSettings source);

        SolleNix.Sciter.Types.AppInfo MapToSciter(AppInfo source);

        SolleNix.Sciter.Types.ApplicationReadyResult MapToSciter(ApplicationReadyResult source);

        SolleNix.Sciter.Types.Browser MapToSciter(Browser source);

        SolleNix.Sciter.Types.CustomTelemetryEvent MapToSciter(CustomTelemetryEvent source);

        SolleNix.Sciter.Types.CustomTrackingProtectionSettingsMiscellaneous MapToSciter(CustomTrackingProtectionSettingsMiscellaneous source);

        SolleNix.Sciter.Types.CustomTrackingProtectionSettingsOperationResult MapToSciter(CustomTrackingProtectionSettingsOperationResult source);

        SolleNix.Sciter.Types.CustomTrackingProtectionSettingsTrackingMethods MapToSciter(CustomTrackingProtectionSettingsTrackingMethods source);

        SolleNix.Sciter.Types.DnsProtectionSettings MapToSciter(DnsProtectionSettings source);

        SolleNix.Sciter.Types.DnsServer MapToSciter(DnsServer source);

        SolleNix.Sciter.Types.DnsServerDetectedResult MapToSciter(DnsServerDetectedResult source);

        SolleNix.Sciter.Types.Domain MapToSciter(Domain source);

        SolleNix.Sciter.Types.DomainsList MapToSciter(DomainsList source);

        SolleNix.Sciter.Types.DomainsListOperationResult MapToSciter(DomainsListOperationResult source);

        /// <summary>
        /// EmptyValue has its own overload like any other model. Code that needs the Sciter empty
        /// type obtains it through a MapToSciter call just as it would for a populated model.
        /// </summary>
        SolleNix.Sciter.Types.EmptyValue MapToSciter(EmptyValue source);

        SolleNix.Sciter.Types.EntireSettings MapToSciter(EntireSettings source);

        SolleNix.Sciter.Types.ExtensionMeta MapToSciter(ExtensionMeta source);

        SolleNix.Sciter.Types.ExtensionMetaOperationResult MapToSciter(ExtensionMetaOperationResult source);

        SolleNix.Sciter.Types.ExtensionsSettings MapToSciter(ExtensionsSettings source);

        /// <summary>
        /// Filter here is the alias declared at the top of the namespace, so this overload takes
        /// Sollenix.UI.Models.Filter. Without the alias, Filter would resolve to the
        /// Sollenix.Filter namespace and this declaration would not compile.
        /// </summary>
        SolleNix.Sciter.Types.Filter MapToSciter(Filter source);

        SolleNix.Sciter.Types.FilterRulesOperationResult MapToSciter(FilterRulesOperationResult source);

        SolleNix.Sciter.Types.FiltersList MapToSciter(FiltersList source);

        SolleNix.Sciter.Types.GeneralTrackingProtectionSettings MapToSciter(GeneralTrackingProtectionSettings source);

        SolleNix.Sciter.Types.HttpsSettings MapToSciter(HttpsSettings source);

        SolleNix.Sciter.Types.License MapToSciter(License source);

        SolleNix.Sciter.Types.NetworkSettings MapToSciter(NetworkSettings source);

        /// <summary>
        /// Several result types have their own overloads, such as DomainsListOperationResult and
        /// ExtensionMetaOperationResult. If one of those model types derived from OperationResult,
        /// a variable declared as the derived type would still pick its own, more specific
        /// overload. A variable declared as OperationResult would pick this one.
        /// </summary>
        SolleNix.Sciter.Types.OperationResult MapToSciter(OperationResult source);

        SolleNix.Sciter.Types.PageView MapToSciter(PageView source);

        SolleNix.Sciter.Types.ParentalControlSettings MapToSciter(ParentalControlSettings source);

        /// <summary>
        /// These wrapper names match Google.Protobuf well-known types.
        /// Google.Protobuf.WellKnownTypes is not imported, so the parameters bind to the types in
        /// Sollenix.UI.Models. Adding that using directive would make the parameter names ambiguous.
        /// </summary>
        SolleNix.Sciter.Types.BoolValue MapToSciter(BoolValue source);

        SolleNix.Sciter.Types.BytesValue MapToSciter(BytesValue source);

        SolleNix.Sciter.Types.DoubleValue MapToSciter(DoubleValue source);

        SolleNix.Sciter.Types.FloatValue MapToSciter(FloatValue source);

        SolleNix.Sciter.Types.Int32Value MapToSciter(Int32Value source);

        SolleNix.Sciter.Types.Int64Value MapToSciter(Int64Value source);

        SolleNix.Sciter.Types.StringValue MapToSciter(StringValue source);

        SolleNix.Sciter.Types.UInt32Value MapToSciter(UInt32Value source);

        /// <summary>
        /// No overload in this interface takes a primitive such as int, bool or string. A bare
        /// value reaches these wrapper overloads only as one of the model wrapper types.
        /// </summary>
        SolleNix.Sciter.Types.UInt64Value MapToSciter(UInt64Value source);

        /// <summary>
        /// ProtectionStateResult and ProtectionState, mapped further down, are separate parameter
        /// types with separate overloads. Mapping a result does not route through the
        /// ProtectionState overload unless the implementation calls it.
        /// </summary>
        SolleNix.Sciter.Types.ProtectionStateResult MapToSciter(ProtectionStateResult source);

        SolleNix.Sciter.Types.ProxySettings MapToSciter(ProxySettings source);

        SolleNix.Sciter.Types.RegionalFilter MapToSciter(RegionalFilter source);

        SolleNix.Sciter.Types.RegionalFiltersSettings MapToSciter(RegionalFiltersSettings source);

        SolleNix.Sciter.Types.RouteItem MapToSciter(RouteItem source);

        SolleNix.Sciter.Types.SettingsFromImportUrl MapToSciter(SettingsFromImportUrl source);

        SolleNix.Sciter.Types.TelemetryEvent MapToSciter(TelemetryEvent source);

        SolleNix.Sciter.Types.CustomTrackingProtectionSettings MapToSciter(CustomTrackingProtectionSettings source);

        /// <summary>
        /// TrackingSettingsLevelValue and TrackingSettingsLevel are distinct types mapped by
        /// distinct overloads. Choosing between them depends on which model type the caller holds,
        /// not on the level it contains.
        /// </summary>
        SolleNix.Sciter.Types.TrackingSettingsLevelValue MapToSciter(TrackingSettingsLevelValue source);

        SolleNix.Sciter.Types.User MapToSciter(User source);

        SolleNix.Sciter.Types.UserAuthState MapToSciter(UserAuthState source);

        SolleNix.Sciter.Types.UserRule MapToSciter(UserRule source);

        SolleNix.Sciter.Types.UserRulesTypedOperationRequest MapToSciter(UserRulesTypedOperationRequest source);

        SolleNix.Sciter.Types.UserRulesViewState MapToSciter(UserRulesViewState source);

        SolleNix.Sciter.Types.UserRulesViewStateChangedType MapToSciter(UserRulesViewStateChangedType source);

        SolleNix.Sciter.Types.UserRulesViewStateOperationResult MapToSciter(UserRulesViewStateOperationResult source);

        SolleNix.Sciter.Types.SollenixVpnSettings MapToSciter(SollenixVpnSettings source);

        /// <summary>
        /// BlockingMode, BlockingModeForDnsRules and BlockingModeAdvancedSetting are three
        /// different parameter types. Each has its own overload, so a value of one is never mapped
        /// by another's method unless an implicit conversion between them exists.
        /// </summary>
        SolleNix.Sciter.Types.BlockingMode MapToSciter(BlockingMode source);

        SolleNix.Sciter.Types.DnsFallbackMode MapToSciter(DnsFallbackMode source);

        SolleNix.Sciter.Types.SecureDnsFilteringMethod MapToSciter(SecureDnsFilteringMethod source);

        SolleNix.Sciter.Types.MacOsAdvancedSettings MapToSciter(MacOsAdvancedSettings source);

        SolleNix.Sciter.Types.AnnoyancesFiltersConsentSettings MapToSciter(AnnoyancesFiltersConsentSettings source);

        SolleNix.Sciter.Types.AnnoyancesFilters MapToSciter(AnnoyancesFilters source);

        SolleNix.Sciter.Types.AnnoyancesFilter MapToSciter(AnnoyancesFilter source);

        /// <summary>
        /// PlatformType and OsArchitecture are mapped independently. Any Sciter structure that
        /// combines both is produced by the overload for that containing type, not by chaining
        /// these two calls at the caller.
        /// </summary>
        SolleNix.Sciter.Types.PlatformType MapToSciter(PlatformType source);

        SolleNix.Sciter.Types.OsArchitecture MapToSciter(OsArchitecture source);

        SolleNix.Sciter.Types.LibrariesVersions MapToSciter(LibrariesVersions source);

        SolleNix.Sciter.Types.RateUsDialogUserChoice MapToSciter(RateUsDialogUserChoice source);

        SolleNix.Sciter.Types.RateUsDialogResult MapToSciter(RateUsDialogResult source);

        SolleNix.Sciter.Types.ApplicationCategory MapToSciter(ApplicationCategory source);

        SolleNix.Sciter.Types.MultiApplication MapToSciter(MultiApplication source);

        /// <summary>
        /// Application binds to the type in Sollenix.UI.Models. An unqualified reference to any
        /// other type with this name would need qualifying in files that also import this
        /// namespace.
        /// </summary>
        SolleNix.Sciter.Types.Application MapToSciter(Application source);

        /// <summary>
        /// LogLevel binds to the model type through the top-level import. A file that imports this
        /// namespace alongside another namespace with a LogLevel type would have to qualify the
        /// name to call this overload.
        /// </summary>
        SolleNix.Sciter.Types.LogLevel MapToSciter(LogLevel source);

        SolleNix.Sciter.Types.FilterUpdateInterval MapToSciter(FilterUpdateInterval source);

        SolleNix.Sciter.Types.UpdateChannel MapToSciter(UpdateChannel source);

        SolleNix.Sciter.Types.ColorTheme MapToSciter(ColorTheme source);

        SolleNix.Sciter.Types.SystemColorTheme MapToSciter(SystemColorTheme source);

        SolleNix.Sciter.Types.ApplicationSettings MapToSciter(ApplicationSettings source);

        SolleNix.Sciter.Types.ApplicationReadyStatus MapToSciter(ApplicationReadyStatus source);

        SolleNix.Sciter.Types.GetApplicationsResponse MapToSciter(GetApplicationsResponse source);

        SolleNix.Sciter.Types.ApplicationsManagement MapToSciter(ApplicationsManagement source);

        SolleNix.Sciter.Types.ApplicationManagementData MapToSciter(ApplicationManagementData source);

        SolleNix.Sciter.Types.ApplicationFilteringStatus MapToSciter(ApplicationFilteringStatus source);

        SolleNix.Sciter.Types.ApplicationFilteringProblemStatus MapToSciter(ApplicationFilteringProblemStatus source);

        SolleNix.Sciter.Types.ProblemInfo MapToSciter(ProblemInfo source);

        SolleNix.Sciter.Types.SetFilteringStatusRequest MapToSciter(SetFilteringStatusRequest source);

        SolleNix.Sciter.Types.SetFilterAllStatusRequest MapToSciter(SetFilterAllStatusRequest source);

        SolleNix.Sciter.Types.SetRouteAllStatusRequest MapToSciter(SetRouteAllStatusRequest source);

        /// <summary>
        /// This type ends in OperationalResult rather than OperationResult, as does
        /// LicenseOperationalResult further down. A search for the OperationResult suffix alone
        /// misses both overloads.
        /// </summary>
        SolleNix.Sciter.Types.UserAuthStateOperationalResult MapToSciter(UserAuthStateOperationalResult source);

        SolleNix.Sciter.Types.BrowserApplicationState MapToSciter(BrowserApplicationState source);

        SolleNix.Sciter.Types.BrowserAssistantSettings MapToSciter(BrowserAssistantSettings source);

        SolleNix.Sciter.Types.BrowsersList MapToSciter(BrowsersList source);

        SolleNix.Sciter.Types.BrowsingSecuritySettings MapToSciter(BrowsingSecuritySettings source);

        SolleNix.Sciter.Types.Company MapToSciter(Company source);

        /// <summary>
        /// DnsOperationError, OperationError, PlatformError and IOError each have separate
        /// overloads. An error value maps through the overload matching its declared model type, so
        /// these kinds stay distinct on the Sciter side too.
        /// </summary>
        SolleNix.Sciter.Types.DnsOperationError MapToSciter(DnsOperationError source);

        SolleNix.Sciter.Types.DnsServerProtocol MapToSciter(DnsServerProtocol source);

        SolleNix.Sciter.Types.DnsServerFeature MapToSciter(DnsServerFeature source);

        SolleNix.Sciter.Types.DnsProviderType MapToSciter(DnsProviderType source);

        SolleNix.Sciter.Types.DnsProvider MapToSciter(DnsProvider source);

        SolleNix.Sciter.Types.DnsFeatureInfo MapToSciter(DnsFeatureInfo source);

        SolleNix.Sciter.Types.DnsProvidersList MapToSciter(DnsProvidersList source);

        SolleNix.Sciter.Types.Domains MapToSciter(Domains source);

        SolleNix.Sciter.Types.DomainsViewState MapToSciter(DomainsViewState source);

        SolleNix.Sciter.Types.GetDomainsViewStateRequest MapToSciter(GetDomainsViewStateRequest source);

        SolleNix.Sciter.Types.CommonDomainsRequest MapToSciter(CommonDomainsRequest source);

        SolleNix.Sciter.Types.CommonDomainsResponse MapToSciter(CommonDomainsResponse source);

        SolleNix.Sciter.Types.CommonDomainsResponseOperationResult MapToSciter(CommonDomainsResponseOperationResult source);

        SolleNix.Sciter.Types.EntireSettingsOperationResult MapToSciter(EntireSettingsOperationResult source);

        SolleNix.Sciter.Types.ExtensionType MapToSciter(ExtensionType source);

        SolleNix.Sciter.Types.Extensions MapToSciter(Extensions source);

        SolleNix.Sciter.Types.ExtensionsUpdateResult MapToSciter(ExtensionsUpdateResult source);

        SolleNix.Sciter.Types.AddOrEditExtensionRequest MapToSciter(AddOrEditExtensionRequest source);

        /// <summary>
        /// FilterType, FilterRules, FilterInfo and FilterRulesInfo are distinct simple names, so
        /// they resolve through the top-level import without any alias. Only the bare name Filter
        /// collides with the Sollenix.Filter namespace.
        /// </summary>
        SolleNix.Sciter.Types.FilterType MapToSciter(FilterType source);

        SolleNix.Sciter.Types.FilterRules MapToSciter(FilterRules source);

        SolleNix.Sciter.Types.FilterInfo MapToSciter(FilterInfo source);

        SolleNix.Sciter.Types.FilterRulesInfo MapToSciter(FilterRulesInfo source);

        SolleNix.Sciter.Types.RegionalFiltersList MapToSciter(RegionalFiltersList source);

        /// <summary>
        /// System is not imported, so Exception here binds to the type in Sollenix.UI.Models, not
        /// System.Exception. Adding a using for System would make this name ambiguous. Passing a
        /// System.Exception would not select this overload.
        /// </summary>
        SolleNix.Sciter.Types.Exception MapToSciter(Exception source);

        /// <summary>
        /// IOError binds to Sollenix.UI.Models because System is not imported here. This is the
        /// same rule that keeps Exception pointing at the model type.
        /// </summary>
        SolleNix.Sciter.Types.IOError MapToSciter(IOError source);

        SolleNix.Sciter.Types.LicenseType MapToSciter(LicenseType source);

        SolleNix.Sciter.Types.LicenseStatus MapToSciter(LicenseStatus source);

        SolleNix.Sciter.Types.TrialStatus MapToSciter(TrialStatus source);

        SolleNix.Sciter.Types.TrialType MapToSciter(TrialType source);

        SolleNix.Sciter.Types.SubscriptionState MapToSciter(SubscriptionState source);

        /// <summary>
        /// LicenseOperationalResult is one of the two types ending in OperationalResult. Code that
        /// groups result overloads by suffix must list it explicitly.
        /// </summary>
        SolleNix.Sciter.Types.LicenseOperationalResult MapToSciter(LicenseOperationalResult source);

        SolleNix.Sciter.Types.TrialInfo MapToSciter(TrialInfo source);

        SolleNix.Sciter.Types.SubscriptionInfo MapToSciter(SubscriptionInfo source);

        SolleNix.Sciter.Types.LicenseInfo MapToSciter(LicenseInfo source);

        SolleNix.Sciter.Types.DriverType MapToSciter(DriverType source);

        SolleNix.Sciter.Types.FilterEvCertificateMode MapToSciter(FilterEvCertificateMode source);

        SolleNix.Sciter.Types.ProxySettingsType MapToSciter(ProxySettingsType source);

        SolleNix.Sciter.Types.ProxyType MapToSciter(ProxyType source);

        SolleNix.Sciter.Types.ManualProxyConfiguration MapToSciter(ManualProxyConfiguration source);

        SolleNix.Sciter.Types.NotifyShownType MapToSciter(NotifyShownType source);

        SolleNix.Sciter.Types.NotifyShown MapToSciter(NotifyShown source);

        SolleNix.Sciter.Types.SetNotifyShownRequest MapToSciter(SetNotifyShownRequest source);

        /// <summary>
        /// ErrorCode is mapped on its own here. Whether other error models carry an ErrorCode
        /// inside them is settled by their own overloads' implementations, not by this declaration.
        /// </summary>
        SolleNix.Sciter.Types.ErrorCode MapToSciter(ErrorCode source);

        SolleNix.Sciter.Types.OperationError MapToSciter(OperationError source);

        SolleNix.Sciter.Types.PlatformError MapToSciter(PlatformError source);

        SolleNix.Sciter.Types.ProtectionState MapToSciter(ProtectionState source);

        SolleNix.Sciter.Types.RestartReason MapToSciter(RestartReason source);

        SolleNix.Sciter.Types.RouteName MapToSciter(RouteName source);

        SolleNix.Sciter.Types.StatisticsPeriod MapToSciter(StatisticsPeriod source);

        /// <summary>
        /// Request models are mapped toward Sciter as well as responses. Every overload in this
        /// interface runs in that one direction, so turning a Sciter value back into a model is
        /// outside this contract.
        /// </summary>
        SolleNix.Sciter.Types.GeneralStatisticsRequest MapToSciter(GeneralStatisticsRequest source);

        SolleNix.Sciter.Types.GeneralStatisticsResponse MapToSciter(GeneralStatisticsResponse source);

        SolleNix.Sciter.Types.StatisticsForMultiApplication MapToSciter(StatisticsForMultiApplication source);

        SolleNix.Sciter.Types.StatisticsForCompany MapToSciter(StatisticsForCompany source);

        SolleNix.Sciter.Types.MultiApplicationStatisticsRequest MapToSciter(MultiApplicationStatisticsRequest source);

        /// <summary>
        /// The statistics overloads come in request and response pairs, such as
        /// GeneralStatisticsRequest and GeneralStatisticsResponse. Each side of a pair is a
        /// separate call, and mapping one does not map the other.
        /// </summary>
        SolleNix.Sciter.Types.MultiApplicationStatisticsResponse MapToSciter(MultiApplicationStatisticsResponse source);

        SolleNix.Sciter.Types.StatisticsForApplication MapToSciter(StatisticsForApplication source);

        SolleNix.Sciter.Types.DnsStatisticsRequest MapToSciter(DnsStatisticsRequest source);

        SolleNix.Sciter.Types.DnsStatisticsResponse MapToSciter(DnsStatisticsResponse source);

        SolleNix.Sciter.Types.CompanyStatisticsRequest MapToSciter(CompanyStatisticsRequest source);

        SolleNix.Sciter.Types.CompanyStatisticsResponse MapToSciter(CompanyStatisticsResponse source);

        SolleNix.Sciter.Types.StatisticsForDomain MapToSciter(StatisticsForDomain source);

        SolleNix.Sciter.Types.StatisticsTraffic MapToSciter(StatisticsTraffic source);

        SolleNix.Sciter.Types.StatisticsDataUsage MapToSciter(StatisticsDataUsage source);

        SolleNix.Sciter.Types.StatisticsSettings MapToSciter(StatisticsSettings source);

        SolleNix.Sciter.Types.FeedbackType MapToSciter(FeedbackType source);

        SolleNix.Sciter.Types.Feedback MapToSciter(Feedback source);

        /// <summary>
        /// Timestamp binds to the type in Sollenix.UI.Models, like the wrapper values above, not to
        /// the Google.Protobuf well-known Timestamp.
        /// </summary>
        SolleNix.Sciter.Types.Timestamp MapToSciter(Timestamp source);

        /// <summary>
        /// ClientHelloSplitStrategy and ClientHelloSplitSettings, mapped a little further down, are
        /// distinct types. A strategy value taken alone needs its own call.
        /// </summary>
        SolleNix.Sciter.Types.ClientHelloSplitStrategy MapToSciter(ClientHelloSplitStrategy source);

        SolleNix.Sciter.Types.TrackingSettingsLevel MapToSciter(TrackingSettingsLevel source);

        SolleNix.Sciter.Types.CustomTrackingProtectionSettingsGeneral MapToSciter(CustomTrackingProtectionSettingsGeneral source);

        SolleNix.Sciter.Types.CustomTrackingProtectionSettingsBrowserAPI MapToSciter(CustomTrackingProtectionSettingsBrowserAPI source);

        SolleNix.Sciter.Types.CustomTrackingProtectionSettingsWindowsTracking MapToSciter(CustomTrackingProtectionSettingsWindowsTracking source);

        /// <summary>
        /// AntiDpiConfiguration, ClientHelloSplitSettings and HttpSplitSettings each have an
        /// overload. A caller can map one part alone without building the whole configuration
        /// first.
        /// </summary>
        SolleNix.Sciter.Types.AntiDpiConfiguration MapToSciter(AntiDpiConfiguration source);

        SolleNix.Sciter.Types.ClientHelloSplitSettings MapToSciter(ClientHelloSplitSettings source);

        SolleNix.Sciter.Types.HttpSplitSettings MapToSciter(HttpSplitSettings source);

        SolleNix.Sciter.Types.SelfDestructionOfThirdPartyCookiesSettings MapToSciter(SelfDestructionOfThirdPartyCookiesSettings source);

        SolleNix.Sciter.Types.SelfDestructionOfFirstPartyCookiesSettings MapToSciter(SelfDestructionOfFirstPartyCookiesSettings source);

        SolleNix.Sciter.Types.HideRefererSettings MapToSciter(HideRefererSettings source);

        SolleNix.Sciter.Types.HideUserAgentSettings MapToSciter(HideUserAgentSettings source);

        SolleNix.Sciter.Types.MaskIpAddressSettings MapToSciter(MaskIpAddressSettings source);

        SolleNix.Sciter.Types.ApplicationUpdateStatus MapToSciter(ApplicationUpdateStatus source);

        /// <summary>
        /// EntityType, EntityUpdateStatus, EntityUpdateResult and EntityUpdateRequest are mapped
        /// separately from ApplicationUpdateStatus and ApplicationUpdateResult. Application update
        /// values and entity update values go through different methods even where their names run
        /// parallel.
        /// </summary>
        SolleNix.Sciter.Types.EntityType MapToSciter(EntityType source);

        SolleNix.Sciter.Types.EntityUpdateStatus MapToSciter(EntityUpdateStatus source);

        SolleNix.Sciter.Types.ApplicationUpdateResult MapToSciter(ApplicationUpdateResult source);

        SolleNix.Sciter.Types.EntitiesUpdateResult MapToSciter(EntitiesUpdateResult source);

        SolleNix.Sciter.Types.EntityUpdateResult MapToSciter(EntityUpdateResult source);

        SolleNix.Sciter.Types.EntityUpdateRequest MapToSciter(EntityUpdateRequest source);

        /// <summary>
        /// UserRulesType is a separate parameter type from UserRules and UserRule. Passing a rules
        /// list where a type is expected binds to a different overload or fails to compile.
        /// </summary>
        SolleNix.Sciter.Types.UserRulesType MapToSciter(UserRulesType source);

        SolleNix.Sciter.Types.GetUserRulesViewStateRequest MapToSciter(GetUserRulesViewStateRequest source);

        SolleNix.Sciter.Types.AddOrEditUserRuleRequest MapToSciter(AddOrEditUserRuleRequest source);

        SolleNix.Sciter.Types.UserRuleOperationRequest MapToSciter(UserRuleOperationRequest source);

        SolleNix.Sciter.Types.UserRules MapToSciter(UserRules source);

        /// <summary>
        /// WizardRouteName and RouteName are separate types with separate overloads. A wizard route
        /// value is never mapped by the general RouteName overload unless it converts implicitly to
        /// RouteName.
        /// </summary>
        SolleNix.Sciter.Types.WizardRouteName MapToSciter(WizardRouteName source);

        /// <summary>
        /// WizardSettings is the last declared overload. A new model type needs a new declaration
        /// anywhere in this interface, and every implementer needs a matching method.
        /// </summary>
        SolleNix.Sciter.Types.WizardSettings MapToSciter(WizardSettings source);
    }
}
