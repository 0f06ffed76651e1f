using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

using Sollenix.Global.Model.Protobuf;

using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

using SolleNix.Utils.Annotations;

using SolleNix.Utils.Base.Logging;

namespace Sollenix.Global.Model.Protobuf
{
    [DebuggerDisplay("{ToString(),nq}")]
    [DataContract]
    public sealed class TrackingProtectionSettingsPreset : IMessage<TrackingProtectionSettingsPreset>, IEquatable<TrackingProtectionSettingsPreset>, IDeepCloneable<TrackingProtectionSettingsPreset>, IBufferMessage
    {
        /// <summary>
        /// Default TTL for first party cookie is 7 days, up to 10080 minutes (see https://tools.ietf.org/html/rfc6265.html#section-4.1.2.2)
        /// </summary>
        public static Int32 DefaultFirstPartyCookiesTtlMin { get; set; } = 10080;

        /// <summary>
        /// Default TTL for third party cookie is 7 days, up to 10080 minutes (see https://tools.ietf.org/html/rfc6265.html#section-4.1.2.2)
        /// </summary>
        public static Int32 DefaultThirdPartyCookiesTtlMin { get; set; } = 10080;

        /// <summary>
        /// Default value of hidden ip address
        /// </summary>
        public static String DefaultHiddenIp { get; set; } = "216.58.205.227";

        /// <summary>
        /// The default size of one fragment of the ClientHello splitting.
        /// </summary>
        public static UInt32 DefaultClientHelloSplitFragmentSize { get; set; } = 20;

        /// <summary>
        /// The default size of one fragment of the HTTP splitting.
        /// </summary>
        public static UInt32 DefaultHttpSplitFragmentSize { get; set; } = 20;

        /// <summary>
        /// Default value of the HTTP space juggling enabled flag.
        /// </summary>
        public static Boolean DefaultHttpSpaceJugglingEnabled { get; set; } = false;

        /// <summary>
        /// Default value of the Client Hello split strategy.
        /// </summary>
        public static ClientHelloSplitStrategy DefaultClientHelloSplitStrategy { get; set; } = ClientHelloSplitStrategy.SplitPacketAtSpecifiedOffset;

        /// <summary>
        /// Returns tracking protection settings for specific protection level.
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        [CanBeNull]
        public static TrackingProtectionSettingsPreset GetTrackingProtectionSettingsByLevel(TrackingSettingsLevel level)
        {
            if (_cachedSettings.TryGetValue(level, out var trackingProtectionSettingsFunc))
            {
                return trackingProtectionSettingsFunc.Invoke();
            }

            Logger.Warn("[" + nameof(TrackingProtectionSettingsPreset) + "]: Cannot find tracking protection settings for level: {0}", level);

            return default;
        }

        private static TrackingProtectionSettingsPreset GetStandardTrackingSettings()
        {
            var settings = new TrackingProtectionSettingsPreset
            {
                BlockTrackers = true,
                SendDoNotTrackHeader = true,
                RemoveXClientDataHeader = true,
                DisableThirdPartyCache = false,
                BlockWebRtc = false,
                BlockBrowserPushApi = false,
                BlockBrowserLocationApi = false,
                StripUrl = false,
                HideSearchQueries = false,
                BlockThirdPartyAuthorization = false,
                HideRefererSettings = new HideRefererSettings
                {
                    RemoveReferrerFromThirdPartyRequests = false,
                    CustomReferrer = string.Empty
                },
                HideUserAgentSettings = new HideUserAgentSettings
                {
                    HideUserAgent = false,
                    CustomUserAgent = string.Empty
                },
                MaskIpAddressSettings = new MaskIpAddressSettings
                {
                    HideIp = false,
                    CustomIp = DefaultHiddenIp
                },
                AntiDpiConfiguration = new AntiDpiConfiguration
                {
                    Enabled = false,
                    ClientHelloSplitFragmentSize = DefaultClientHelloSplitFragmentSize,
                    ClientHelloSplitStrategy = DefaultClientHelloSplitStrategy,
                    HttpSplitFragmentSize = DefaultHttpSplitFragmentSize,
                    HttpSpaceJuggling = DefaultHttpSpaceJugglingEnabled
                },
                SelfDestructionOfThirdPartyCookiesSettings = new SelfDestructionOfThirdPartyCookiesSettings
                {
                    BlockThirdPartyCookiesPeriodMin = DefaultThirdPartyCookiesTtlMin,
                    BlockThirdPartyCookies = false
                },
                SelfDestructionOfFirstPartyCookiesSettings = new SelfDestructionOfFirstPartyCookiesSettings
                {
                    BlockFirstPartyCookiesPeriodMin = DefaultFirstPartyCookiesTtlMin,
                    BlockFirstPartyCookies = false
                },
                DisableWindowsTelemetry = true,
                TurnOffAdvertisingId = true,
                DisableWindowsDefender = false,
                DisableWapPushMessageRoutingService = false,
                // Turns off the system level Recall.
                DisableWindowsRecall = true,
            };

            return settings;
        }

