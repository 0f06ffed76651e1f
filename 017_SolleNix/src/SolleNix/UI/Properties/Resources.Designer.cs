namespace Sollenix.UI.Properties {
    public partial class Resources {
        
        public static string AdvancedSettingsFilteringExcludePathName {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Df(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsFilterLocalhostDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.DG(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsFilterLocalhostName {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Dg(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsFilterOnServiceStartDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.DH(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsFilterOnServiceStartName {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Dh(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsFilterSecureDnsDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.DI(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsFilterSecureDnsName {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Di(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsHandleKtDpiDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.DJ(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsHandleKtDpiName {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Dj(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsHttp3EnabledDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.DK(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsHttp3EnabledName {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Dk(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsHttp3FilteringEnabledDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.DL(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsHttp3FilteringEnabledName {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Dl(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsHttpSpaceJuggingDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.DM(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsHttpSpaceJuggingName {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Dm(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsHttpSplitFragmentSizeDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.DN(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsHttpSplitFragmentSizeName {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Dn(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsIncreaseFirstPacketSizeDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.DO(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsIncreaseFirstPacketSizeName {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Do(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsIsAbpFiltersDetectionEnabledDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.DP(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsIsAbpFiltersDetectionEnabledName {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Dp(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsIsSollenixVpnPromoEnabledDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.DQ(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsIsSollenixVpnPromoEnabledName {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Dq(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsOcspCheckEnabledDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.DR(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsOcspCheckEnabledName {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Dr(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsParallelUpstreamQueriesEnabledDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.DS(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsParallelUpstreamQueriesEnabledName {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Ds(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsResetSettingsToDefaultsButton {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.DT(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsResetSettingsToDefaultsConfirm {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Dt(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsSaveErrorText {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.DU(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsSaveErrorTitle {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Du(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsSecureDnsFilteringMethodDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.DV(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsSecureDnsFilteringMethodName {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Dv(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsServfailOnUpstreamsFailureEnabledDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.DW(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsServfailOnUpstreamsFailureEnabledName {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Dw(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsShowOnStartDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.DX(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsShowOnStartName {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Dx(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsShowQuicDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.DY(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsShowQuicName {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Dy(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsSplitDelayMsDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.DZ(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsSplitDelayMsName {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Dz(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsTcpFastOpenBlockDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dA(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsTcpFastOpenBlockName {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.da(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsTcpKeepaliveIdleIntervalSecondsDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dB(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsTcpKeepaliveIdleIntervalSecondsName {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.db(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsTcpKeepaliveTimeoutSecondsDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dC(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsTcpKeepaliveTimeoutSecondsName {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dc(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsUseRedirectDriverDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dD(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsUseRedirectDriverName {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dd(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWifiExclusionDnsDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dE(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWifiExclusionDnsName {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.de(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowAdBlocker {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dF(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowBrowserErrorExtension {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.df(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowBrowserInstalledExtension {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dG(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowBrowserNotSupported {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dg(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowBrowsers {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dH(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowBrowsersDefault {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dh(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowBrowsersDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dI(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowBrowsersDescriptionLinkExtension {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.di(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowBrowsersGetExtension {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dJ(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowBrowsersUnknown {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dj(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowBrowsersUseAssistant {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dK(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowBrowsersUseAssistantHeader {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dk(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowBrowsersUseAssistantLegacy {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dL(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowBrowsingSecurity {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dl(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDns {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dM(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsAddUserServer {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dm(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsDeleteServerTip {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dN(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dn(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsDialogAddHeader {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dO(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsDialogAddSaveButton {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.@do(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsDialogEditHeader {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dP(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsDialogEditParallel {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dp(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsDialogEditServerDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dQ(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsDialogEditServerName {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dq(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsDialogEditServerWatermark {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dR(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsDialogEditUpstream {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dr(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsDialogEditUpstreamValidation {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dS(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsDialogEditWatermark {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.ds(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsDialogRemoveButton {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dT(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsDialogSaveButton {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dt(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsDialogSaved {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dU(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsDialogSaving {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.du(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsDisable {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dV(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsEditorDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dv(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsEditServerTip {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dW(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsEnable {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dw(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsGroupCustom {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dX(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsGroupEmbedded {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dx(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsRemoveConfirmation {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dY(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsSelectServer {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dy(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsSelectServerByDefault {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dZ(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsServer {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.dz(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsServerDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.EA(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsServerHomepage {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Ea(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsServerType {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.EB(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsServerTypeDnsCrypt {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Eb(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsServerTypeDnsOverHttps {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.EC(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsServerTypeDnsOverQuic {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Ec(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsServerTypeDnsOverTls {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.ED(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsServerTypeMulti {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Ed(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsServerTypeRegular {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.EE(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsSystemServer {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Ee(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowDnsSystemServerTip {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.EF(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowExtensions {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Ef(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowHeaderSearchBox {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.EG(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowNetwork {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Eg(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowOwlText {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.EH(), resourceCulture);
            }
        }
        
        public static string AdvancedSettingsWindowParentalControl {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Eh(), resourceCulture);
            }
        }
        
        public static string AllRightReservedPhrase {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.EI(), resourceCulture);
            }
        }
        
        public static string ApplicationListDialogButton {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Ei(), resourceCulture);
            }
        }
        
        public static string AppUsageDataAnonymousText {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.EJ(), resourceCulture);
            }
        }
        
        public static string AppUsageDataButtonsText {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Ej(), resourceCulture);
            }
        }
        
        public static string AppUsageDataConsentAcceptButton {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.EK(), resourceCulture);
            }
        }
        
        public static string AppUsageDataConsentAnonymousText {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Ek(), resourceCulture);
            }
        }
        
        public static string AppUsageDataConsentCancelButton {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.EL(), resourceCulture);
            }
        }
        
        public static string AppUsageDataConsentDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.El(), resourceCulture);
            }
        }
        
        public static string AppUsageDataConsentDisableText {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.EM(), resourceCulture);
            }
        }
        
        public static string AppUsageDataConsentHeader {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Em(), resourceCulture);
            }
        }
        
        public static string AppUsageDataConsentTooltipButtons {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.EN(), resourceCulture);
            }
        }
        
        public static string AppUsageDataConsentTooltipHeader {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.En(), resourceCulture);
            }
        }
        
        public static string AppUsageDataConsentTooltipScreens {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.EO(), resourceCulture);
            }
        }
        
        public static string AppUsageDataConsentTooltipSessions {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Eo(), resourceCulture);
            }
        }
        
        public static string AppUsageDataDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.EP(), resourceCulture);
            }
        }
        
        public static string AppUsageDataDisableText {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Ep(), resourceCulture);
            }
        }
        
        public static string AppUsageDataFooterText {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.EQ(), resourceCulture);
            }
        }
        
        public static string AppUsageDataGotItButton {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Eq(), resourceCulture);
            }
        }
        
        public static string AppUsageDataHeader {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.ER(), resourceCulture);
            }
        }
        
        public static string AppUsageDataNoTrackingText {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Er(), resourceCulture);
            }
        }
        
        public static string AppUsageDataScreensText {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.ES(), resourceCulture);
            }
        }
        
        public static string AppUsageDataSessionText {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Es(), resourceCulture);
            }
        }
        
        public static string BackupNotificationText {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.ET(), resourceCulture);
            }
        }
        
        public static string BackupNotificationTitle {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Et(), resourceCulture);
            }
        }
        
        public static string Blocked {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.EU(), resourceCulture);
            }
        }
        
        public static string BrowserApiAccessServiceNotAuthorizedHeaderText {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Eu(), resourceCulture);
            }
        }
        
        public static string BrowserApiParentalControlNotAuthorizedText {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.EV(), resourceCulture);
            }
        }
        
        public static string BrowserApiUserFilterChangedCaption {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Ev(), resourceCulture);
            }
        }
        
        public static string BrowserApiUserFilterChangedMessageRuleAdded {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.EW(), resourceCulture);
            }
        }
        
        public static string BrowserApiUserFilterChangedMessageRuleRemoved {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Ew(), resourceCulture);
            }
        }
        
        public static string BrowserApiUserFilterChangedOpenUserFilterButtonText {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.EX(), resourceCulture);
            }
        }
        
        public static string BrowserApiUserFilterCleaned {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Ex(), resourceCulture);
            }
        }
        
        public static string BrowserApiUserFilterProtectionDisabled {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.EY(), resourceCulture);
            }
        }
        
        public static string BrowserApiUserFilterProtectionEnabled {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Ey(), resourceCulture);
            }
        }
        
        public static string BrowserSettingsBrowserDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.EZ(), resourceCulture);
            }
        }
        
        public static string BrowserSettingsDesktopAppDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.Ez(), resourceCulture);
            }
        }
        
        public static string BrowserSettingsFilterHttps {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.eA(), resourceCulture);
            }
        }
        
        public static string BrowserSettingsWindowsStoreAppDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.ea(), resourceCulture);
            }
        }
        
        public static string BrowsersSettingsAddBrowserButton {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.eB(), resourceCulture);
            }
        }
        
        public static string BrowsersSettingsItemDescriptionFormat {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.eb(), resourceCulture);
            }
        }
        
        public static string BrowsersSettingsRemoveButton {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.eC(), resourceCulture);
            }
        }
        
        public static string BrowsersSettingsTitle {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.ec(), resourceCulture);
            }
        }
        
        public static string BrowserText {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.eD(), resourceCulture);
            }
        }
        
        public static string BrowsingSecuritySettingsDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.ed(), resourceCulture);
            }
        }
        
        public static string BrowsingSecuritySettingsEnableSound {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.eE(), resourceCulture);
            }
        }
        
        public static string BrowsingSecuritySettingsEnableSoundDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.ee(), resourceCulture);
            }
        }
        
        public static string BrowsingSecuritySettingsNotify {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.eF(), resourceCulture);
            }
        }
        
        public static string BrowsingSecuritySettingsNotifyDescription {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.ef(), resourceCulture);
            }
        }
        
        public static string BrowsingSecuritySettingsPrivacyPolicyButton {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.eG(), resourceCulture);
            }
        }
        
        public static string BrowsingSecuritySettingsTakePartInDevelopment {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.eg(), resourceCulture);
            }
        }
        
        public static string BrowsingSecuritySettingsTakePartInDevelopmentHelp {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.eH(), resourceCulture);
            }
        }
        
        public static string BrowsingSecuritySettingsTitle {
            get {
                return ((global::System.Resources.ResourceManager)ResourceManager).GetString(va.vb.eh(), resourceCulture);
            }
        }
    }
}
