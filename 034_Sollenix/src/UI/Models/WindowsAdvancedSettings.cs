using System.CodeDom.Compiler;

using Google.Protobuf;
using Google.Protobuf.Collections;
using pb = global::Google.Protobuf;

namespace Sollenix.UI.Models
{
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class WindowsAdvancedSettings : IMessage<WindowsAdvancedSettings>, IMessage, System.IEquatable<WindowsAdvancedSettings>, IDeepCloneable<WindowsAdvancedSettings>, IBufferMessage
    {
        private UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public static MessageParser<WindowsAdvancedSettings> Parser { get { return _parser; } }
        private static readonly MessageParser<WindowsAdvancedSettings> _parser = new MessageParser<WindowsAdvancedSettings>(() => new WindowsAdvancedSettings());

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor {
            get { return AdvancedSettingsReflection.Descriptor.MessageTypes[1]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public WindowsAdvancedSettings() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public WindowsAdvancedSettings(WindowsAdvancedSettings other)
            : this() {
            excludeAppsFromFiltering_ = other.excludeAppsFromFiltering_ != null ? other.excludeAppsFromFiltering_.Clone() : null;
            excludeIpRangesFromFiltering_ = other.excludeIpRangesFromFiltering_ != null ? other.excludeIpRangesFromFiltering_.Clone() : null;
            tcpKeepaliveForOutgoingSockets_ = other.tcpKeepaliveForOutgoingSockets_ != null ? other.tcpKeepaliveForOutgoingSockets_.Clone() : null;
            useRedirectDriver_ = other.useRedirectDriver_ != null ? other.useRedirectDriver_.Clone() : null;
            filterLocalhost_ = other.filterLocalhost_ != null ? other.filterLocalhost_.Clone() : null;
            showQuic_ = other.showQuic_ != null ? other.showQuic_.Clone() : null;
            enableHttp3Filtering_ = other.enableHttp3Filtering_ != null ? other.enableHttp3Filtering_.Clone() : null;
            compressHttpBody_ = other.compressHttpBody_ != null ? other.compressHttpBody_.Clone() : null;
            blockJava_ = other.blockJava_ != null ? other.blockJava_.Clone() : null;
            blockBrowserFlash_ = other.blockBrowserFlash_ != null ? other.blockBrowserFlash_.Clone() : null;
            fragmentationDelay_ = other.fragmentationDelay_ != null ? other.fragmentationDelay_.Clone() : null;
            increaseFirstPacketSize_ = other.increaseFirstPacketSize_ != null ? other.increaseFirstPacketSize_.Clone() : null;
            enforceCertificateTransparency_ = other.enforceCertificateTransparency_ != null ? other.enforceCertificateTransparency_.Clone() : null;
            enableOcspCheck_ = other.enableOcspCheck_ != null ? other.enableOcspCheck_.Clone() : null;
            enableEch_ = other.enableEch_ != null ? other.enableEch_.Clone() : null;
            dnsFallback_ = other.dnsFallback_ != null ? other.dnsFallback_.Clone() : null;
            enableServfailOnUpstreamsFailure_ = other.enableServfailOnUpstreamsFailure_ != null ? other.enableServfailOnUpstreamsFailure_.Clone() : null;
            dnsCustomBootstraps_ = other.dnsCustomBootstraps_ != null ? other.dnsCustomBootstraps_.Clone() : null;
            blockingModeForDnsRules_ = other.blockingModeForDnsRules_ != null ? other.blockingModeForDnsRules_.Clone() : null;
            wifiExclusionsDns_ = other.wifiExclusionsDns_ != null ? other.wifiExclusionsDns_.Clone() : null;
            filterSecureDns_ = other.filterSecureDns_ != null ? other.filterSecureDns_.Clone() : null;
            enableDnsTransparent_ = other.enableDnsTransparent_ != null ? other.enableDnsTransparent_.Clone() : null;
            blockEch_ = other.blockEch_ != null ? other.blockEch_.Clone() : null;
            enableHttp3ForDns_ = other.enableHttp3ForDns_ != null ? other.enableHttp3ForDns_.Clone() : null;
            enableParallelUpstreamQueries_ = other.enableParallelUpstreamQueries_ != null ? other.enableParallelUpstreamQueries_.Clone() : null;
            enablePopupNotifications_ = other.enablePopupNotifications_ != null ? other.enablePopupNotifications_.Clone() : null;
            enableFiltersUpdateNotifications_ = other.enableFiltersUpdateNotifications_ != null ? other.enableFiltersUpdateNotifications_.Clone() : null;
            abpFiltersDetectionEnabled_ = other.abpFiltersDetectionEnabled_ != null ? other.abpFiltersDetectionEnabled_.Clone() : null;
            enableHarWriting_ = other.enableHarWriting_ != null ? other.enableHarWriting_.Clone() : null;
            showSollenixVpnInSettings_ = other.showSollenixVpnInSettings_ != null ? other.showSollenixVpnInSettings_.Clone() : null;
            showOnStart_ = other.showOnStart_ != null ? other.showOnStart_.Clone() : null;
            filterOnServiceStart_ = other.filterOnServiceStart_ != null ? other.filterOnServiceStart_.Clone() : null;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public WindowsAdvancedSettings Clone() {
            return new WindowsAdvancedSettings(this);
        }

        /// <summary>Field number for the "excludeAppsFromFiltering" field.</summary>
        public const int ExcludeAppsFromFilteringFieldNumber = 1;
        private ExcludeAppsFromFiltering excludeAppsFromFiltering_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public ExcludeAppsFromFiltering ExcludeAppsFromFiltering
        {
            get { return excludeAppsFromFiltering_; }
            set
            {
                excludeAppsFromFiltering_ = value;
            }
        }

        /// <summary>Field number for the "excludeIpRangesFromFiltering" field.</summary>
        public const int ExcludeIpRangesFromFilteringFieldNumber = 2;
        private ExcludeIpRangesFromFiltering excludeIpRangesFromFiltering_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public ExcludeIpRangesFromFiltering ExcludeIpRangesFromFiltering
        {
            get { return excludeIpRangesFromFiltering_; }
            set
            {
                excludeIpRangesFromFiltering_ = value;
            }
        }

        /// <summary>Field number for the "tcpKeepaliveForOutgoingSockets" field.</summary>
        public const int TcpKeepaliveForOutgoingSocketsFieldNumber = 3;
        private TcpKeepaliveForOutgoingSockets tcpKeepaliveForOutgoingSockets_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public TcpKeepaliveForOutgoingSockets TcpKeepaliveForOutgoingSockets
        {
            get { return tcpKeepaliveForOutgoingSockets_; }
            set
            {
                tcpKeepaliveForOutgoingSockets_ = value;
            }
        }

        /// <summary>Field number for the "useRedirectDriver" field.</summary>
        public const int UseRedirectDriverFieldNumber = 4;
        private BooleanAdvancedSetting useRedirectDriver_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public BooleanAdvancedSetting UseRedirectDriver
        {
            get { return useRedirectDriver_; }
            set
            {
                useRedirectDriver_ = value;
            }
        }

        /// <summary>Field number for the "filterLocalhost" field.</summary>
        public const int FilterLocalhostFieldNumber = 5;
        private BooleanAdvancedSetting filterLocalhost_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public BooleanAdvancedSetting FilterLocalhost
        {
            get { return filterLocalhost_; }
            set
            {
                filterLocalhost_ = value;
            }
        }

        /// <summary>Field number for the "showQuic" field.</summary>
        public const int ShowQuicFieldNumber = 6;
        private BooleanAdvancedSetting showQuic_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public BooleanAdvancedSetting ShowQuic
        {
            get { return showQuic_; }
            set
            {
                showQuic_ = value;
            }
        }

        /// <summary>Field number for the "enableHttp3Filtering" field.</summary>
        public const int EnableHttp3FilteringFieldNumber = 7;
        private BooleanAdvancedSetting enableHttp3Filtering_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public BooleanAdvancedSetting EnableHttp3Filtering
        {
            get { return enableHttp3Filtering_; }
            set
            {
                enableHttp3Filtering_ = value;
            }
        }

        /// <summary>Field number for the "compressHttpBody" field.</summary>
        public const int CompressHttpBodyFieldNumber = 8;
        private BooleanAdvancedSetting compressHttpBody_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public BooleanAdvancedSetting CompressHttpBody
        {
            get { return compressHttpBody_; }
            set
            {
                compressHttpBody_ = value;
            }
        }

        /// <summary>Field number for the "blockJava" field.</summary>
        public const int BlockJavaFieldNumber = 9;
        private BooleanAdvancedSetting blockJava_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public BooleanAdvancedSetting BlockJava
        {
            get { return blockJava_; }
            set
            {
                blockJava_ = value;
            }
        }

        /// <summary>Field number for the "blockBrowserFlash" field.</summary>
        public const int BlockBrowserFlashFieldNumber = 10;
        private BooleanAdvancedSetting blockBrowserFlash_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public BooleanAdvancedSetting BlockBrowserFlash
        {
            get { return blockBrowserFlash_; }
            set
            {
                blockBrowserFlash_ = value;
            }
        }

        /// <summary>Field number for the "fragmentationDelay" field.</summary>
        public const int FragmentationDelayFieldNumber = 11;
        private Uint32AdvancedSetting fragmentationDelay_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public Uint32AdvancedSetting FragmentationDelay
        {
            get { return fragmentationDelay_; }
            set
            {
                fragmentationDelay_ = value;
            }
        }

        /// <summary>Field number for the "increaseFirstPacketSize" field.</summary>
        public const int IncreaseFirstPacketSizeFieldNumber = 12;
        private BooleanAdvancedSetting increaseFirstPacketSize_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public BooleanAdvancedSetting IncreaseFirstPacketSize
        {
            get { return increaseFirstPacketSize_; }
            set
            {
                increaseFirstPacketSize_ = value;
            }
        }

        /// <summary>Field number for the "enforceCertificateTransparency" field.</summary>
        public const int EnforceCertificateTransparencyFieldNumber = 13;
        private BooleanAdvancedSetting enforceCertificateTransparency_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public BooleanAdvancedSetting EnforceCertificateTransparency
        {
            get { return enforceCertificateTransparency_; }
            set
            {
                enforceCertificateTransparency_ = value;
            }
        }

        /// <summary>Field number for the "enableOcspCheck" field.</summary>
        public const int EnableOcspCheckFieldNumber = 14;
        private BooleanAdvancedSetting enableOcspCheck_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public BooleanAdvancedSetting EnableOcspCheck
        {
            get { return enableOcspCheck_; }
            set
            {
                enableOcspCheck_ = value;
            }
        }

        /// <summary>Field number for the "enableEch" field.</summary>
        public const int EnableEchFieldNumber = 15;
        private BooleanAdvancedSetting enableEch_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public BooleanAdvancedSetting EnableEch
        {
            get { return enableEch_; }
            set
            {
                enableEch_ = value;
            }
        }

        /// <summary>Field number for the "dnsFallback" field.</summary>
        public const int DnsFallbackFieldNumber = 16;
        private DnsFallbackSettings dnsFallback_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public DnsFallbackSettings DnsFallback
        {
            get { return dnsFallback_; }
            set
            {
                dnsFallback_ = value;
            }
        }

        /// <summary>Field number for the "enableServfailOnUpstreamsFailure" field.</summary>
        public const int EnableServfailOnUpstreamsFailureFieldNumber = 17;
        private BooleanAdvancedSetting enableServfailOnUpstreamsFailure_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public BooleanAdvancedSetting EnableServfailOnUpstreamsFailure
        {
            get { return enableServfailOnUpstreamsFailure_; }
            set
            {
                enableServfailOnUpstreamsFailure_ = value;
            }
        }

        /// <summary>Field number for the "dnsCustomBootstraps" field.</summary>
        public const int DnsCustomBootstrapsFieldNumber = 18;
        private RepeatedStringAdvancedSetting dnsCustomBootstraps_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public RepeatedStringAdvancedSetting DnsCustomBootstraps
        {
            get { return dnsCustomBootstraps_; }
            set
            {
                dnsCustomBootstraps_ = value;
            }
        }

        /// <summary>Field number for the "blockingModeForDnsRules" field.</summary>
        public const int BlockingModeForDnsRulesFieldNumber = 19;
        private BlockingModeForDnsRules blockingModeForDnsRules_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public BlockingModeForDnsRules BlockingModeForDnsRules
        {
            get { return blockingModeForDnsRules_; }
            set
            {
                blockingModeForDnsRules_ = value;
            }
        }

        /// <summary>Field number for the "wifiExclusionsDns" field.</summary>
        public const int WifiExclusionsDnsFieldNumber = 20;
        private RepeatedStringAdvancedSetting wifiExclusionsDns_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public RepeatedStringAdvancedSetting WifiExclusionsDns
        {
            get { return wifiExclusionsDns_; }
            set
            {
                wifiExclusionsDns_ = value;
            }
        }

        /// <summary>Field number for the "filterSecureDns" field.</summary>
        public const int FilterSecureDnsFieldNumber = 21;
        private FilterSecureDns filterSecureDns_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public FilterSecureDns FilterSecureDns
        {
            get { return filterSecureDns_; }
            set
            {
                filterSecureDns_ = value;
            }
        }

        /// <summary>Field number for the "enableDnsTransparent" field.</summary>
        public const int EnableDnsTransparentFieldNumber = 22;
        private BooleanAdvancedSetting enableDnsTransparent_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public BooleanAdvancedSetting EnableDnsTransparent
        {
            get { return enableDnsTransparent_; }
            set
            {
                enableDnsTransparent_ = value;
            }
        }

        /// <summary>Field number for the "blockEch" field.</summary>
        public const int BlockEchFieldNumber = 23;
        private BooleanAdvancedSetting blockEch_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public BooleanAdvancedSetting BlockEch
        {
            get { return blockEch_; }
            set
            {
                blockEch_ = value;
            }
        }

        /// <summary>Field number for the "enableHttp3ForDns" field.</summary>
        public const int EnableHttp3ForDnsFieldNumber = 24;
        private BooleanAdvancedSetting enableHttp3ForDns_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public BooleanAdvancedSetting EnableHttp3ForDns
        {
            get { return enableHttp3ForDns_; }
            set
            {
                enableHttp3ForDns_ = value;
            }
        }

        /// <summary>Field number for the "enableParallelUpstreamQueries" field.</summary>
        public const int EnableParallelUpstreamQueriesFieldNumber = 25;
        private BooleanAdvancedSetting enableParallelUpstreamQueries_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public BooleanAdvancedSetting EnableParallelUpstreamQueries
        {
            get { return enableParallelUpstreamQueries_; }
            set
            {
                enableParallelUpstreamQueries_ = value;
            }
        }

        /// <summary>Field number for the "enablePopupNotifications" field.</summary>
        public const int EnablePopupNotificationsFieldNumber = 26;
        private BooleanAdvancedSetting enablePopupNotifications_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public BooleanAdvancedSetting EnablePopupNotifications
        {
            get { return enablePopupNotifications_; }
            set
            {
                enablePopupNotifications_ = value;
            }
        }

        /// <summary>Field number for the "enableFiltersUpdateNotifications" field.</summary>
        public const int EnableFiltersUpdateNotificationsFieldNumber = 27;
        private BooleanAdvancedSetting enableFiltersUpdateNotifications_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public BooleanAdvancedSetting EnableFiltersUpdateNotifications
        {
            get { return enableFiltersUpdateNotifications_; }
            set
            {
                enableFiltersUpdateNotifications_ = value;
            }
        }

        /// <summary>Field number for the "abpFiltersDetectionEnabled" field.</summary>
        public const int AbpFiltersDetectionEnabledFieldNumber = 28;
        private BooleanAdvancedSetting abpFiltersDetectionEnabled_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public BooleanAdvancedSetting AbpFiltersDetectionEnabled
        {
            get { return abpFiltersDetectionEnabled_; }
            set
            {
                abpFiltersDetectionEnabled_ = value;
            }
        }

        /// <summary>Field number for the "enableHarWriting" field.</summary>
        public const int EnableHarWritingFieldNumber = 29;
        private BooleanAdvancedSetting enableHarWriting_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public BooleanAdvancedSetting EnableHarWriting
        {
            get { return enableHarWriting_; }
            set
            {
                enableHarWriting_ = value;
            }
        }

        /// <summary>Field number for the "showSollenixVpnInSettings" field.</summary>
        public const int ShowSollenixVpnInSettingsFieldNumber = 30;
        private BooleanAdvancedSetting showSollenixVpnInSettings_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public BooleanAdvancedSetting ShowSollenixVpnInSettings
        {
            get { return showSollenixVpnInSettings_; }
            set
            {
                showSollenixVpnInSettings_ = value;
            }
        }

        /// <summary>Field number for the "showOnStart" field.</summary>
        public const int ShowOnStartFieldNumber = 31;
        private BooleanAdvancedSetting showOnStart_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public BooleanAdvancedSetting ShowOnStart
        {
            get { return showOnStart_; }
            set
            {
                showOnStart_ = value;
            }
        }

        /// <summary>Field number for the "filterOnServiceStart" field.</summary>
        public const int FilterOnServiceStartFieldNumber = 32;
        private BooleanAdvancedSetting filterOnServiceStart_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public BooleanAdvancedSetting FilterOnServiceStart
        {
            get { return filterOnServiceStart_; }
            set
            {
                filterOnServiceStart_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as WindowsAdvancedSettings);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public bool Equals(WindowsAdvancedSettings other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (!object.Equals(ExcludeAppsFromFiltering, other.ExcludeAppsFromFiltering))
                return false;
            if (!object.Equals(ExcludeIpRangesFromFiltering, other.ExcludeIpRangesFromFiltering))
                return false;
            if (!object.Equals(TcpKeepaliveForOutgoingSockets, other.TcpKeepaliveForOutgoingSockets))
                return false;
            if (!object.Equals(UseRedirectDriver, other.UseRedirectDriver))
                return false;
            if (!object.Equals(FilterLocalhost, other.FilterLocalhost))
                return false;
            if (!object.Equals(ShowQuic, other.ShowQuic))
                return false;
            if (!object.Equals(EnableHttp3Filtering, other.EnableHttp3Filtering))
                return false;
            if (!object.Equals(CompressHttpBody, other.CompressHttpBody))
                return false;
            if (!object.Equals(BlockJava, other.BlockJava))
                return false;
            if (!object.Equals(BlockBrowserFlash, other.BlockBrowserFlash))
                return false;
            if (!object.Equals(FragmentationDelay, other.FragmentationDelay))
                return false;
            if (!object.Equals(IncreaseFirstPacketSize, other.IncreaseFirstPacketSize))
                return false;
            if (!object.Equals(EnforceCertificateTransparency, other.EnforceCertificateTransparency))
                return false;
            if (!object.Equals(EnableOcspCheck, other.EnableOcspCheck))
                return false;
            if (!object.Equals(EnableEch, other.EnableEch))
                return false;
            if (!object.Equals(DnsFallback, other.DnsFallback))
                return false;
            if (!object.Equals(EnableServfailOnUpstreamsFailure, other.EnableServfailOnUpstreamsFailure))
                return false;
            if (!object.Equals(DnsCustomBootstraps, other.DnsCustomBootstraps))
                return false;
            if (!object.Equals(BlockingModeForDnsRules, other.BlockingModeForDnsRules))
                return false;
            if (!object.Equals(WifiExclusionsDns, other.WifiExclusionsDns))
                return false;
            if (!object.Equals(FilterSecureDns, other.FilterSecureDns))
                return false;
            if (!object.Equals(EnableDnsTransparent, other.EnableDnsTransparent))
                return false;
            if (!object.Equals(BlockEch, other.BlockEch))
                return false;
            if (!object.Equals(EnableHttp3ForDns, other.EnableHttp3ForDns))
                return false;
            if (!object.Equals(EnableParallelUpstreamQueries, other.EnableParallelUpstreamQueries))
                return false;
            if (!object.Equals(EnablePopupNotifications, other.EnablePopupNotifications))
                return false;
            if (!object.Equals(EnableFiltersUpdateNotifications, other.EnableFiltersUpdateNotifications))
                return false;
            if (!object.Equals(AbpFiltersDetectionEnabled, other.AbpFiltersDetectionEnabled))
                return false;
            if (!object.Equals(EnableHarWriting, other.EnableHarWriting))
                return false;
            if (!object.Equals(ShowSollenixVpnInSettings, other.ShowSollenixVpnInSettings))
                return false;
            if (!object.Equals(ShowOnStart, other.ShowOnStart))
                return false;
            if (!object.Equals(FilterOnServiceStart, other.FilterOnServiceStart))
                return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            int hash = 1;
            if (excludeAppsFromFiltering_ != null) hash ^= ExcludeAppsFromFiltering.GetHashCode();
            if (excludeIpRangesFromFiltering_ != null) hash ^= ExcludeIpRangesFromFiltering.GetHashCode();
            if (tcpKeepaliveForOutgoingSockets_ != null) hash ^= TcpKeepaliveForOutgoingSockets.GetHashCode();
            if (useRedirectDriver_ != null) hash ^= UseRedirectDriver.GetHashCode();
            if (filterLocalhost_ != null) hash ^= FilterLocalhost.GetHashCode();
            if (showQuic_ != null) hash ^= ShowQuic.GetHashCode();
            if (enableHttp3Filtering_ != null) hash ^= EnableHttp3Filtering.GetHashCode();
            if (compressHttpBody_ != null) hash ^= CompressHttpBody.GetHashCode();
            if (blockJava_ != null) hash ^= BlockJava.GetHashCode();
            if (blockBrowserFlash_ != null) hash ^= BlockBrowserFlash.GetHashCode();
            if (fragmentationDelay_ != null) hash ^= FragmentationDelay.GetHashCode();
            if (increaseFirstPacketSize_ != null) hash ^= IncreaseFirstPacketSize.GetHashCode();
            if (enforceCertificateTransparency_ != null) hash ^= EnforceCertificateTransparency.GetHashCode();
            if (enableOcspCheck_ != null) hash ^= EnableOcspCheck.GetHashCode();
            if (enableEch_ != null) hash ^= EnableEch.GetHashCode();
            if (dnsFallback_ != null) hash ^= DnsFallback.GetHashCode();
            if (enableServfailOnUpstreamsFailure_ != null) hash ^= EnableServfailOnUpstreamsFailure.GetHashCode();
            if (dnsCustomBootstraps_ != null) hash ^= DnsCustomBootstraps.GetHashCode();
            if (blockingModeForDnsRules_ != null) hash ^= BlockingModeForDnsRules.GetHashCode();
            if (wifiExclusionsDns_ != null) hash ^= WifiExclusionsDns.GetHashCode();
            if (filterSecureDns_ != null) hash ^= FilterSecureDns.GetHashCode();
            if (enableDnsTransparent_ != null) hash ^= EnableDnsTransparent.GetHashCode();
            if (blockEch_ != null) hash ^= BlockEch.GetHashCode();
            if (enableHttp3ForDns_ != null) hash ^= EnableHttp3ForDns.GetHashCode();
            if (enableParallelUpstreamQueries_ != null) hash ^= EnableParallelUpstreamQueries.GetHashCode();
            if (enablePopupNotifications_ != null) hash ^= EnablePopupNotifications.GetHashCode();
            if (enableFiltersUpdateNotifications_ != null) hash ^= EnableFiltersUpdateNotifications.GetHashCode();
            if (abpFiltersDetectionEnabled_ != null) hash ^= AbpFiltersDetectionEnabled.GetHashCode();
            if (enableHarWriting_ != null) hash ^= EnableHarWriting.GetHashCode();
            if (showSollenixVpnInSettings_ != null) hash ^= ShowSollenixVpnInSettings.GetHashCode();
            if (showOnStart_ != null) hash ^= ShowOnStart.GetHashCode();
            if (filterOnServiceStart_ != null) hash ^= FilterOnServiceStart.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public override string ToString() {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {

            if (excludeAppsFromFiltering_ != null) {
                output.WriteRawTag(10);
                output.WriteMessage(ExcludeAppsFromFiltering);
            }
            if (excludeIpRangesFromFiltering_ != null) {
                output.WriteRawTag(18);
                output.WriteMessage(ExcludeIpRangesFromFiltering);
            }
            if (tcpKeepaliveForOutgoingSockets_ != null) {
                output.WriteRawTag(26);
                output.WriteMessage(TcpKeepaliveForOutgoingSockets);
            }
            if (useRedirectDriver_ != null) {
                output.WriteRawTag(34);
                output.WriteMessage(UseRedirectDriver);
            }
            if (filterLocalhost_ != null) {
                output.WriteRawTag(42);
                output.WriteMessage(FilterLocalhost);
            }
            if (showQuic_ != null) {
                output.WriteRawTag(50);
                output.WriteMessage(ShowQuic);
            }
            if (enableHttp3Filtering_ != null) {
                output.WriteRawTag(58);
                output.WriteMessage(EnableHttp3Filtering);
            }
            if (compressHttpBody_ != null) {
                output.WriteRawTag(66);
                output.WriteMessage(CompressHttpBody);
            }
            if (blockJava_ != null) {
                output.WriteRawTag(74);
                output.WriteMessage(BlockJava);
            }
            if (blockBrowserFlash_ != null) {
                output.WriteRawTag(82);
                output.WriteMessage(BlockBrowserFlash);
            }
            if (fragmentationDelay_ != null) {
                output.WriteRawTag(90);
                output.WriteMessage(FragmentationDelay);
            }
            if (increaseFirstPacketSize_ != null) {
                output.WriteRawTag(98);
                output.WriteMessage(IncreaseFirstPacketSize);
            }
            if (enforceCertificateTransparency_ != null) {
                output.WriteRawTag(106);
                output.WriteMessage(EnforceCertificateTransparency);
            }
            if (enableOcspCheck_ != null) {
                output.WriteRawTag(114);
                output.WriteMessage(EnableOcspCheck);
            }
            if (enableEch_ != null) {
                output.WriteRawTag(122);
                output.WriteMessage(EnableEch);
            }
            if (dnsFallback_ != null) {
                output.WriteRawTag(130, 1);
                output.WriteMessage(DnsFallback);
            }
            if (enableServfailOnUpstreamsFailure_ != null) {
                output.WriteRawTag(138, 1);
                output.WriteMessage(EnableServfailOnUpstreamsFailure);
            }
            if (dnsCustomBootstraps_ != null) {
                output.WriteRawTag(146, 1);
                output.WriteMessage(DnsCustomBootstraps);
            }
            if (blockingModeForDnsRules_ != null) {
                output.WriteRawTag(154, 1);
                output.WriteMessage(BlockingModeForDnsRules);
            }
            if (wifiExclusionsDns_ != null) {
                output.WriteRawTag(162, 1);
                output.WriteMessage(WifiExclusionsDns);
            }
            if (filterSecureDns_ != null) {
                output.WriteRawTag(170, 1);
                output.WriteMessage(FilterSecureDns);
            }
            if (enableDnsTransparent_ != null) {
                output.WriteRawTag(178, 1);
                output.WriteMessage(EnableDnsTransparent);
            }
            if (blockEch_ != null) {
                output.WriteRawTag(186, 1);
                output.WriteMessage(BlockEch);
            }
            if (enableHttp3ForDns_ != null) {
                output.WriteRawTag(194, 1);
                output.WriteMessage(EnableHttp3ForDns);
            }
            if (enableParallelUpstreamQueries_ != null) {
                output.WriteRawTag(202, 1);
                output.WriteMessage(EnableParallelUpstreamQueries);
            }
            if (enablePopupNotifications_ != null) {
                output.WriteRawTag(210, 1);
                output.WriteMessage(EnablePopupNotifications);
            }
            if (enableFiltersUpdateNotifications_ != null) {
                output.WriteRawTag(218, 1);
                output.WriteMessage(EnableFiltersUpdateNotifications);
            }
            if (abpFiltersDetectionEnabled_ != null) {
                output.WriteRawTag(226, 1);
                output.WriteMessage(AbpFiltersDetectionEnabled);
            }
            if (enableHarWriting_ != null) {
                output.WriteRawTag(234, 1);
                output.WriteMessage(EnableHarWriting);
            }
            if (showSollenixVpnInSettings_ != null) {
                output.WriteRawTag(242, 1);
                output.WriteMessage(ShowSollenixVpnInSettings);
            }
            if (showOnStart_ != null) {
                output.WriteRawTag(250, 1);
                output.WriteMessage(ShowOnStart);
            }
            if (filterOnServiceStart_ != null) {
                output.WriteRawTag(130, 2);
                output.WriteMessage(FilterOnServiceStart);
            }
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public int CalculateSize() {
            int size = 0;
            if (excludeAppsFromFiltering_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(ExcludeAppsFromFiltering);
            }
            if (excludeIpRangesFromFiltering_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(ExcludeIpRangesFromFiltering);
            }
            if (tcpKeepaliveForOutgoingSockets_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(TcpKeepaliveForOutgoingSockets);
            }
            if (useRedirectDriver_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(UseRedirectDriver);
            }
            if (filterLocalhost_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(FilterLocalhost);
            }
            if (showQuic_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(ShowQuic);
            }
            if (enableHttp3Filtering_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(EnableHttp3Filtering);
            }
            if (compressHttpBody_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(CompressHttpBody);
            }
            if (blockJava_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(BlockJava);
            }
            if (blockBrowserFlash_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(BlockBrowserFlash);
            }
            if (fragmentationDelay_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(FragmentationDelay);
            }
            if (increaseFirstPacketSize_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(IncreaseFirstPacketSize);
            }
            if (enforceCertificateTransparency_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(EnforceCertificateTransparency);
            }
            if (enableOcspCheck_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(EnableOcspCheck);
            }
            if (enableEch_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(EnableEch);
            }
            if (dnsFallback_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(DnsFallback);
            }
            if (enableServfailOnUpstreamsFailure_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(EnableServfailOnUpstreamsFailure);
            }
            if (dnsCustomBootstraps_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(DnsCustomBootstraps);
            }
            if (blockingModeForDnsRules_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(BlockingModeForDnsRules);
            }
            if (wifiExclusionsDns_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(WifiExclusionsDns);
            }
            if (filterSecureDns_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(FilterSecureDns);
            }
            if (enableDnsTransparent_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(EnableDnsTransparent);
            }
            if (blockEch_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(BlockEch);
            }
            if (enableHttp3ForDns_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(EnableHttp3ForDns);
            }
            if (enableParallelUpstreamQueries_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(EnableParallelUpstreamQueries);
            }
            if (enablePopupNotifications_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(EnablePopupNotifications);
            }
            if (enableFiltersUpdateNotifications_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(EnableFiltersUpdateNotifications);
            }
            if (abpFiltersDetectionEnabled_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(AbpFiltersDetectionEnabled);
            }
            if (enableHarWriting_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(EnableHarWriting);
            }
            if (showSollenixVpnInSettings_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(ShowSollenixVpnInSettings);
            }
            if (showOnStart_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(ShowOnStart);
            }
            if (filterOnServiceStart_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(FilterOnServiceStart);
            }
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(WindowsAdvancedSettings other) {
            if (other == null) {
                return;
            }
            if (other.excludeAppsFromFiltering_ != null) {
                if (excludeAppsFromFiltering_ == null) {
                    ExcludeAppsFromFiltering = new ExcludeAppsFromFiltering();
                }
                ExcludeAppsFromFiltering.MergeFrom(other.ExcludeAppsFromFiltering);
            }
            if (other.excludeIpRangesFromFiltering_ != null) {
                if (excludeIpRangesFromFiltering_ == null) {
                    ExcludeIpRangesFromFiltering = new ExcludeIpRangesFromFiltering();
                }
                ExcludeIpRangesFromFiltering.MergeFrom(other.ExcludeIpRangesFromFiltering);
            }
            if (other.tcpKeepaliveForOutgoingSockets_ != null) {
                if (tcpKeepaliveForOutgoingSockets_ == null) {
                    TcpKeepaliveForOutgoingSockets = new TcpKeepaliveForOutgoingSockets();
                }
                TcpKeepaliveForOutgoingSockets.MergeFrom(other.TcpKeepaliveForOutgoingSockets);
            }
            if (other.useRedirectDriver_ != null) {
                if (useRedirectDriver_ == null) {
                    UseRedirectDriver = new BooleanAdvancedSetting();
                }
                UseRedirectDriver.MergeFrom(other.UseRedirectDriver);
            }
            if (other.filterLocalhost_ != null) {
                if (filterLocalhost_ == null) {
                    FilterLocalhost = new BooleanAdvancedSetting();
                }
                FilterLocalhost.MergeFrom(other.FilterLocalhost);
            }
            if (other.showQuic_ != null) {
                if (showQuic_ == null) {
                    ShowQuic = new BooleanAdvancedSetting();
                }
                ShowQuic.MergeFrom(other.ShowQuic);
            }
            if (other.enableHttp3Filtering_ != null) {
                if (enableHttp3Filtering_ == null) {
                    EnableHttp3Filtering = new BooleanAdvancedSetting();
                }
                EnableHttp3Filtering.MergeFrom(other.EnableHttp3Filtering);
            }
            if (other.compressHttpBody_ != null) {
                if (compressHttpBody_ == null) {
                    CompressHttpBody = new BooleanAdvancedSetting();
                }
                CompressHttpBody.MergeFrom(other.CompressHttpBody);
            }
            if (other.blockJava_ != null) {
                if (blockJava_ == null) {
                    BlockJava = new BooleanAdvancedSetting();
                }
                BlockJava.MergeFrom(other.BlockJava);
            }
            if (other.blockBrowserFlash_ != null) {
                if (blockBrowserFlash_ == null) {
                    BlockBrowserFlash = new BooleanAdvancedSetting();
                }
                BlockBrowserFlash.MergeFrom(other.BlockBrowserFlash);
            }
            if (other.fragmentationDelay_ != null) {
                if (fragmentationDelay_ == null) {
                    FragmentationDelay = new Uint32AdvancedSetting();
                }
                FragmentationDelay.MergeFrom(other.FragmentationDelay);
            }
            if (other.increaseFirstPacketSize_ != null) {
                if (increaseFirstPacketSize_ == null) {
                    IncreaseFirstPacketSize = new BooleanAdvancedSetting();
                }
                IncreaseFirstPacketSize.MergeFrom(other.IncreaseFirstPacketSize);
            }
            if (other.enforceCertificateTransparency_ != null) {
                if (enforceCertificateTransparency_ == null) {
                    EnforceCertificateTransparency = new BooleanAdvancedSetting();
                }
                EnforceCertificateTransparency.MergeFrom(other.EnforceCertificateTransparency);
            }
            if (other.enableOcspCheck_ != null) {
                if (enableOcspCheck_ == null) {
                    EnableOcspCheck = new BooleanAdvancedSetting();
                }
                EnableOcspCheck.MergeFrom(other.EnableOcspCheck);
            }
            if (other.enableEch_ != null) {
                if (enableEch_ == null) {
                    EnableEch = new BooleanAdvancedSetting();
                }
                EnableEch.MergeFrom(other.EnableEch);
            }
            if (other.dnsFallback_ != null) {
                if (dnsFallback_ == null) {
                    DnsFallback = new DnsFallbackSettings();
                }
                DnsFallback.MergeFrom(other.DnsFallback);
            }
            if (other.enableServfailOnUpstreamsFailure_ != null) {
                if (enableServfailOnUpstreamsFailure_ == null) {
                    EnableServfailOnUpstreamsFailure = new BooleanAdvancedSetting();
                }
                EnableServfailOnUpstreamsFailure.MergeFrom(other.EnableServfailOnUpstreamsFailure);
            }
            if (other.dnsCustomBootstraps_ != null) {
                if (dnsCustomBootstraps_ == null) {
                    DnsCustomBootstraps = new RepeatedStringAdvancedSetting();
                }
                DnsCustomBootstraps.MergeFrom(other.DnsCustomBootstraps);
            }
            if (other.blockingModeForDnsRules_ != null) {
                if (blockingModeForDnsRules_ == null) {
                    BlockingModeForDnsRules = new BlockingModeForDnsRules();
                }
                BlockingModeForDnsRules.MergeFrom(other.BlockingModeForDnsRules);
            }
            if (other.wifiExclusionsDns_ != null) {
                if (wifiExclusionsDns_ == null) {
                    WifiExclusionsDns = new RepeatedStringAdvancedSetting();
                }
                WifiExclusionsDns.MergeFrom(other.WifiExclusionsDns);
            }
            if (other.filterSecureDns_ != null) {
                if (filterSecureDns_ == null) {
                    FilterSecureDns = new FilterSecureDns();
                }
                FilterSecureDns.MergeFrom(other.FilterSecureDns);
            }
            if (other.enableDnsTransparent_ != null) {
                if (enableDnsTransparent_ == null) {
                    EnableDnsTransparent = new BooleanAdvancedSetting();
                }
                EnableDnsTransparent.MergeFrom(other.EnableDnsTransparent);
            }
            if (other.blockEch_ != null) {
                if (blockEch_ == null) {
                    BlockEch = new BooleanAdvancedSetting();
                }
                BlockEch.MergeFrom(other.BlockEch);
            }
            if (other.enableHttp3ForDns_ != null) {
                if (enableHttp3ForDns_ == null) {
                    EnableHttp3ForDns = new BooleanAdvancedSetting();
                }
                EnableHttp3ForDns.MergeFrom(other.EnableHttp3ForDns);
            }
            if (other.enableParallelUpstreamQueries_ != null) {
                if (enableParallelUpstreamQueries_ == null) {
                    EnableParallelUpstreamQueries = new BooleanAdvancedSetting();
                }
                EnableParallelUpstreamQueries.MergeFrom(other.EnableParallelUpstreamQueries);
            }
            if (other.enablePopupNotifications_ != null) {
                if (enablePopupNotifications_ == null) {
                    EnablePopupNotifications = new BooleanAdvancedSetting();
                }
                EnablePopupNotifications.MergeFrom(other.EnablePopupNotifications);
            }
            if (other.enableFiltersUpdateNotifications_ != null) {
                if (enableFiltersUpdateNotifications_ == null) {
                    EnableFiltersUpdateNotifications = new BooleanAdvancedSetting();
                }
                EnableFiltersUpdateNotifications.MergeFrom(other.EnableFiltersUpdateNotifications);
            }
            if (other.abpFiltersDetectionEnabled_ != null) {
                if (abpFiltersDetectionEnabled_ == null) {
                    AbpFiltersDetectionEnabled = new BooleanAdvancedSetting();
                }
                AbpFiltersDetectionEnabled.MergeFrom(other.AbpFiltersDetectionEnabled);
            }
            if (other.enableHarWriting_ != null) {
                if (enableHarWriting_ == null) {
                    EnableHarWriting = new BooleanAdvancedSetting();
                }
                EnableHarWriting.MergeFrom(other.EnableHarWriting);
            }
            if (other.showSollenixVpnInSettings_ != null) {
                if (showSollenixVpnInSettings_ == null) {
                    ShowSollenixVpnInSettings = new BooleanAdvancedSetting();
                }
                ShowSollenixVpnInSettings.MergeFrom(other.ShowSollenixVpnInSettings);
            }
            if (other.showOnStart_ != null) {
                if (showOnStart_ == null) {
                    ShowOnStart = new BooleanAdvancedSetting();
                }
                ShowOnStart.MergeFrom(other.ShowOnStart);
            }
            if (other.filterOnServiceStart_ != null) {
                if (filterOnServiceStart_ == null) {
                    FilterOnServiceStart = new BooleanAdvancedSetting();
                }
                FilterOnServiceStart.MergeFrom(other.FilterOnServiceStart);
            }
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                if ((tag & 7) == 4)
                {
                    return;
                }
                if (tag <= 130)
                {
                    switch(tag)
                    {
                        default:
                            _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                            break;
                        case 10: {
                            if (excludeAppsFromFiltering_ == null) {
                                ExcludeAppsFromFiltering = new ExcludeAppsFromFiltering();
                            }
                            input.ReadMessage(ExcludeAppsFromFiltering);
                            break;
                        }
                        case 18: {
                            if (excludeIpRangesFromFiltering_ == null) {
                                ExcludeIpRangesFromFiltering = new ExcludeIpRangesFromFiltering();
                            }
                            input.ReadMessage(ExcludeIpRangesFromFiltering);
                            break;
                        }
                        case 26: {
                            if (tcpKeepaliveForOutgoingSockets_ == null) {
                                TcpKeepaliveForOutgoingSockets = new TcpKeepaliveForOutgoingSockets();
                            }
                            input.ReadMessage(TcpKeepaliveForOutgoingSockets);
                            break;
                        }
                        case 34: {
                            if (useRedirectDriver_ == null) {
                                UseRedirectDriver = new BooleanAdvancedSetting();
                            }
                            input.ReadMessage(UseRedirectDriver);
                            break;
                        }
                        case 42: {
                            if (filterLocalhost_ == null) {
                                FilterLocalhost = new BooleanAdvancedSetting();
                            }
                            input.ReadMessage(FilterLocalhost);
                            break;
                        }
                        case 50: {
                            if (showQuic_ == null) {
                                ShowQuic = new BooleanAdvancedSetting();
                            }
                            input.ReadMessage(ShowQuic);
                            break;
                        }
                        case 58: {
                            if (enableHttp3Filtering_ == null) {
                                EnableHttp3Filtering = new BooleanAdvancedSetting();
                            }
                            input.ReadMessage(EnableHttp3Filtering);
                            break;
                        }
                        case 66: {
                            if (compressHttpBody_ == null) {
                                CompressHttpBody = new BooleanAdvancedSetting();
                            }
                            input.ReadMessage(CompressHttpBody);
                            break;
                        }
                        case 74: {
                            if (blockJava_ == null) {
                                BlockJava = new BooleanAdvancedSetting();
                            }
                            input.ReadMessage(BlockJava);
                            break;
                        }
                        case 82: {
                            if (blockBrowserFlash_ == null) {
                                BlockBrowserFlash = new BooleanAdvancedSetting();
                            }
                            input.ReadMessage(BlockBrowserFlash);
                            break;
                        }
                        case 90: {
                            if (fragmentationDelay_ == null) {
                                FragmentationDelay = new Uint32AdvancedSetting();
                            }
                            input.ReadMessage(FragmentationDelay);
                            break;
                        }
                        case 98: {
                            if (increaseFirstPacketSize_ == null) {
                                IncreaseFirstPacketSize = new BooleanAdvancedSetting();
                            }
                            input.ReadMessage(IncreaseFirstPacketSize);
                            break;
                        }
                        case 106: {
                            if (enforceCertificateTransparency_ == null) {
                                EnforceCertificateTransparency = new BooleanAdvancedSetting();
                            }
                            input.ReadMessage(EnforceCertificateTransparency);
                            break;
                        }
                        case 114: {
                            if (enableOcspCheck_ == null) {
                                EnableOcspCheck = new BooleanAdvancedSetting();
                            }
                            input.ReadMessage(EnableOcspCheck);
                            break;
                        }
                        case 122: {
                            if (enableEch_ == null) {
                                EnableEch = new BooleanAdvancedSetting();
                            }
                            input.ReadMessage(EnableEch);
                            break;
                        }
                        case 130: {
                            if (dnsFallback_ == null) {
                                DnsFallback = new DnsFallbackSettings();
                            }
                            input.ReadMessage(DnsFallback);
                            break;
                        }
                    }
                }
                else if (tag <= 194)
                {
                    switch(tag)
                    {
                        default:
                            _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                            break;
                        case 138: {
                            if (enableServfailOnUpstreamsFailure_ == null) {
                                EnableServfailOnUpstreamsFailure = new BooleanAdvancedSetting();
                            }
                            input.ReadMessage(EnableServfailOnUpstreamsFailure);
                            break;
                        }
                        case 146: {
                            if (dnsCustomBootstraps_ == null) {
                                DnsCustomBootstraps = new RepeatedStringAdvancedSetting();
                            }
                            input.ReadMessage(DnsCustomBootstraps);
                            break;
                        }
                        case 154: {
                            if (blockingModeForDnsRules_ == null) {
                                BlockingModeForDnsRules = new BlockingModeForDnsRules();
                            }
                            input.ReadMessage(BlockingModeForDnsRules);
                            break;
                        }
                        case 162: {
                            if (wifiExclusionsDns_ == null) {
                                WifiExclusionsDns = new RepeatedStringAdvancedSetting();
                            }
                            input.ReadMessage(WifiExclusionsDns);
                            break;
                        }
                        case 170: {
                            if (filterSecureDns_ == null) {
                                FilterSecureDns = new FilterSecureDns();
                            }
                            input.ReadMessage(FilterSecureDns);
                            break;
                        }
                        case 178: {
                            if (enableDnsTransparent_ == null) {
                                EnableDnsTransparent = new BooleanAdvancedSetting();
                            }
                            input.ReadMessage(EnableDnsTransparent);
                            break;
                        }
                        case 186: {
                            if (blockEch_ == null) {
                                BlockEch = new BooleanAdvancedSetting();
                            }
                            input.ReadMessage(BlockEch);
                            break;
                        }
                        case 194: {
                            if (enableHttp3ForDns_ == null) {
                                EnableHttp3ForDns = new BooleanAdvancedSetting();
                            }
                            input.ReadMessage(EnableHttp3ForDns);
                            break;
                        }
                    }
                }
                else if (tag <= 226)
                {
                    switch(tag)
                    {
                        default:
                            _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                            break;
                        case 202: {
                            if (enableParallelUpstreamQueries_ == null) {
                                EnableParallelUpstreamQueries = new BooleanAdvancedSetting();
                            }
                            input.ReadMessage(EnableParallelUpstreamQueries);
                            break;
                        }
                        case 210: {
                            if (enablePopupNotifications_ == null) {
                                EnablePopupNotifications = new BooleanAdvancedSetting();
                            }
                            input.ReadMessage(EnablePopupNotifications);
                            break;
                        }
                        case 218: {
                            if (enableFiltersUpdateNotifications_ == null) {
                                EnableFiltersUpdateNotifications = new BooleanAdvancedSetting();
                            }
                            input.ReadMessage(EnableFiltersUpdateNotifications);
                            break;
                        }
                        case 226: {
                            if (abpFiltersDetectionEnabled_ == null) {
                                AbpFiltersDetectionEnabled = new BooleanAdvancedSetting();
                            }
                            input.ReadMessage(AbpFiltersDetectionEnabled);
                            break;
                        }
                    }
                }
                else
                {
                    switch(tag)
                    {
                        default:
                            _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                            break;
                        case 234: {
                            if (enableHarWriting_ == null) {
                                EnableHarWriting = new BooleanAdvancedSetting();
                            }
                            input.ReadMessage(EnableHarWriting);
                            break;
                        }
                        case 242: {
                            if (showSollenixVpnInSettings_ == null) {
                                ShowSollenixVpnInSettings = new BooleanAdvancedSetting();
                            }
                            input.ReadMessage(ShowSollenixVpnInSettings);
                            break;
                        }
                        case 250: {
                            if (showOnStart_ == null) {
                                ShowOnStart = new BooleanAdvancedSetting();
                            }
                            input.ReadMessage(ShowOnStart);
                            break;
                        }
                        case 258: {
                            if (filterOnServiceStart_ == null) {
                                FilterOnServiceStart = new BooleanAdvancedSetting();
                            }
                            input.ReadMessage(FilterOnServiceStart);
                            break;
                        }
                    }
                }
            }
        }

    }
}