        private static TrackingProtectionSettingsPreset GetExtremeTrackingSettings()
        {
            var settings = GetHighTrackingProtectionPreset();
            settings.BlockWebRtc = true;
            settings.BlockBrowserPushApi = true;
            settings.BlockBrowserLocationApi = true;
            settings.HideUserAgentSettings.HideUserAgent = true;
            settings.HideRefererSettings.RemoveReferrerFromThirdPartyRequests = true;
            settings.DisableWindowsDefender = true;
            settings.DisableWapPushMessageRoutingService = true;

            return settings;
        }

        private static TrackingProtectionSettingsPreset GetHighTrackingProtectionPreset()
        {
            var settings = GetStandardTrackingSettings();
            settings.HideSearchQueries = true;
            settings.SelfDestructionOfThirdPartyCookiesSettings.BlockThirdPartyCookies = true;
            settings.StripUrl = true;

            return settings;
        }

        static readonly Dictionary<TrackingSettingsLevel, Func<TrackingProtectionSettingsPreset>> _cachedSettings = new()
        {
            { TrackingSettingsLevel.Standard, GetStandardTrackingSettings },
            { TrackingSettingsLevel.High, GetHighTrackingProtectionPreset },
            { TrackingSettingsLevel.Extreme, GetExtremeTrackingSettings }
        };

        private static readonly MessageParser<TrackingProtectionSettingsPreset> _parser =
            new MessageParser<TrackingProtectionSettingsPreset>(() => new TrackingProtectionSettingsPreset());

