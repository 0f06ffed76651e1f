/*
 * Holds Windows advanced settings as a protobuf message with 32 fields. Each field is a nested
 * message that wraps one setting: a boolean, an unsigned 32-bit value, a string list, or a
 * dedicated settings type. The constructor fills every field with an empty nested instance, so a
 * new or parsed object has no null fields; null appears only when a caller assigns it. Writing and
 * sizing walk the fields in ascending field number and skip null ones. Parsing dispatches on wire
 * tags and merges into the nested objects already present. Copying, equality, hashing and both
 * merges visit the same 32 fields plus unknown fields, so a new field must be added to each of
 * them.
 */
using Google.Protobuf;
using Google.Protobuf.Reflection;
using pb = global::Google.Protobuf;

namespace SolleNix.Sciter.Types
{
    #region Messages

    /// <summary>
    /// The debugger shows the JSON text from ToString instead of the type name, and nq drops the
    /// surrounding quotes. Besides the message, equality and deep-clone interfaces, the class
    /// implements the buffer-message interface. Through it, WriteTo and MergeFrom(CodedInputStream)
    /// reach InternalWriteTo and InternalMergeFrom.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class WindowsAdvancedSettings : global::Google.Protobuf.IMessage<WindowsAdvancedSettings>, global::System.IEquatable<WindowsAdvancedSettings>, global::Google.Protobuf.IDeepCloneable<WindowsAdvancedSettings>, pb::IBufferMessage
    {
        /// <summary>
        /// Single parser shared by every ParseFrom-style call. Its factory builds each target with
        /// the public constructor, so a parsed message starts with every field already holding an
        /// empty nested instance before any bytes are merged in.
        /// </summary>
        private static readonly MessageParser<WindowsAdvancedSettings> _parser = new MessageParser<WindowsAdvancedSettings>(() => new WindowsAdvancedSettings());
        /// <summary>
        /// Keeps fields read from the wire whose tags no case in InternalMergeFrom matches. They
        /// are written back after the known fields and count in equality, hashing, size and
        /// merging. It stays null until the first unrecognised field arrives or another message's
        /// set is copied or merged in.
        /// </summary>
        private UnknownFieldSet _unknownFields;

        /// <summary>
        /// Static entry point for parsing. It hands back the one cached parser rather than building
        /// a new one per call.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static global::Google.Protobuf.MessageParser<WindowsAdvancedSettings> Parser { get { return _parser; } }

        /// <summary>
        /// Reflection descriptor for this message, taken as entry 1, the second message type, of
        /// the file descriptor. The index must stay in step with the order of message types in that
        /// descriptor. Otherwise reflection and the JSON formatter used by ToString would describe
        /// a different message's fields.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor
        {
            get { return global::SolleNix.Sciter.Types.AdvancedSettingsReflection.Descriptor.MessageTypes[1]; }
        }

        /// <summary>
        /// Explicit interface member, so code holding only an IMessage reaches the same static
        /// descriptor as the public property.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        global::Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        /// <summary>
        /// Runs OnConstruction, which assigns all 32 fields. The copy constructor chains here first
        /// and then overwrites each of those fields.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public WindowsAdvancedSettings()
        {
            OnConstruction();
        }

        /// <summary>
        /// Creates an empty instance for each field through its property setter. The assignments do
        /// not depend on one another, but their order differs from field-number order, so check by
        /// name when adding a field. A field left out here would start as null, and writing, sizing
        /// and hashing would then skip it until a caller set it.
        /// </summary>
        private void OnConstruction()
        {
            // BooleanAdvancedSetting backs most fields. Whatever defaults it has come from that
            // type's own constructor, not from this class.
            this.EnablePopupNotifications = new BooleanAdvancedSetting();
            this.AbpFiltersDetectionEnabled = new BooleanAdvancedSetting();
            this.UseRedirectDriver = new BooleanAdvancedSetting();
            this.ShowOnStart = new BooleanAdvancedSetting();
            this.FilterLocalhost = new BooleanAdvancedSetting();
            this.EnableHarWriting = new BooleanAdvancedSetting();
            this.ShowQuic = new BooleanAdvancedSetting();
            this.BlockJava = new BooleanAdvancedSetting();
            // The dedicated types are written with the full global:: path. That names the type
            // unambiguously, even though this class has a property with the same name.
            this.ExcludeIpRangesFromFiltering = new global::SolleNix.Sciter.Types.ExcludeIpRangesFromFiltering();
            this.FilterSecureDns = new global::SolleNix.Sciter.Types.FilterSecureDns();
            this.ExcludeAppsFromFiltering = new global::SolleNix.Sciter.Types.ExcludeAppsFromFiltering();
            // DnsCustomBootstraps and, below, WifiExclusionsDns are the two fields that use the
            // string-list wrapper.
            this.DnsCustomBootstraps = new RepeatedStringAdvancedSetting();
            this.BlockEch = new BooleanAdvancedSetting();
            this.EnableFiltersUpdateNotifications = new BooleanAdvancedSetting();
            this.FilterOnServiceStart = new BooleanAdvancedSetting();
            this.IncreaseFirstPacketSize = new BooleanAdvancedSetting();
            this.WifiExclusionsDns = new RepeatedStringAdvancedSetting();
            this.EnableHttp3Filtering = new BooleanAdvancedSetting();
            this.BlockBrowserFlash = new BooleanAdvancedSetting();
            // FragmentationDelay is the only field typed as the unsigned 32-bit wrapper.
            this.FragmentationDelay = new Uint32AdvancedSetting();
            // DnsFallback uses DnsFallbackSettings. Unlike the other dedicated types, the type's
            // name differs from the property's.
            this.DnsFallback = new DnsFallbackSettings();
            this.BlockingModeForDnsRules = new global::SolleNix.Sciter.Types.BlockingModeForDnsRules();
            this.TcpKeepaliveForOutgoingSockets = new global::SolleNix.Sciter.Types.TcpKeepaliveForOutgoingSockets();
            this.EnforceCertificateTransparency = new BooleanAdvancedSetting();
            this.EnableOcspCheck = new BooleanAdvancedSetting();
            this.EnableEch = new BooleanAdvancedSetting();
            this.EnableServfailOnUpstreamsFailure = new BooleanAdvancedSetting();
            this.EnableDnsTransparent = new BooleanAdvancedSetting();
            this.EnableHttp3ForDns = new BooleanAdvancedSetting();
            this.EnableParallelUpstreamQueries = new BooleanAdvancedSetting();
            this.CompressHttpBody = new BooleanAdvancedSetting();
            this.ShowSollenixVpnInSettings = new BooleanAdvancedSetting();
        }

        /// <summary>
        /// Deep-copy constructor. It first runs the parameterless constructor, so every field
        /// briefly holds a fresh empty instance. It then replaces each field with the source's
        /// value passed through that value's Clone, or with null where the source holds null. A
        /// null other throws at the first field access, because the source fields are read without
        /// a check.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public WindowsAdvancedSettings(WindowsAdvancedSettings other) : this()
        {
            // The ternary keeps a cleared field cleared. If the source holds null, the copy also
            // ends with null, even though OnConstruction has just filled it. Without the check,
            // Clone would be called on null and throw.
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
            // Unknown fields are copied as well, so the copy writes out the same unrecognised
            // bytes. Cloning a null set gives null, which keeps Equals between the original and
            // the copy true.
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        /// <summary>
        /// IDeepCloneable entry point. It returns a new message built by the copy constructor,
        /// never this instance.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public WindowsAdvancedSettings Clone()
        {
            return new WindowsAdvancedSettings(this);
        }

        /// <summary>Field number for the "excludeAppsFromFiltering" field.</summary>
        public const int ExcludeAppsFromFilteringFieldNumber = 1;
        /// <summary>
        /// Backing field for field 1. InternalWriteTo, CalculateSize, GetHashCode and MergeFrom
        /// test this field for null directly, while Equals goes through the property.
        /// </summary>
        private global::SolleNix.Sciter.Types.ExcludeAppsFromFiltering excludeAppsFromFiltering_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::SolleNix.Sciter.Types.ExcludeAppsFromFiltering ExcludeAppsFromFiltering
        {
            // Returns the stored reference, not a copy. Changes made to the returned nested object
            // are therefore seen through this message.
            get { return excludeAppsFromFiltering_; }
            // The setter stores any value, null included, without a check. Null makes writing,
            // sizing and hashing skip the field, and makes Equals match only another null.
            set
            {
                excludeAppsFromFiltering_ = value;
            }
        }

        /// <summary>Field number for the "excludeIpRangesFromFiltering" field.</summary>
        public const int ExcludeIpRangesFromFilteringFieldNumber = 2;
        /// <summary>
        /// Field 2 has wire tag (2 &lt;&lt; 3) | 2 = 18. The low three bits hold wire type 2, which
        /// marks a length-delimited nested message. InternalWriteTo writes 18, and
        /// InternalMergeFrom matches it in a case label.
        /// </summary>
        private global::SolleNix.Sciter.Types.ExcludeIpRangesFromFiltering excludeIpRangesFromFiltering_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::SolleNix.Sciter.Types.ExcludeIpRangesFromFiltering ExcludeIpRangesFromFiltering
        {
            get { return excludeIpRangesFromFiltering_; }
            set
            {
                // The reference is stored as given. Assigning one nested instance to two messages
                // makes them share it until one of them is cloned or reassigned.
                excludeIpRangesFromFiltering_ = value;
            }
        }

        /// <summary>Field number for the "tcpKeepaliveForOutgoingSockets" field.</summary>
        public const int TcpKeepaliveForOutgoingSocketsFieldNumber = 3;
        /// <summary>
        /// Field 3 has tag 3 × 8 + 2 = 26.
        /// </summary>
        private global::SolleNix.Sciter.Types.TcpKeepaliveForOutgoingSockets tcpKeepaliveForOutgoingSockets_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::SolleNix.Sciter.Types.TcpKeepaliveForOutgoingSockets TcpKeepaliveForOutgoingSockets
        {
            get { return tcpKeepaliveForOutgoingSockets_; }
            set
            {
                tcpKeepaliveForOutgoingSockets_ = value;
            }
        }

        /// <summary>Field number for the "useRedirectDriver" field.</summary>
        public const int UseRedirectDriverFieldNumber = 4;
        /// <summary>
        /// Field 4 is the first BooleanAdvancedSetting field by number. Its tag is 4 × 8 + 2 = 34.
        /// </summary>
        private global::SolleNix.Sciter.Types.BooleanAdvancedSetting useRedirectDriver_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::SolleNix.Sciter.Types.BooleanAdvancedSetting UseRedirectDriver
        {
            get { return useRedirectDriver_; }
            set
            {
                useRedirectDriver_ = value;
            }
        }

        /// <summary>Field number for the "filterLocalhost" field.</summary>
        public const int FilterLocalhostFieldNumber = 5;
        /// <summary>
        /// Field 5 has tag 5 × 8 + 2 = 42.
        /// </summary>
        private global::SolleNix.Sciter.Types.BooleanAdvancedSetting filterLocalhost_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::SolleNix.Sciter.Types.BooleanAdvancedSetting FilterLocalhost
        {
            get { return filterLocalhost_; }
            set
            {
                filterLocalhost_ = value;
            }
        }

        /// <summary>Field number for the "showQuic" field.</summary>
        public const int ShowQuicFieldNumber = 6;
        /// <summary>
        /// Field 6 has tag 50.
        /// </summary>
        private global::SolleNix.Sciter.Types.BooleanAdvancedSetting showQuic_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::SolleNix.Sciter.Types.BooleanAdvancedSetting ShowQuic
        {
            get { return showQuic_; }
            set
            {
                showQuic_ = value;
            }
        }

        /// <summary>Field number for the "enableHttp3Filtering" field.</summary>
        public const int EnableHttp3FilteringFieldNumber = 7;
        /// <summary>
        /// Field 7 has tag 7 × 8 + 2 = 58.
        /// </summary>
        private global::SolleNix.Sciter.Types.BooleanAdvancedSetting enableHttp3Filtering_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::SolleNix.Sciter.Types.BooleanAdvancedSetting EnableHttp3Filtering
        {
            get { return enableHttp3Filtering_; }
            set
            {
                enableHttp3Filtering_ = value;
            }
        }

        /// <summary>Field number for the "compressHttpBody" field.</summary>
        public const int CompressHttpBodyFieldNumber = 8;
        /// <summary>
        /// Field 8 has tag 66.
        /// </summary>
        private global::SolleNix.Sciter.Types.BooleanAdvancedSetting compressHttpBody_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::SolleNix.Sciter.Types.BooleanAdvancedSetting CompressHttpBody
        {
            get { return compressHttpBody_; }
            set
            {
                compressHttpBody_ = value;
            }
        }

        /// <summary>Field number for the "blockJava" field.</summary>
        public const int BlockJavaFieldNumber = 9;
        /// <summary>
        /// Field 9 has tag 9 × 8 + 2 = 74.
        /// </summary>
        private global::SolleNix.Sciter.Types.BooleanAdvancedSetting blockJava_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::SolleNix.Sciter.Types.BooleanAdvancedSetting BlockJava
        {
            get { return blockJava_; }
            set
            {
                blockJava_ = value;
            }
        }

        /// <summary>Field number for the "blockBrowserFlash" field.</summary>
        public const int BlockBrowserFlashFieldNumber = 10;
        /// <summary>
        /// Field 10 has tag 82.
        /// </summary>
        private global::SolleNix.Sciter.Types.BooleanAdvancedSetting blockBrowserFlash_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::SolleNix.Sciter.Types.BooleanAdvancedSetting BlockBrowserFlash
        {
            get { return blockBrowserFlash_; }
            set
            {
                blockBrowserFlash_ = value;
            }
        }

        /// <summary>Field number for the "fragmentationDelay" field.</summary>
        public const int FragmentationDelayFieldNumber = 11;
        /// <summary>
        /// Field 11 is the only Uint32AdvancedSetting field. Its tag is 11 × 8 + 2 = 90, which
        /// still fits in one byte.
        /// </summary>
        private global::SolleNix.Sciter.Types.Uint32AdvancedSetting fragmentationDelay_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::SolleNix.Sciter.Types.Uint32AdvancedSetting FragmentationDelay
        {
            get { return fragmentationDelay_; }
            set
            {
                fragmentationDelay_ = value;
            }
        }

        /// <summary>Field number for the "increaseFirstPacketSize" field.</summary>
        public const int IncreaseFirstPacketSizeFieldNumber = 12;
        /// <summary>
        /// Field 12 has tag 98.
        /// </summary>
        private global::SolleNix.Sciter.Types.BooleanAdvancedSetting increaseFirstPacketSize_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::SolleNix.Sciter.Types.BooleanAdvancedSetting IncreaseFirstPacketSize
        {
            get { return increaseFirstPacketSize_; }
            set
            {
                increaseFirstPacketSize_ = value;
            }
        }

        /// <summary>Field number for the "enforceCertificateTransparency" field.</summary>
        public const int EnforceCertificateTransparencyFieldNumber = 13;
        /// <summary>
        /// Field 13 has tag 13 × 8 + 2 = 106.
        /// </summary>
        private global::SolleNix.Sciter.Types.BooleanAdvancedSetting enforceCertificateTransparency_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::SolleNix.Sciter.Types.BooleanAdvancedSetting EnforceCertificateTransparency
        {
            get { return enforceCertificateTransparency_; }
            set
            {
                enforceCertificateTransparency_ = value;
            }
        }

        /// <summary>Field number for the "enableOcspCheck" field.</summary>
        public const int EnableOcspCheckFieldNumber = 14;
        /// <summary>
        /// Field 14 has tag 114.
        /// </summary>
        private global::SolleNix.Sciter.Types.BooleanAdvancedSetting enableOcspCheck_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::SolleNix.Sciter.Types.BooleanAdvancedSetting EnableOcspCheck
        {
            get { return enableOcspCheck_; }
            set
            {
                enableOcspCheck_ = value;
            }
        }

        /// <summary>Field number for the "enableEch" field.</summary>
        public const int EnableEchFieldNumber = 15;
        /// <summary>
        /// Field 15 is the last field whose tag fits in one varint byte: 15 × 8 + 2 = 122, below
        /// 128. From field 16 on, tags take two bytes.
        /// </summary>
        private global::SolleNix.Sciter.Types.BooleanAdvancedSetting enableEch_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::SolleNix.Sciter.Types.BooleanAdvancedSetting EnableEch
        {
            get { return enableEch_; }
            set
            {
                enableEch_ = value;
            }
        }

        /// <summary>Field number for the "dnsFallback" field.</summary>
        public const int DnsFallbackFieldNumber = 16;
        /// <summary>
        /// Field 16 is the first field with a two-byte tag. 16 × 8 + 2 = 130 is encoded as the
        /// varint bytes 130, 1: the low seven bits are 2, plus the continuation bit, giving 130,
        /// and then 130 &gt;&gt; 7 = 1. That is why CalculateSize charges 2 tag bytes from this
        /// field on.
        /// </summary>
        private global::SolleNix.Sciter.Types.DnsFallbackSettings dnsFallback_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::SolleNix.Sciter.Types.DnsFallbackSettings DnsFallback
        {
            get { return dnsFallback_; }
            set
            {
                dnsFallback_ = value;
            }
        }

        /// <summary>Field number for the "enableServfailOnUpstreamsFailure" field.</summary>
        public const int EnableServfailOnUpstreamsFailureFieldNumber = 17;
        /// <summary>
        /// Field 17 has tag 138, written as bytes 138, 1.
        /// </summary>
        private global::SolleNix.Sciter.Types.BooleanAdvancedSetting enableServfailOnUpstreamsFailure_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::SolleNix.Sciter.Types.BooleanAdvancedSetting EnableServfailOnUpstreamsFailure
        {
            get { return enableServfailOnUpstreamsFailure_; }
            set
            {
                enableServfailOnUpstreamsFailure_ = value;
            }
        }

        /// <summary>Field number for the "dnsCustomBootstraps" field.</summary>
        public const int DnsCustomBootstrapsFieldNumber = 18;
        /// <summary>
        /// Field 18 has tag 146, written as bytes 146, 1. It is the first of the two string-list
        /// settings.
        /// </summary>
        private global::SolleNix.Sciter.Types.RepeatedStringAdvancedSetting dnsCustomBootstraps_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::SolleNix.Sciter.Types.RepeatedStringAdvancedSetting DnsCustomBootstraps
        {
            get { return dnsCustomBootstraps_; }
            set
            {
                dnsCustomBootstraps_ = value;
            }
        }

        /// <summary>Field number for the "blockingModeForDnsRules" field.</summary>
        public const int BlockingModeForDnsRulesFieldNumber = 19;
        /// <summary>
        /// Field 19 has tag 154, written as bytes 154, 1.
        /// </summary>
        private global::SolleNix.Sciter.Types.BlockingModeForDnsRules blockingModeForDnsRules_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::SolleNix.Sciter.Types.BlockingModeForDnsRules BlockingModeForDnsRules
        {
            get { return blockingModeForDnsRules_; }
            set
            {
                blockingModeForDnsRules_ = value;
            }
        }

        /// <summary>Field number for the "wifiExclusionsDns" field.</summary>
        public const int WifiExclusionsDnsFieldNumber = 20;
        /// <summary>
        /// Field 20 has tag 20 × 8 + 2 = 162. Its low seven bits are 34, which with the
        /// continuation bit gives 162, and 162 &gt;&gt; 7 = 1, so the bytes are 162, 1.
        /// </summary>
        private global::SolleNix.Sciter.Types.RepeatedStringAdvancedSetting wifiExclusionsDns_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::SolleNix.Sciter.Types.RepeatedStringAdvancedSetting WifiExclusionsDns
        {
            get { return wifiExclusionsDns_; }
            set
            {
                wifiExclusionsDns_ = value;
            }
        }

        /// <summary>Field number for the "filterSecureDns" field.</summary>
        public const int FilterSecureDnsFieldNumber = 21;
        /// <summary>
        /// Field 21 has tag 170, written as bytes 170, 1.
        /// </summary>
        private global::SolleNix.Sciter.Types.FilterSecureDns filterSecureDns_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::SolleNix.Sciter.Types.FilterSecureDns FilterSecureDns
        {
            get { return filterSecureDns_; }
            set
            {
                filterSecureDns_ = value;
            }
        }

        /// <summary>Field number for the "enableDnsTransparent" field.</summary>
        public const int EnableDnsTransparentFieldNumber = 22;
        /// <summary>
        /// Field 22 has tag 178, written as bytes 178, 1.
        /// </summary>
        private global::SolleNix.Sciter.Types.BooleanAdvancedSetting enableDnsTransparent_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::SolleNix.Sciter.Types.BooleanAdvancedSetting EnableDnsTransparent
        {
            get { return enableDnsTransparent_; }
            set
            {
                enableDnsTransparent_ = value;
            }
        }

        /// <summary>Field number for the "blockEch" field.</summary>
        public const int BlockEchFieldNumber = 23;
        /// <summary>
        /// Field 23 has tag 186, written as bytes 186, 1.
        /// </summary>
        private global::SolleNix.Sciter.Types.BooleanAdvancedSetting blockEch_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::SolleNix.Sciter.Types.BooleanAdvancedSetting BlockEch
        {
            get { return blockEch_; }
            set
            {
                blockEch_ = value;
            }
        }

        /// <summary>Field number for the "enableHttp3ForDns" field.</summary>
        public const int EnableHttp3ForDnsFieldNumber = 24;
        /// <summary>
        /// Field 24 has tag 194, written as bytes 194, 1.
        /// </summary>
        private global::SolleNix.Sciter.Types.BooleanAdvancedSetting enableHttp3ForDns_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::SolleNix.Sciter.Types.BooleanAdvancedSetting EnableHttp3ForDns
        {
            get { return enableHttp3ForDns_; }
            set
            {
                enableHttp3ForDns_ = value;
            }
        }

        /// <summary>Field number for the "enableParallelUpstreamQueries" field.</summary>
        public const int EnableParallelUpstreamQueriesFieldNumber = 25;
        /// <summary>
        /// Field 25 has tag 202, written as bytes 202, 1.
        /// </summary>
        private global::SolleNix.Sciter.Types.BooleanAdvancedSetting enableParallelUpstreamQueries_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::SolleNix.Sciter.Types.BooleanAdvancedSetting EnableParallelUpstreamQueries
        {
            get { return enableParallelUpstreamQueries_; }
            set
            {
                enableParallelUpstreamQueries_ = value;
            }
        }

        /// <summary>Field number for the "enablePopupNotifications" field.</summary>
        public const int EnablePopupNotificationsFieldNumber = 26;
        /// <summary>
        /// Field 26 has tag 210, written as bytes 210, 1.
        /// </summary>
        private global::SolleNix.Sciter.Types.BooleanAdvancedSetting enablePopupNotifications_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::SolleNix.Sciter.Types.BooleanAdvancedSetting EnablePopupNotifications
        {
            get { return enablePopupNotifications_; }
            set
            {
                enablePopupNotifications_ = value;
            }
        }

        /// <summary>Field number for the "enableFiltersUpdateNotifications" field.</summary>
        public const int EnableFiltersUpdateNotificationsFieldNumber = 27;
        /// <summary>
        /// Field 27 has tag 218, written as bytes 218, 1.
        /// </summary>
        private global::SolleNix.Sciter.Types.BooleanAdvancedSetting enableFiltersUpdateNotifications_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::SolleNix.Sciter.Types.BooleanAdvancedSetting EnableFiltersUpdateNotifications
        {
            get { return enableFiltersUpdateNotifications_; }
            set
            {
                enableFiltersUpdateNotifications_ = value;
            }
        }

        /// <summary>Field number for the "abpFiltersDetectionEnabled" field.</summary>
        public const int AbpFiltersDetectionEnabledFieldNumber = 28;
        /// <summary>
        /// Field 28 has tag 226, written as bytes 226, 1.
        /// </summary>
        private global::SolleNix.Sciter.Types.BooleanAdvancedSetting abpFiltersDetectionEnabled_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::SolleNix.Sciter.Types.BooleanAdvancedSetting AbpFiltersDetectionEnabled
        {
            get { return abpFiltersDetectionEnabled_; }
            set
            {
                abpFiltersDetectionEnabled_ = value;
            }
        }

        /// <summary>Field number for the "enableHarWriting" field.</summary>
        public const int EnableHarWritingFieldNumber = 29;
        /// <summary>
        /// Field 29 has tag 234, written as bytes 234, 1.
        /// </summary>
        private global::SolleNix.Sciter.Types.BooleanAdvancedSetting enableHarWriting_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::SolleNix.Sciter.Types.BooleanAdvancedSetting EnableHarWriting
        {
            get { return enableHarWriting_; }
            set
            {
                enableHarWriting_ = value;
            }
        }

        /// <summary>Field number for the "showSollenixVpnInSettings" field.</summary>
        public const int ShowSollenixVpnInSettingsFieldNumber = 30;
        /// <summary>
        /// Field 30 has tag 30 × 8 + 2 = 242, written as bytes 242, 1.
        /// </summary>
        private global::SolleNix.Sciter.Types.BooleanAdvancedSetting showSollenixVpnInSettings_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::SolleNix.Sciter.Types.BooleanAdvancedSetting ShowSollenixVpnInSettings
        {
            get { return showSollenixVpnInSettings_; }
            set
            {
                showSollenixVpnInSettings_ = value;
            }
        }

        /// <summary>Field number for the "showOnStart" field.</summary>
        public const int ShowOnStartFieldNumber = 31;
        /// <summary>
        /// Field 31 has tag 250, the largest value whose second varint byte is still 1.
        /// </summary>
        private global::SolleNix.Sciter.Types.BooleanAdvancedSetting showOnStart_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::SolleNix.Sciter.Types.BooleanAdvancedSetting ShowOnStart
        {
            get { return showOnStart_; }
            set
            {
                showOnStart_ = value;
            }
        }

        /// <summary>Field number for the "filterOnServiceStart" field.</summary>
        public const int FilterOnServiceStartFieldNumber = 32;
        /// <summary>
        /// Field 32 is the highest field number. Its tag is 32 × 8 + 2 = 258, which is encoded as
        /// bytes 130, 2: the low seven bits are 2, plus the continuation bit, giving 130, and 258
        /// &gt;&gt; 7 = 2.
        /// </summary>
        private global::SolleNix.Sciter.Types.BooleanAdvancedSetting filterOnServiceStart_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::SolleNix.Sciter.Types.BooleanAdvancedSetting FilterOnServiceStart
        {
            get { return filterOnServiceStart_; }
            set
            {
                filterOnServiceStart_ = value;
            }
        }

        /// <summary>
        /// Object overload. An argument of any other type becomes null through the as cast and so
        /// compares unequal.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as WindowsAdvancedSettings);
        }

        /// <summary>
        /// Field-by-field equality in field-number order. It returns false for null and true at
        /// once for the same reference. Each field goes through object.Equals, which counts two
        /// nulls as equal and one null as unequal before calling the nested type's own Equals. The
        /// unknown fields must match too, so two messages that differ only in unrecognised wire
        /// data are unequal.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(WindowsAdvancedSettings other)
        {
            // A null argument is never equal. This matches what the object overload gives for a
            // failed cast.
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            // The reference shortcut skips all 32 nested comparisons when an instance is compared
            // with itself.
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // The first mismatching field ends the comparison, and later fields are not examined.
            if (!object.Equals(ExcludeAppsFromFiltering, other.ExcludeAppsFromFiltering)) return false;
            if (!object.Equals(ExcludeIpRangesFromFiltering, other.ExcludeIpRangesFromFiltering)) return false;
            if (!object.Equals(TcpKeepaliveForOutgoingSockets, other.TcpKeepaliveForOutgoingSockets)) return false;
            if (!object.Equals(UseRedirectDriver, other.UseRedirectDriver)) return false;
            if (!object.Equals(FilterLocalhost, other.FilterLocalhost)) return false;
            if (!object.Equals(ShowQuic, other.ShowQuic)) return false;
            if (!object.Equals(EnableHttp3Filtering, other.EnableHttp3Filtering)) return false;
            if (!object.Equals(CompressHttpBody, other.CompressHttpBody)) return false;
            if (!object.Equals(BlockJava, other.BlockJava)) return false;
            if (!object.Equals(BlockBrowserFlash, other.BlockBrowserFlash)) return false;
            if (!object.Equals(FragmentationDelay, other.FragmentationDelay)) return false;
            if (!object.Equals(IncreaseFirstPacketSize, other.IncreaseFirstPacketSize)) return false;
            if (!object.Equals(EnforceCertificateTransparency, other.EnforceCertificateTransparency)) return false;
            if (!object.Equals(EnableOcspCheck, other.EnableOcspCheck)) return false;
            if (!object.Equals(EnableEch, other.EnableEch)) return false;
            if (!object.Equals(DnsFallback, other.DnsFallback)) return false;
            if (!object.Equals(EnableServfailOnUpstreamsFailure, other.EnableServfailOnUpstreamsFailure)) return false;
            if (!object.Equals(DnsCustomBootstraps, other.DnsCustomBootstraps)) return false;
            if (!object.Equals(BlockingModeForDnsRules, other.BlockingModeForDnsRules)) return false;
            if (!object.Equals(WifiExclusionsDns, other.WifiExclusionsDns)) return false;
            if (!object.Equals(FilterSecureDns, other.FilterSecureDns)) return false;
            if (!object.Equals(EnableDnsTransparent, other.EnableDnsTransparent)) return false;
            if (!object.Equals(BlockEch, other.BlockEch)) return false;
            if (!object.Equals(EnableHttp3ForDns, other.EnableHttp3ForDns)) return false;
            if (!object.Equals(EnableParallelUpstreamQueries, other.EnableParallelUpstreamQueries)) return false;
            if (!object.Equals(EnablePopupNotifications, other.EnablePopupNotifications)) return false;
            if (!object.Equals(EnableFiltersUpdateNotifications, other.EnableFiltersUpdateNotifications)) return false;
            if (!object.Equals(AbpFiltersDetectionEnabled, other.AbpFiltersDetectionEnabled)) return false;
            if (!object.Equals(EnableHarWriting, other.EnableHarWriting)) return false;
            if (!object.Equals(ShowSollenixVpnInSettings, other.ShowSollenixVpnInSettings)) return false;
            if (!object.Equals(ShowOnStart, other.ShowOnStart)) return false;
            if (!object.Equals(FilterOnServiceStart, other.FilterOnServiceStart)) return false;
            // This is the static object.Equals. Two null unknown-field sets count as equal, while
            // a null set against a non-null one does not.
            return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// Combines field hashes over the same 32 fields and the unknown set that Equals compares.
        /// Messages that Equals reports as equal therefore hash alike.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            // With the seed 1, a message whose fields are all null and which has no unknown fields
            // hashes to exactly 1.
            var hash = 1;
            // Each non-null field is mixed in with XOR, so the visiting order does not affect the
            // result. A null field contributes nothing.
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
            // Unknown fields are mixed in like any other field, consistent with Equals comparing
            // them.
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        /// <summary>
        /// Returns the library's diagnostic JSON form of the message. The DebuggerDisplay attribute
        /// on the class shows this same text.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        /// <summary>
        /// Public serialisation entry. WriteRawMessage passes this message to the library, which
        /// writes its body through InternalWriteTo.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        /// <summary>
        /// Emits each non-null field as a fixed tag followed by the nested message, in ascending
        /// field number, then appends the unknown fields. The tags are written as literals.
        /// Changing a field number means changing, together, the tag here, the case label in
        /// InternalMergeFrom and the tag-byte count in CalculateSize.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            // The null test reads the backing field. A null field writes nothing at all, so it is
            // absent from the output rather than written as empty.
            if (excludeAppsFromFiltering_ != null)
            {
                // 10 is (1 << 3) | 2: field 1 with wire type 2.
                output.WriteRawTag(10);
                // WriteMessage writes the nested message's length as a varint and then its bytes.
                // That prefix is how InternalMergeFrom's ReadMessage knows where this field ends.
                output.WriteMessage(ExcludeAppsFromFiltering);
            }
            if (excludeIpRangesFromFiltering_ != null)
            {
                output.WriteRawTag(18);
                output.WriteMessage(ExcludeIpRangesFromFiltering);
            }
            if (tcpKeepaliveForOutgoingSockets_ != null)
            {
                output.WriteRawTag(26);
                output.WriteMessage(TcpKeepaliveForOutgoingSockets);
            }
            if (useRedirectDriver_ != null)
            {
                // 34 is field 4's tag, the first BooleanAdvancedSetting field on the wire.
                output.WriteRawTag(34);
                output.WriteMessage(UseRedirectDriver);
            }
            if (filterLocalhost_ != null)
            {
                output.WriteRawTag(42);
                output.WriteMessage(FilterLocalhost);
            }
            if (showQuic_ != null)
            {
                output.WriteRawTag(50);
                output.WriteMessage(ShowQuic);
            }
            if (enableHttp3Filtering_ != null)
            {
                output.WriteRawTag(58);
                output.WriteMessage(EnableHttp3Filtering);
            }
            if (compressHttpBody_ != null)
            {
                output.WriteRawTag(66);
                output.WriteMessage(CompressHttpBody);
            }
            if (blockJava_ != null)
            {
                output.WriteRawTag(74);
                output.WriteMessage(BlockJava);
            }
            if (blockBrowserFlash_ != null)
            {
                output.WriteRawTag(82);
                output.WriteMessage(BlockBrowserFlash);
            }
            if (fragmentationDelay_ != null)
            {
                // 90 is field 11's tag. The only Uint32AdvancedSetting field is written through
                // the same WriteMessage path as the others.
                output.WriteRawTag(90);
                output.WriteMessage(FragmentationDelay);
            }
            if (increaseFirstPacketSize_ != null)
            {
                output.WriteRawTag(98);
                output.WriteMessage(IncreaseFirstPacketSize);
            }
            if (enforceCertificateTransparency_ != null)
            {
                output.WriteRawTag(106);
                output.WriteMessage(EnforceCertificateTransparency);
            }
            if (enableOcspCheck_ != null)
            {
                output.WriteRawTag(114);
                output.WriteMessage(EnableOcspCheck);
            }
            if (enableEch_ != null)
            {
                // 122 is field 15's tag, the last single-byte tag.
                output.WriteRawTag(122);
                output.WriteMessage(EnableEch);
            }
            if (dnsFallback_ != null)
            {
                // 130, 1 is the two-byte varint for tag 130, field 16. From here on, every tag is
                // written as two bytes.
                output.WriteRawTag(130, 1);
                output.WriteMessage(DnsFallback);
            }
            if (enableServfailOnUpstreamsFailure_ != null)
            {
                output.WriteRawTag(138, 1);
                output.WriteMessage(EnableServfailOnUpstreamsFailure);
            }
            if (dnsCustomBootstraps_ != null)
            {
                // 146, 1 is the varint for tag 146, field 18.
                output.WriteRawTag(146, 1);
                output.WriteMessage(DnsCustomBootstraps);
            }
            if (blockingModeForDnsRules_ != null)
            {
                output.WriteRawTag(154, 1);
                output.WriteMessage(BlockingModeForDnsRules);
            }
            if (wifiExclusionsDns_ != null)
            {
                // 162, 1 is the varint for tag 162, field 20.
                output.WriteRawTag(162, 1);
                output.WriteMessage(WifiExclusionsDns);
            }
            if (filterSecureDns_ != null)
            {
                output.WriteRawTag(170, 1);
                output.WriteMessage(FilterSecureDns);
            }
            if (enableDnsTransparent_ != null)
            {
                output.WriteRawTag(178, 1);
                output.WriteMessage(EnableDnsTransparent);
            }
            if (blockEch_ != null)
            {
                output.WriteRawTag(186, 1);
                output.WriteMessage(BlockEch);
            }
            if (enableHttp3ForDns_ != null)
            {
                output.WriteRawTag(194, 1);
                output.WriteMessage(EnableHttp3ForDns);
            }
            if (enableParallelUpstreamQueries_ != null)
            {
                output.WriteRawTag(202, 1);
                output.WriteMessage(EnableParallelUpstreamQueries);
            }
            if (enablePopupNotifications_ != null)
            {
                output.WriteRawTag(210, 1);
                output.WriteMessage(EnablePopupNotifications);
            }
            if (enableFiltersUpdateNotifications_ != null)
            {
                output.WriteRawTag(218, 1);
                output.WriteMessage(EnableFiltersUpdateNotifications);
            }
            if (abpFiltersDetectionEnabled_ != null)
            {
                output.WriteRawTag(226, 1);
                output.WriteMessage(AbpFiltersDetectionEnabled);
            }
            if (enableHarWriting_ != null)
            {
                output.WriteRawTag(234, 1);
                output.WriteMessage(EnableHarWriting);
            }
            if (showSollenixVpnInSettings_ != null)
            {
                // 242, 1 is the varint for tag 242, field 30.
                output.WriteRawTag(242, 1);
                output.WriteMessage(ShowSollenixVpnInSettings);
            }
            if (showOnStart_ != null)
            {
                output.WriteRawTag(250, 1);
                output.WriteMessage(ShowOnStart);
            }
            if (filterOnServiceStart_ != null)
            {
                // 130, 2 is the varint for tag 258, field 32. Its second byte is 2 instead of 1
                // because 258 >> 7 = 2.
                output.WriteRawTag(130, 2);
                output.WriteMessage(FilterOnServiceStart);
            }
            // Unknown fields always go last, after every known field, wherever they appeared in
            // the bytes that were originally parsed.
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        /// <summary>
        /// Returns the number of bytes InternalWriteTo will produce. For each non-null field it
        /// adds the tag length plus the nested message's length-prefixed size, then adds the
        /// unknown fields. The null tests and tag-byte counts must agree field by field with
        /// InternalWriteTo, because this figure is taken as the length of that output.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            // A message with all fields null and no unknown fields returns 0 from here.
            var size = 0;
            if (excludeAppsFromFiltering_ != null)
            {
                // 1 byte covers tag 10. ComputeMessageSize adds the varint length prefix to the
                // nested body. For example, a nested body of 2 bytes costs 1 + (1 + 2) = 4 bytes.
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(ExcludeAppsFromFiltering);
            }
            if (excludeIpRangesFromFiltering_ != null)
            {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(ExcludeIpRangesFromFiltering);
            }
            if (tcpKeepaliveForOutgoingSockets_ != null)
            {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(TcpKeepaliveForOutgoingSockets);
            }
            if (useRedirectDriver_ != null)
            {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(UseRedirectDriver);
            }
            if (filterLocalhost_ != null)
            {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(FilterLocalhost);
            }
            if (showQuic_ != null)
            {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(ShowQuic);
            }
            if (enableHttp3Filtering_ != null)
            {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(EnableHttp3Filtering);
            }
            if (compressHttpBody_ != null)
            {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(CompressHttpBody);
            }
            if (blockJava_ != null)
            {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(BlockJava);
            }
            if (blockBrowserFlash_ != null)
            {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(BlockBrowserFlash);
            }
            if (fragmentationDelay_ != null)
            {
                // Field 11's tag 90 is still one byte, so the Uint32AdvancedSetting field costs 1
                // plus its prefixed size, like the fields before it.
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(FragmentationDelay);
            }
            if (increaseFirstPacketSize_ != null)
            {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(IncreaseFirstPacketSize);
            }
            if (enforceCertificateTransparency_ != null)
            {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(EnforceCertificateTransparency);
            }
            if (enableOcspCheck_ != null)
            {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(EnableOcspCheck);
            }
            if (enableEch_ != null)
            {
                // Field 15's tag 122 is the last one-byte tag. The next field switches to 2.
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(EnableEch);
            }
            if (dnsFallback_ != null)
            {
                // From field 16 the tag takes two bytes (130, 1), hence the 2. For example, a
                // nested body of 3 bytes costs 2 + (1 + 3) = 6 bytes.
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(DnsFallback);
            }
            if (enableServfailOnUpstreamsFailure_ != null)
            {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(EnableServfailOnUpstreamsFailure);
            }
            if (dnsCustomBootstraps_ != null)
            {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(DnsCustomBootstraps);
            }
            if (blockingModeForDnsRules_ != null)
            {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(BlockingModeForDnsRules);
            }
            if (wifiExclusionsDns_ != null)
            {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(WifiExclusionsDns);
            }
            if (filterSecureDns_ != null)
            {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(FilterSecureDns);
            }
            if (enableDnsTransparent_ != null)
            {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(EnableDnsTransparent);
            }
            if (blockEch_ != null)
            {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(BlockEch);
            }
            if (enableHttp3ForDns_ != null)
            {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(EnableHttp3ForDns);
            }
            if (enableParallelUpstreamQueries_ != null)
            {
                // Field 25's tag 202 also encodes as two bytes (202, 1).
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(EnableParallelUpstreamQueries);
            }
            if (enablePopupNotifications_ != null)
            {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(EnablePopupNotifications);
            }
            if (enableFiltersUpdateNotifications_ != null)
            {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(EnableFiltersUpdateNotifications);
            }
            if (abpFiltersDetectionEnabled_ != null)
            {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(AbpFiltersDetectionEnabled);
            }
            if (enableHarWriting_ != null)
            {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(EnableHarWriting);
            }
            if (showSollenixVpnInSettings_ != null)
            {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(ShowSollenixVpnInSettings);
            }
            if (showOnStart_ != null)
            {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(ShowOnStart);
            }
            if (filterOnServiceStart_ != null)
            {
                // Field 32's tag 258 still needs only two varint bytes, because two bytes carry 14
                // bits, enough for values up to 16383.
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(FilterOnServiceStart);
            }
            if (_unknownFields != null)
            {
                // The unknown set reports its own encoded size, tags included, matching what
                // WriteTo appends at the end.
                size += _unknownFields.CalculateSize();
            }
            // The total fits in an int because each nested size is computed the same way down the
            // tree.
            return size;
        }

        /// <summary>
        /// Merges another message's set fields into this one. For each field that is non-null in
        /// other, this message's field is created empty if missing and then merged recursively
        /// through the nested type's MergeFrom. Fields that are null in other leave this message's
        /// value as it is. A merge can add to or overwrite nested data but never clears a field to
        /// null. The unknown fields of other are merged in last.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(WindowsAdvancedSettings other)
        {
            // A null source is a no-op, not an error.
            if (other == null)
            {
                return;
            }
            // The source's backing field decides whether anything is merged. Its null means
            // nothing to merge for this field.
            if (other.excludeAppsFromFiltering_ != null)
            {
                // The target is created only when missing. An existing instance is kept and merged
                // into, so anyone already holding that nested reference sees the merged values.
                if (excludeAppsFromFiltering_ == null)
                {
                    ExcludeAppsFromFiltering = new global::SolleNix.Sciter.Types.ExcludeAppsFromFiltering();
                }
                // How nested values combine, such as whether a value is overwritten, depends on
                // the nested type's MergeFrom, not on this method.
                ExcludeAppsFromFiltering.MergeFrom(other.ExcludeAppsFromFiltering);
            }
            if (other.excludeIpRangesFromFiltering_ != null)
            {
                if (excludeIpRangesFromFiltering_ == null)
                {
                    ExcludeIpRangesFromFiltering = new global::SolleNix.Sciter.Types.ExcludeIpRangesFromFiltering();
                }
                ExcludeIpRangesFromFiltering.MergeFrom(other.ExcludeIpRangesFromFiltering);
            }
            if (other.tcpKeepaliveForOutgoingSockets_ != null)
            {
                if (tcpKeepaliveForOutgoingSockets_ == null)
                {
                    TcpKeepaliveForOutgoingSockets = new global::SolleNix.Sciter.Types.TcpKeepaliveForOutgoingSockets();
                }
                TcpKeepaliveForOutgoingSockets.MergeFrom(other.TcpKeepaliveForOutgoingSockets);
            }
            // The first BooleanAdvancedSetting field by number follows the same
            // create-if-missing-then-merge steps as field 1.
            if (other.useRedirectDriver_ != null)
            {
                if (useRedirectDriver_ == null)
                {
                    UseRedirectDriver = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                }
                UseRedirectDriver.MergeFrom(other.UseRedirectDriver);
            }
            if (other.filterLocalhost_ != null)
            {
                if (filterLocalhost_ == null)
                {
                    FilterLocalhost = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                }
                FilterLocalhost.MergeFrom(other.FilterLocalhost);
            }
            if (other.showQuic_ != null)
            {
                if (showQuic_ == null)
                {
                    ShowQuic = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                }
                ShowQuic.MergeFrom(other.ShowQuic);
            }
            if (other.enableHttp3Filtering_ != null)
            {
                if (enableHttp3Filtering_ == null)
                {
                    EnableHttp3Filtering = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                }
                EnableHttp3Filtering.MergeFrom(other.EnableHttp3Filtering);
            }
            if (other.compressHttpBody_ != null)
            {
                if (compressHttpBody_ == null)
                {
                    CompressHttpBody = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                }
                CompressHttpBody.MergeFrom(other.CompressHttpBody);
            }
            if (other.blockJava_ != null)
            {
                if (blockJava_ == null)
                {
                    BlockJava = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                }
                BlockJava.MergeFrom(other.BlockJava);
            }
            if (other.blockBrowserFlash_ != null)
            {
                if (blockBrowserFlash_ == null)
                {
                    BlockBrowserFlash = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                }
                BlockBrowserFlash.MergeFrom(other.BlockBrowserFlash);
            }
            // FragmentationDelay merges through Uint32AdvancedSetting's own MergeFrom, the only
            // field here with that target type.
            if (other.fragmentationDelay_ != null)
            {
                if (fragmentationDelay_ == null)
                {
                    FragmentationDelay = new global::SolleNix.Sciter.Types.Uint32AdvancedSetting();
                }
                FragmentationDelay.MergeFrom(other.FragmentationDelay);
            }
            if (other.increaseFirstPacketSize_ != null)
            {
                if (increaseFirstPacketSize_ == null)
                {
                    IncreaseFirstPacketSize = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                }
                IncreaseFirstPacketSize.MergeFrom(other.IncreaseFirstPacketSize);
            }
            if (other.enforceCertificateTransparency_ != null)
            {
                if (enforceCertificateTransparency_ == null)
                {
                    EnforceCertificateTransparency = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                }
                EnforceCertificateTransparency.MergeFrom(other.EnforceCertificateTransparency);
            }
            if (other.enableOcspCheck_ != null)
            {
                if (enableOcspCheck_ == null)
                {
                    EnableOcspCheck = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                }
                EnableOcspCheck.MergeFrom(other.EnableOcspCheck);
            }
            if (other.enableEch_ != null)
            {
                if (enableEch_ == null)
                {
                    EnableEch = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                }
                EnableEch.MergeFrom(other.EnableEch);
            }
            // DnsFallback is rebuilt as an empty DnsFallbackSettings when it was cleared to null,
            // then merged.
            if (other.dnsFallback_ != null)
            {
                if (dnsFallback_ == null)
                {
                    DnsFallback = new global::SolleNix.Sciter.Types.DnsFallbackSettings();
                }
                DnsFallback.MergeFrom(other.DnsFallback);
            }
            if (other.enableServfailOnUpstreamsFailure_ != null)
            {
                if (enableServfailOnUpstreamsFailure_ == null)
                {
                    EnableServfailOnUpstreamsFailure = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                }
                EnableServfailOnUpstreamsFailure.MergeFrom(other.EnableServfailOnUpstreamsFailure);
            }
            // The string-list wrapper merges through its own MergeFrom. Whether strings are
            // appended or replaced is decided by that type.
            if (other.dnsCustomBootstraps_ != null)
            {
                if (dnsCustomBootstraps_ == null)
                {
                    DnsCustomBootstraps = new global::SolleNix.Sciter.Types.RepeatedStringAdvancedSetting();
                }
                DnsCustomBootstraps.MergeFrom(other.DnsCustomBootstraps);
            }
            if (other.blockingModeForDnsRules_ != null)
            {
                if (blockingModeForDnsRules_ == null)
                {
                    BlockingModeForDnsRules = new global::SolleNix.Sciter.Types.BlockingModeForDnsRules();
                }
                BlockingModeForDnsRules.MergeFrom(other.BlockingModeForDnsRules);
            }
            if (other.wifiExclusionsDns_ != null)
            {
                if (wifiExclusionsDns_ == null)
                {
                    WifiExclusionsDns = new global::SolleNix.Sciter.Types.RepeatedStringAdvancedSetting();
                }
                WifiExclusionsDns.MergeFrom(other.WifiExclusionsDns);
            }
            // FilterSecureDns is one of the dedicated setting types. It merges the same way but
            // through its own MergeFrom.
            if (other.filterSecureDns_ != null)
            {
                if (filterSecureDns_ == null)
                {
                    FilterSecureDns = new global::SolleNix.Sciter.Types.FilterSecureDns();
                }
                FilterSecureDns.MergeFrom(other.FilterSecureDns);
            }
            if (other.enableDnsTransparent_ != null)
            {
                if (enableDnsTransparent_ == null)
                {
                    EnableDnsTransparent = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                }
                EnableDnsTransparent.MergeFrom(other.EnableDnsTransparent);
            }
            if (other.blockEch_ != null)
            {
                if (blockEch_ == null)
                {
                    BlockEch = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                }
                BlockEch.MergeFrom(other.BlockEch);
            }
            if (other.enableHttp3ForDns_ != null)
            {
                if (enableHttp3ForDns_ == null)
                {
                    EnableHttp3ForDns = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                }
                EnableHttp3ForDns.MergeFrom(other.EnableHttp3ForDns);
            }
            if (other.enableParallelUpstreamQueries_ != null)
            {
                if (enableParallelUpstreamQueries_ == null)
                {
                    EnableParallelUpstreamQueries = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                }
                EnableParallelUpstreamQueries.MergeFrom(other.EnableParallelUpstreamQueries);
            }
            if (other.enablePopupNotifications_ != null)
            {
                if (enablePopupNotifications_ == null)
                {
                    EnablePopupNotifications = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                }
                EnablePopupNotifications.MergeFrom(other.EnablePopupNotifications);
            }
            if (other.enableFiltersUpdateNotifications_ != null)
            {
                if (enableFiltersUpdateNotifications_ == null)
                {
                    EnableFiltersUpdateNotifications = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                }
                EnableFiltersUpdateNotifications.MergeFrom(other.EnableFiltersUpdateNotifications);
            }
            if (other.abpFiltersDetectionEnabled_ != null)
            {
                if (abpFiltersDetectionEnabled_ == null)
                {
                    AbpFiltersDetectionEnabled = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                }
                AbpFiltersDetectionEnabled.MergeFrom(other.AbpFiltersDetectionEnabled);
            }
            if (other.enableHarWriting_ != null)
            {
                if (enableHarWriting_ == null)
                {
                    EnableHarWriting = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                }
                EnableHarWriting.MergeFrom(other.EnableHarWriting);
            }
            if (other.showSollenixVpnInSettings_ != null)
            {
                if (showSollenixVpnInSettings_ == null)
                {
                    ShowSollenixVpnInSettings = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                }
                ShowSollenixVpnInSettings.MergeFrom(other.ShowSollenixVpnInSettings);
            }
            if (other.showOnStart_ != null)
            {
                if (showOnStart_ == null)
                {
                    ShowOnStart = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                }
                ShowOnStart.MergeFrom(other.ShowOnStart);
            }
            // Field 32 is the last known field merged, before the unknown fields.
            if (other.filterOnServiceStart_ != null)
            {
                if (filterOnServiceStart_ == null)
                {
                    FilterOnServiceStart = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                }
                FilterOnServiceStart.MergeFrom(other.FilterOnServiceStart);
            }
            // Merges the other message's unknown fields into this one's. The library creates a set
            // when this message had none and other has some.
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// Parses bytes from a stream into this instance. ReadRawMessage drives InternalMergeFrom.
        /// Existing values are merged into, not reset first, so parsing into a filled message
        /// combines old and new data.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        /// <summary>
        /// Reads tag after tag until the input ends. Each recognised tag goes to its field; every
        /// other tag goes to the unknown-field set. An existing nested message is not replaced:
        /// ReadMessage merges the new bytes into it, so a field that occurs twice in the input
        /// combines both occurrences. Because the constructor pre-fills every field, a parsed
        /// message has all 32 fields non-null even when the input held none of them.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            // ReadTag returns 0 when the current input or length limit is used up, which ends the
            // loop.
            while ((tag = input.ReadTag()) != 0)
            {
                // The low three bits of a tag hold the wire type, and 4 marks the end of a group.
                // Returning here hands control back to the enclosing reader instead of treating
                // the tag as data.
                if ((tag & 7) == 4)
                {
                    // Abort on any end group tag.
                    return;
                }
                // Each case value is the whole tag, field number × 8 + wire type 2. A known field
                // number that arrives with another wire type does not match and is kept as
                // unknown. For example, field 1 as a varint has tag 8.
                switch (tag)
                {
                    default:
                        // Stores the unrecognised field, with its data, so that WriteTo writes it
                        // back and Equals and GetHashCode include it.
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    // Tag 10 is field 1 with wire type 2.
                    case 10:
                        {
                            // Usually false, since the constructor fills the field. It is true
                            // only when a caller set the field to null before parsing into this
                            // instance.
                            if (this.excludeAppsFromFiltering_ == null)
                            {
                                ExcludeAppsFromFiltering = new global::SolleNix.Sciter.Types.ExcludeAppsFromFiltering();
                            }
                            // ReadMessage reads the length prefix, limits reading to that many
                            // bytes and merges them into the nested instance. The outer loop then
                            // resumes after those bytes.
                            input.ReadMessage(ExcludeAppsFromFiltering);
                            break;
                        }
                    case 18:
                        {
                            if (this.excludeIpRangesFromFiltering_ == null)
                            {
                                ExcludeIpRangesFromFiltering = new global::SolleNix.Sciter.Types.ExcludeIpRangesFromFiltering();
                            }
                            input.ReadMessage(ExcludeIpRangesFromFiltering);
                            break;
                        }
                    case 26:
                        {
                            if (this.tcpKeepaliveForOutgoingSockets_ == null)
                            {
                                TcpKeepaliveForOutgoingSockets = new global::SolleNix.Sciter.Types.TcpKeepaliveForOutgoingSockets();
                            }
                            input.ReadMessage(TcpKeepaliveForOutgoingSockets);
                            break;
                        }
                    // Tag 34 is field 4, the first BooleanAdvancedSetting field.
                    case 34:
                        {
                            if (this.useRedirectDriver_ == null)
                            {
                                UseRedirectDriver = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                            }
                            input.ReadMessage(UseRedirectDriver);
                            break;
                        }
                    case 42:
                        {
                            if (this.filterLocalhost_ == null)
                            {
                                FilterLocalhost = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                            }
                            input.ReadMessage(FilterLocalhost);
                            break;
                        }
                    case 50:
                        {
                            if (this.showQuic_ == null)
                            {
                                ShowQuic = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                            }
                            input.ReadMessage(ShowQuic);
                            break;
                        }
                    case 58:
                        {
                            if (this.enableHttp3Filtering_ == null)
                            {
                                EnableHttp3Filtering = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                            }
                            input.ReadMessage(EnableHttp3Filtering);
                            break;
                        }
                    case 66:
                        {
                            if (this.compressHttpBody_ == null)
                            {
                                CompressHttpBody = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                            }
                            input.ReadMessage(CompressHttpBody);
                            break;
                        }
                    case 74:
                        {
                            if (this.blockJava_ == null)
                            {
                                BlockJava = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                            }
                            input.ReadMessage(BlockJava);
                            break;
                        }
                    case 82:
                        {
                            if (this.blockBrowserFlash_ == null)
                            {
                                BlockBrowserFlash = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                            }
                            input.ReadMessage(BlockBrowserFlash);
                            break;
                        }
                    // Tag 90 is field 11, read into the Uint32AdvancedSetting instance.
                    case 90:
                        {
                            if (this.fragmentationDelay_ == null)
                            {
                                FragmentationDelay = new global::SolleNix.Sciter.Types.Uint32AdvancedSetting();
                            }
                            input.ReadMessage(FragmentationDelay);
                            break;
                        }
                    case 98:
                        {
                            if (this.increaseFirstPacketSize_ == null)
                            {
                                IncreaseFirstPacketSize = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                            }
                            input.ReadMessage(IncreaseFirstPacketSize);
                            break;
                        }
                    case 106:
                        {
                            if (this.enforceCertificateTransparency_ == null)
                            {
                                EnforceCertificateTransparency = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                            }
                            input.ReadMessage(EnforceCertificateTransparency);
                            break;
                        }
                    case 114:
                        {
                            if (this.enableOcspCheck_ == null)
                            {
                                EnableOcspCheck = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                            }
                            input.ReadMessage(EnableOcspCheck);
                            break;
                        }
                    // Tag 122 is field 15, the last single-byte tag.
                    case 122:
                        {
                            if (this.enableEch_ == null)
                            {
                                EnableEch = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                            }
                            input.ReadMessage(EnableEch);
                            break;
                        }
                    // The switch sees the decoded tag value, not the raw bytes, so the two-byte
                    // tag 130, 1 arrives here as 130.
                    case 130:
                        {
                            if (this.dnsFallback_ == null)
                            {
                                DnsFallback = new global::SolleNix.Sciter.Types.DnsFallbackSettings();
                            }
                            input.ReadMessage(DnsFallback);
                            break;
                        }
                    case 138:
                        {
                            if (this.enableServfailOnUpstreamsFailure_ == null)
                            {
                                EnableServfailOnUpstreamsFailure = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                            }
                            input.ReadMessage(EnableServfailOnUpstreamsFailure);
                            break;
                        }
                    // Tag 146 is field 18, the first string-list field.
                    case 146:
                        {
                            if (this.dnsCustomBootstraps_ == null)
                            {
                                DnsCustomBootstraps = new global::SolleNix.Sciter.Types.RepeatedStringAdvancedSetting();
                            }
                            input.ReadMessage(DnsCustomBootstraps);
                            break;
                        }
                    // Tag 154 is field 19, read into the dedicated blocking-mode type.
                    case 154:
                        {
                            if (this.blockingModeForDnsRules_ == null)
                            {
                                BlockingModeForDnsRules = new global::SolleNix.Sciter.Types.BlockingModeForDnsRules();
                            }
                            input.ReadMessage(BlockingModeForDnsRules);
                            break;
                        }
                    // Tag 162 is field 20. It arrives on the wire as bytes 162, 1 and is decoded
                    // to 162 before this match.
                    case 162:
                        {
                            if (this.wifiExclusionsDns_ == null)
                            {
                                WifiExclusionsDns = new global::SolleNix.Sciter.Types.RepeatedStringAdvancedSetting();
                            }
                            input.ReadMessage(WifiExclusionsDns);
                            break;
                        }
                    case 170:
                        {
                            if (this.filterSecureDns_ == null)
                            {
                                FilterSecureDns = new global::SolleNix.Sciter.Types.FilterSecureDns();
                            }
                            input.ReadMessage(FilterSecureDns);
                            break;
                        }
                    case 178:
                        {
                            if (this.enableDnsTransparent_ == null)
                            {
                                EnableDnsTransparent = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                            }
                            input.ReadMessage(EnableDnsTransparent);
                            break;
                        }
                    case 186:
                        {
                            if (this.blockEch_ == null)
                            {
                                BlockEch = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                            }
                            input.ReadMessage(BlockEch);
                            break;
                        }
                    case 194:
                        {
                            if (this.enableHttp3ForDns_ == null)
                            {
                                EnableHttp3ForDns = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                            }
                            input.ReadMessage(EnableHttp3ForDns);
                            break;
                        }
                    case 202:
                        {
                            if (this.enableParallelUpstreamQueries_ == null)
                            {
                                EnableParallelUpstreamQueries = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                            }
                            input.ReadMessage(EnableParallelUpstreamQueries);
                            break;
                        }
                    case 210:
                        {
                            if (this.enablePopupNotifications_ == null)
                            {
                                EnablePopupNotifications = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                            }
                            input.ReadMessage(EnablePopupNotifications);
                            break;
                        }
                    case 218:
                        {
                            if (this.enableFiltersUpdateNotifications_ == null)
                            {
                                EnableFiltersUpdateNotifications = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                            }
                            input.ReadMessage(EnableFiltersUpdateNotifications);
                            break;
                        }
                    case 226:
                        {
                            if (this.abpFiltersDetectionEnabled_ == null)
                            {
                                AbpFiltersDetectionEnabled = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                            }
                            input.ReadMessage(AbpFiltersDetectionEnabled);
                            break;
                        }
                    case 234:
                        {
                            if (this.enableHarWriting_ == null)
                            {
                                EnableHarWriting = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                            }
                            input.ReadMessage(EnableHarWriting);
                            break;
                        }
                    // Tag 242 is field 30.
                    case 242:
                        {
                            if (this.showSollenixVpnInSettings_ == null)
                            {
                                ShowSollenixVpnInSettings = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                            }
                            input.ReadMessage(ShowSollenixVpnInSettings);
                            break;
                        }
                    case 250:
                        {
                            if (this.showOnStart_ == null)
                            {
                                ShowOnStart = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                            }
                            input.ReadMessage(ShowOnStart);
                            break;
                        }
                    // Tag 258 is field 32, the largest case. Any larger tag falls to the default
                    // branch and is kept as unknown.
                    case 258:
                        {
                            if (this.filterOnServiceStart_ == null)
                            {
                                FilterOnServiceStart = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
                            }
                            input.ReadMessage(FilterOnServiceStart);
                            break;
                        }
                }
            }
        }
    }

    #endregion
}