        private UnknownFieldSet _unknownFields;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<TrackingProtectionSettingsPreset> Parser
        {
            get { return _parser; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor
        {
            get { return TrackingProtectionSettingsReflection.Descriptor.MessageTypes[1]; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public TrackingProtectionSettingsPreset()
        {
            OnConstruction();
        }

        private void OnConstruction()
        {
            HideRefererSettings = new HideRefererSettings();
            HideUserAgentSettings = new HideUserAgentSettings();
            MaskIpAddressSettings = new MaskIpAddressSettings();
            AntiDpiConfiguration = new AntiDpiConfiguration();
            SelfDestructionOfThirdPartyCookiesSettings = new SelfDestructionOfThirdPartyCookiesSettings();
            SelfDestructionOfFirstPartyCookiesSettings = new SelfDestructionOfFirstPartyCookiesSettings();
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public TrackingProtectionSettingsPreset(TrackingProtectionSettingsPreset other) : this()
        {
            hideSearchQueries_ = other.hideSearchQueries_;
            sendDoNotTrackHeader_ = other.sendDoNotTrackHeader_;
            stripUrl_ = other.stripUrl_;
            selfDestructionOfThirdPartyCookiesSettings_ = other.selfDestructionOfThirdPartyCookiesSettings_ != null
                ? other.selfDestructionOfThirdPartyCookiesSettings_.Clone()
                : null;
            selfDestructionOfFirstPartyCookiesSettings_ = other.selfDestructionOfFirstPartyCookiesSettings_ != null
                ? other.selfDestructionOfFirstPartyCookiesSettings_.Clone()
                : null;
            disableThirdPartyCache_ = other.disableThirdPartyCache_;
            blockThirdPartyAuthorization_ = other.blockThirdPartyAuthorization_;
            blockWebRtc_ = other.blockWebRtc_;
            blockBrowserPushApi_ = other.blockBrowserPushApi_;
            blockBrowserLocationApi_ = other.blockBrowserLocationApi_;
            hideRefererSettings_ = other.hideRefererSettings_ != null ? other.hideRefererSettings_.Clone() : null;
            hideUserAgentSettings_ = other.hideUserAgentSettings_ != null ? other.hideUserAgentSettings_.Clone() : null;
            maskIpAddressSettings_ = other.maskIpAddressSettings_ != null ? other.maskIpAddressSettings_.Clone() : null;
            antiDpiConfiguration_ = other.antiDpiConfiguration_ != null ? other.antiDpiConfiguration_.Clone() : null;
            disableWindowsTelemetry_ = other.disableWindowsTelemetry_;
            turnOffAdvertisingId_ = other.turnOffAdvertisingId_;
            disableWindowsDefender_ = other.disableWindowsDefender_;
            disableWapPushMessageRoutingService_ = other.disableWapPushMessageRoutingService_;
            removeXClientDataHeader_ = other.removeXClientDataHeader_;
            blockTrackers_ = other.blockTrackers_;
            disableWindowsRecall_ = other.disableWindowsRecall_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public TrackingProtectionSettingsPreset Clone()
        {
            return new TrackingProtectionSettingsPreset(this);
        }

        public const int HideSearchQueriesFieldNumber = 1;
        private bool hideSearchQueries_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public bool HideSearchQueries
        {
            get { return hideSearchQueries_; }
            set { hideSearchQueries_ = value; }
        }

        public const int SendDoNotTrackHeaderFieldNumber = 2;
        private bool sendDoNotTrackHeader_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public bool SendDoNotTrackHeader
        {
            get { return sendDoNotTrackHeader_; }
            set { sendDoNotTrackHeader_ = value; }
        }

        public const int StripUrlFieldNumber = 3;
        private bool stripUrl_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public bool StripUrl
        {
            get { return stripUrl_; }
            set { stripUrl_ = value; }
        }

        public const int SelfDestructionOfThirdPartyCookiesSettingsFieldNumber = 4;
        private SelfDestructionOfThirdPartyCookiesSettings selfDestructionOfThirdPartyCookiesSettings_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public SelfDestructionOfThirdPartyCookiesSettings SelfDestructionOfThirdPartyCookiesSettings
        {
            get { return selfDestructionOfThirdPartyCookiesSettings_; }
            set { selfDestructionOfThirdPartyCookiesSettings_ = value; }
        }

        public const int SelfDestructionOfFirstPartyCookiesSettingsFieldNumber = 5;
        private SelfDestructionOfFirstPartyCookiesSettings selfDestructionOfFirstPartyCookiesSettings_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public SelfDestructionOfFirstPartyCookiesSettings SelfDestructionOfFirstPartyCookiesSettings
        {
            get { return selfDestructionOfFirstPartyCookiesSettings_; }
            set { selfDestructionOfFirstPartyCookiesSettings_ = value; }
        }

        public const int DisableThirdPartyCacheFieldNumber = 6;
        private bool disableThirdPartyCache_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public bool DisableThirdPartyCache
        {
            get { return disableThirdPartyCache_; }
            set { disableThirdPartyCache_ = value; }
        }

        public const int BlockThirdPartyAuthorizationFieldNumber = 7;
        private bool blockThirdPartyAuthorization_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public bool BlockThirdPartyAuthorization
        {
            get { return blockThirdPartyAuthorization_; }
            set { blockThirdPartyAuthorization_ = value; }
        }

        public const int BlockWebRtcFieldNumber = 8;
        private bool blockWebRtc_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public bool BlockWebRtc
        {
            get { return blockWebRtc_; }
            set { blockWebRtc_ = value; }
        }

        public const int BlockBrowserPushApiFieldNumber = 9;
        private bool blockBrowserPushApi_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public bool BlockBrowserPushApi
        {
            get { return blockBrowserPushApi_; }
            set { blockBrowserPushApi_ = value; }
        }

        public const int BlockBrowserLocationApiFieldNumber = 10;
        private bool blockBrowserLocationApi_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public bool BlockBrowserLocationApi
        {
            get { return blockBrowserLocationApi_; }
            set { blockBrowserLocationApi_ = value; }
        }

        public const int HideRefererSettingsFieldNumber = 11;
        private HideRefererSettings hideRefererSettings_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public HideRefererSettings HideRefererSettings
        {
            get { return hideRefererSettings_; }
            set { hideRefererSettings_ = value; }
        }

        public const int HideUserAgentSettingsFieldNumber = 12;
        private HideUserAgentSettings hideUserAgentSettings_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public HideUserAgentSettings HideUserAgentSettings
        {
            get { return hideUserAgentSettings_; }
            set { hideUserAgentSettings_ = value; }
        }

        public const int MaskIpAddressSettingsFieldNumber = 13;
        private MaskIpAddressSettings maskIpAddressSettings_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public MaskIpAddressSettings MaskIpAddressSettings
        {
            get { return maskIpAddressSettings_; }
            set { maskIpAddressSettings_ = value; }
        }

        public const int AntiDpiConfigurationFieldNumber = 14;
        private AntiDpiConfiguration antiDpiConfiguration_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public AntiDpiConfiguration AntiDpiConfiguration
        {
            get { return antiDpiConfiguration_; }
            set { antiDpiConfiguration_ = value; }
        }

        public const int DisableWindowsTelemetryFieldNumber = 15;
        private bool disableWindowsTelemetry_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public bool DisableWindowsTelemetry
        {
            get { return disableWindowsTelemetry_; }
            set { disableWindowsTelemetry_ = value; }
        }

        public const int TurnOffAdvertisingIdFieldNumber = 16;
        private bool turnOffAdvertisingId_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public bool TurnOffAdvertisingId
        {
            get { return turnOffAdvertisingId_; }
            set { turnOffAdvertisingId_ = value; }
        }

        public const int DisableWindowsDefenderFieldNumber = 17;
        private bool disableWindowsDefender_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public bool DisableWindowsDefender
        {
            get { return disableWindowsDefender_; }
            set { disableWindowsDefender_ = value; }
        }

        public const int DisableWapPushMessageRoutingServiceFieldNumber = 18;
        private bool disableWapPushMessageRoutingService_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public bool DisableWapPushMessageRoutingService
        {
            get { return disableWapPushMessageRoutingService_; }
            set { disableWapPushMessageRoutingService_ = value; }
        }

        public const int RemoveXClientDataHeaderFieldNumber = 19;
        private bool removeXClientDataHeader_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public bool RemoveXClientDataHeader
        {
            get { return removeXClientDataHeader_; }
            set { removeXClientDataHeader_ = value; }
        }

        public const int BlockTrackersFieldNumber = 20;
        private bool blockTrackers_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public bool BlockTrackers
        {
            get { return blockTrackers_; }
            set { blockTrackers_ = value; }
        }

        public const int DisableWindowsRecallFieldNumber = 21;
        private bool disableWindowsRecall_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public bool DisableWindowsRecall
        {
            get { return disableWindowsRecall_; }
            set { disableWindowsRecall_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as TrackingProtectionSettingsPreset);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(TrackingProtectionSettingsPreset other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(other, this))
            {
                return true;
            }

            if (HideSearchQueries != other.HideSearchQueries) return false;
            if (SendDoNotTrackHeader != other.SendDoNotTrackHeader) return false;
            if (StripUrl != other.StripUrl) return false;
            if (!object.Equals(SelfDestructionOfThirdPartyCookiesSettings, other.SelfDestructionOfThirdPartyCookiesSettings)) return false;
            if (!object.Equals(SelfDestructionOfFirstPartyCookiesSettings, other.SelfDestructionOfFirstPartyCookiesSettings)) return false;
            if (DisableThirdPartyCache != other.DisableThirdPartyCache) return false;
            if (BlockThirdPartyAuthorization != other.BlockThirdPartyAuthorization) return false;
            if (BlockWebRtc != other.BlockWebRtc) return false;
            if (BlockBrowserPushApi != other.BlockBrowserPushApi) return false;
            if (BlockBrowserLocationApi != other.BlockBrowserLocationApi) return false;
            if (!object.Equals(HideRefererSettings, other.HideRefererSettings)) return false;
            if (!object.Equals(HideUserAgentSettings, other.HideUserAgentSettings)) return false;
            if (!object.Equals(MaskIpAddressSettings, other.MaskIpAddressSettings)) return false;
            if (!object.Equals(AntiDpiConfiguration, other.AntiDpiConfiguration)) return false;
            if (DisableWindowsTelemetry != other.DisableWindowsTelemetry) return false;
            if (TurnOffAdvertisingId != other.TurnOffAdvertisingId) return false;
            if (DisableWindowsDefender != other.DisableWindowsDefender) return false;
            if (DisableWapPushMessageRoutingService != other.DisableWapPushMessageRoutingService) return false;
            if (RemoveXClientDataHeader != other.RemoveXClientDataHeader) return false;
            if (BlockTrackers != other.BlockTrackers) return false;
            if (DisableWindowsRecall != other.DisableWindowsRecall) return false;

            return object.Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (HideSearchQueries) hash ^= HideSearchQueries.GetHashCode();
            if (SendDoNotTrackHeader) hash ^= SendDoNotTrackHeader.GetHashCode();
            if (StripUrl) hash ^= StripUrl.GetHashCode();
            if (selfDestructionOfThirdPartyCookiesSettings_ != null) hash ^= SelfDestructionOfThirdPartyCookiesSettings.GetHashCode();
            if (selfDestructionOfFirstPartyCookiesSettings_ != null) hash ^= SelfDestructionOfFirstPartyCookiesSettings.GetHashCode();
            if (DisableThirdPartyCache) hash ^= DisableThirdPartyCache.GetHashCode();
            if (BlockThirdPartyAuthorization) hash ^= BlockThirdPartyAuthorization.GetHashCode();
            if (BlockWebRtc) hash ^= BlockWebRtc.GetHashCode();
            if (BlockBrowserPushApi) hash ^= BlockBrowserPushApi.GetHashCode();
            if (BlockBrowserLocationApi) hash ^= BlockBrowserLocationApi.GetHashCode();
            if (hideRefererSettings_ != null) hash ^= HideRefererSettings.GetHashCode();
            if (hideUserAgentSettings_ != null) hash ^= HideUserAgentSettings.GetHashCode();
            if (maskIpAddressSettings_ != null) hash ^= MaskIpAddressSettings.GetHashCode();
            if (antiDpiConfiguration_ != null) hash ^= AntiDpiConfiguration.GetHashCode();
            if (DisableWindowsTelemetry) hash ^= DisableWindowsTelemetry.GetHashCode();
            if (TurnOffAdvertisingId) hash ^= TurnOffAdvertisingId.GetHashCode();
            if (DisableWindowsDefender) hash ^= DisableWindowsDefender.GetHashCode();
            if (DisableWapPushMessageRoutingService) hash ^= DisableWapPushMessageRoutingService.GetHashCode();
            if (RemoveXClientDataHeader) hash ^= RemoveXClientDataHeader.GetHashCode();
            if (BlockTrackers) hash ^= BlockTrackers.GetHashCode();
            if (DisableWindowsRecall) hash ^= DisableWindowsRecall.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }

            return hash;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (HideSearchQueries)
            {
                output.WriteRawTag(8);
                output.WriteBool(HideSearchQueries);
            }

            if (SendDoNotTrackHeader)
            {
                output.WriteRawTag(16);
                output.WriteBool(SendDoNotTrackHeader);
            }

            if (StripUrl)
            {
                output.WriteRawTag(24);
                output.WriteBool(StripUrl);
            }

            if (selfDestructionOfThirdPartyCookiesSettings_ != null)
            {
                output.WriteRawTag(34);
                output.WriteMessage(SelfDestructionOfThirdPartyCookiesSettings);
            }

            if (selfDestructionOfFirstPartyCookiesSettings_ != null)
            {
                output.WriteRawTag(42);
                output.WriteMessage(SelfDestructionOfFirstPartyCookiesSettings);
            }

            if (DisableThirdPartyCache)
            {
                output.WriteRawTag(48);
                output.WriteBool(DisableThirdPartyCache);
            }

            if (BlockThirdPartyAuthorization)
            {
                output.WriteRawTag(56);
                output.WriteBool(BlockThirdPartyAuthorization);
            }

            if (BlockWebRtc)
            {
                output.WriteRawTag(64);
                output.WriteBool(BlockWebRtc);
            }

            if (BlockBrowserPushApi)
            {
                output.WriteRawTag(72);
                output.WriteBool(BlockBrowserPushApi);
            }

            if (BlockBrowserLocationApi)
            {
                output.WriteRawTag(80);
                output.WriteBool(BlockBrowserLocationApi);
            }

            if (hideRefererSettings_ != null)
            {
                output.WriteRawTag(90);
                output.WriteMessage(HideRefererSettings);
            }

            if (hideUserAgentSettings_ != null)
            {
                output.WriteRawTag(98);
                output.WriteMessage(HideUserAgentSettings);
            }

            if (maskIpAddressSettings_ != null)
            {
                output.WriteRawTag(106);
                output.WriteMessage(MaskIpAddressSettings);
            }

            if (antiDpiConfiguration_ != null)
            {
                output.WriteRawTag(114);
                output.WriteMessage(AntiDpiConfiguration);
            }

            if (DisableWindowsTelemetry)
            {
                output.WriteRawTag(120);
                output.WriteBool(DisableWindowsTelemetry);
            }

            if (TurnOffAdvertisingId)
            {
                output.WriteRawTag(128, 1);
                output.WriteBool(TurnOffAdvertisingId);
            }

            if (DisableWindowsDefender)
            {
                output.WriteRawTag(136, 1);
                output.WriteBool(DisableWindowsDefender);
            }

            if (DisableWapPushMessageRoutingService)
            {
                output.WriteRawTag(144, 1);
                output.WriteBool(DisableWapPushMessageRoutingService);
            }

            if (RemoveXClientDataHeader)
            {
                output.WriteRawTag(152, 1);
                output.WriteBool(RemoveXClientDataHeader);
            }

            if (BlockTrackers)
            {
                output.WriteRawTag(160, 1);
                output.WriteBool(BlockTrackers);
            }

            if (DisableWindowsRecall)
            {
                output.WriteRawTag(168, 1);
                output.WriteBool(DisableWindowsRecall);
            }

            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (HideSearchQueries) size += 1 + 1;
            if (SendDoNotTrackHeader) size += 1 + 1;
            if (StripUrl) size += 1 + 1;
            if (selfDestructionOfThirdPartyCookiesSettings_ != null)
            {
                size += 1 + CodedOutputStream.ComputeMessageSize(SelfDestructionOfThirdPartyCookiesSettings);
            }

            if (selfDestructionOfFirstPartyCookiesSettings_ != null)
            {
                size += 1 + CodedOutputStream.ComputeMessageSize(SelfDestructionOfFirstPartyCookiesSettings);
            }

            if (DisableThirdPartyCache) size += 1 + 1;
            if (BlockThirdPartyAuthorization) size += 1 + 1;
            if (BlockWebRtc) size += 1 + 1;
            if (BlockBrowserPushApi) size += 1 + 1;
            if (BlockBrowserLocationApi) size += 1 + 1;
            if (hideRefererSettings_ != null)
            {
                size += 1 + CodedOutputStream.ComputeMessageSize(HideRefererSettings);
            }

            if (hideUserAgentSettings_ != null)
            {
                size += 1 + CodedOutputStream.ComputeMessageSize(HideUserAgentSettings);
            }

            if (maskIpAddressSettings_ != null)
            {
                size += 1 + CodedOutputStream.ComputeMessageSize(MaskIpAddressSettings);
            }

            if (antiDpiConfiguration_ != null)
            {
                size += 1 + CodedOutputStream.ComputeMessageSize(AntiDpiConfiguration);
            }

            if (DisableWindowsTelemetry) size += 1 + 1;
            if (TurnOffAdvertisingId) size += 2 + 1;
            if (DisableWindowsDefender) size += 2 + 1;
            if (DisableWapPushMessageRoutingService) size += 2 + 1;
            if (RemoveXClientDataHeader) size += 2 + 1;
            if (BlockTrackers) size += 2 + 1;
            if (DisableWindowsRecall) size += 2 + 1;
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }

            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(TrackingProtectionSettingsPreset other)
        {
            if (other == null)
            {
                return;
            }

            if (other.HideSearchQueries) HideSearchQueries = other.HideSearchQueries;
            if (other.SendDoNotTrackHeader) SendDoNotTrackHeader = other.SendDoNotTrackHeader;
            if (other.StripUrl) StripUrl = other.StripUrl;
            if (other.selfDestructionOfThirdPartyCookiesSettings_ != null)
            {
                if (selfDestructionOfThirdPartyCookiesSettings_ == null)
                {
                    SelfDestructionOfThirdPartyCookiesSettings = new SelfDestructionOfThirdPartyCookiesSettings();
                }

                SelfDestructionOfThirdPartyCookiesSettings.MergeFrom(other.SelfDestructionOfThirdPartyCookiesSettings);
            }

            if (other.selfDestructionOfFirstPartyCookiesSettings_ != null)
            {
                if (selfDestructionOfFirstPartyCookiesSettings_ == null)
                {
                    SelfDestructionOfFirstPartyCookiesSettings = new SelfDestructionOfFirstPartyCookiesSettings();
                }

                SelfDestructionOfFirstPartyCookiesSettings.MergeFrom(other.SelfDestructionOfFirstPartyCookiesSettings);
            }

            if (other.DisableThirdPartyCache) DisableThirdPartyCache = other.DisableThirdPartyCache;
            if (other.BlockThirdPartyAuthorization) BlockThirdPartyAuthorization = other.BlockThirdPartyAuthorization;
            if (other.BlockWebRtc) BlockWebRtc = other.BlockWebRtc;
            if (other.BlockBrowserPushApi) BlockBrowserPushApi = other.BlockBrowserPushApi;
            if (other.BlockBrowserLocationApi) BlockBrowserLocationApi = other.BlockBrowserLocationApi;
            if (other.hideRefererSettings_ != null)
            {
                if (hideRefererSettings_ == null)
                {
                    HideRefererSettings = new HideRefererSettings();
                }

                HideRefererSettings.MergeFrom(other.HideRefererSettings);
            }

            if (other.hideUserAgentSettings_ != null)
            {
                if (hideUserAgentSettings_ == null)
                {
                    HideUserAgentSettings = new HideUserAgentSettings();
                }

                HideUserAgentSettings.MergeFrom(other.HideUserAgentSettings);
            }

            if (other.maskIpAddressSettings_ != null)
            {
                if (maskIpAddressSettings_ == null)
                {
                    MaskIpAddressSettings = new MaskIpAddressSettings();
                }

                MaskIpAddressSettings.MergeFrom(other.MaskIpAddressSettings);
            }

            if (other.antiDpiConfiguration_ != null)
            {
                if (antiDpiConfiguration_ == null)
                {
                    AntiDpiConfiguration = new AntiDpiConfiguration();
                }

                AntiDpiConfiguration.MergeFrom(other.AntiDpiConfiguration);
            }

            if (other.DisableWindowsTelemetry) DisableWindowsTelemetry = other.DisableWindowsTelemetry;
            if (other.TurnOffAdvertisingId) TurnOffAdvertisingId = other.TurnOffAdvertisingId;
            if (other.DisableWindowsDefender) DisableWindowsDefender = other.DisableWindowsDefender;
            if (other.DisableWapPushMessageRoutingService) DisableWapPushMessageRoutingService = other.DisableWapPushMessageRoutingService;
            if (other.RemoveXClientDataHeader) RemoveXClientDataHeader = other.RemoveXClientDataHeader;
            if (other.BlockTrackers) BlockTrackers = other.BlockTrackers;
            if (other.DisableWindowsRecall) DisableWindowsRecall = other.DisableWindowsRecall;
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                if ((tag & 7) == 4)
                {
                    return;
                }

                switch (tag)
                {
                    case 8:
                        HideSearchQueries = input.ReadBool();
                        break;
                    case 16:
                        SendDoNotTrackHeader = input.ReadBool();
                        break;
                    case 24:
                        StripUrl = input.ReadBool();
                        break;
                    case 34:
                        if (selfDestructionOfThirdPartyCookiesSettings_ == null)
                        {
                            SelfDestructionOfThirdPartyCookiesSettings = new SelfDestructionOfThirdPartyCookiesSettings();
                        }

                        input.ReadMessage(SelfDestructionOfThirdPartyCookiesSettings);
                        break;
                    case 42:
                        if (selfDestructionOfFirstPartyCookiesSettings_ == null)
                        {
                            SelfDestructionOfFirstPartyCookiesSettings = new SelfDestructionOfFirstPartyCookiesSettings();
                        }

                        input.ReadMessage(SelfDestructionOfFirstPartyCookiesSettings);
                        break;
                    case 48:
                        DisableThirdPartyCache = input.ReadBool();
                        break;
                    case 56:
                        BlockThirdPartyAuthorization = input.ReadBool();
                        break;
                    case 64:
                        BlockWebRtc = input.ReadBool();
                        break;
                    case 72:
                        BlockBrowserPushApi = input.ReadBool();
                        break;
                    case 80:
                        BlockBrowserLocationApi = input.ReadBool();
                        break;
                    case 90:
                        if (hideRefererSettings_ == null)
                        {
                            HideRefererSettings = new HideRefererSettings();
                        }

                        input.ReadMessage(HideRefererSettings);
                        break;
                    case 98:
                        if (hideUserAgentSettings_ == null)
                        {
                            HideUserAgentSettings = new HideUserAgentSettings();
                        }

                        input.ReadMessage(HideUserAgentSettings);
                        break;
                    case 106:
                        if (maskIpAddressSettings_ == null)
                        {
                            MaskIpAddressSettings = new MaskIpAddressSettings();
                        }

                        input.ReadMessage(MaskIpAddressSettings);
                        break;
                    case 114:
                        if (antiDpiConfiguration_ == null)
                        {
                            AntiDpiConfiguration = new AntiDpiConfiguration();
                        }

                        input.ReadMessage(AntiDpiConfiguration);
                        break;
                    case 120:
                        DisableWindowsTelemetry = input.ReadBool();
                        break;
                    case 128:
                        TurnOffAdvertisingId = input.ReadBool();
                        break;
                    case 136:
                        DisableWindowsDefender = input.ReadBool();
                        break;
                    case 144:
                        DisableWapPushMessageRoutingService = input.ReadBool();
                        break;
                    case 152:
                        RemoveXClientDataHeader = input.ReadBool();
                        break;
                    case 160:
                        BlockTrackers = input.ReadBool();
                        break;
                    case 168:
                        DisableWindowsRecall = input.ReadBool();
                        break;
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }
}
