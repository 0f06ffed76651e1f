using System.Diagnostics;
using System.CodeDom.Compiler;
using Google.Protobuf;

namespace SolleNix.Sciter.Types
{
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class SelfDestructionOfFirstPartyCookiesSettings : IMessage<SelfDestructionOfFirstPartyCookiesSettings>, System.IEquatable<SelfDestructionOfFirstPartyCookiesSettings>, IDeepCloneable<SelfDestructionOfFirstPartyCookiesSettings>, IBufferMessage
    {
        private UnknownFieldSet _unknownFields;

        public const int BlockFirstPartyCookiesFieldNumber = 1;
        private bool blockFirstPartyCookies_;

        public const int BlockFirstPartyCookiesPeriodMinFieldNumber = 2;
        private int blockFirstPartyCookiesPeriodMin_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<SelfDestructionOfFirstPartyCookiesSettings> Parser
        {
            get { return _parser; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static Google.Protobuf.Reflection.MessageDescriptor Descriptor
        {
            get { return TrackingProtectionSettingsReflection.Descriptor.MessageTypes[11]; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        Google.Protobuf.Reflection.MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public SelfDestructionOfFirstPartyCookiesSettings()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public SelfDestructionOfFirstPartyCookiesSettings(SelfDestructionOfFirstPartyCookiesSettings other) : this()
        {
            blockFirstPartyCookies_ = other.blockFirstPartyCookies_;
            blockFirstPartyCookiesPeriodMin_ = other.blockFirstPartyCookiesPeriodMin_;
            _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public SelfDestructionOfFirstPartyCookiesSettings Clone()
        {
            return new SelfDestructionOfFirstPartyCookiesSettings(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool BlockFirstPartyCookies
        {
            get { return blockFirstPartyCookies_; }
            set
            {
                blockFirstPartyCookies_ = value;
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int BlockFirstPartyCookiesPeriodMin
        {
            get { return blockFirstPartyCookiesPeriodMin_; }
            set
            {
                blockFirstPartyCookiesPeriodMin_ = value;
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as SelfDestructionOfFirstPartyCookiesSettings);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(SelfDestructionOfFirstPartyCookiesSettings other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (BlockFirstPartyCookies != other.BlockFirstPartyCookies) return false;
            if (BlockFirstPartyCookiesPeriodMin != other.BlockFirstPartyCookiesPeriodMin) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (BlockFirstPartyCookies != false) hash ^= BlockFirstPartyCookies.GetHashCode();
            if (BlockFirstPartyCookiesPeriodMin != 0) hash ^= BlockFirstPartyCookiesPeriodMin.GetHashCode();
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
        public void WriteTo(Google.Protobuf.CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output)
        {
            if (BlockFirstPartyCookies != false)
            {
                output.WriteRawTag(8);
                output.WriteBool(BlockFirstPartyCookies);
            }
            if (BlockFirstPartyCookiesPeriodMin != 0)
            {
                output.WriteRawTag(16);
                output.WriteInt32(BlockFirstPartyCookiesPeriodMin);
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
            if (BlockFirstPartyCookies != false)
            {
                size += 1 + 1;
            }
            if (BlockFirstPartyCookiesPeriodMin != 0)
            {
                size += 1 + CodedOutputStream.ComputeInt32Size(BlockFirstPartyCookiesPeriodMin);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(SelfDestructionOfFirstPartyCookiesSettings other)
        {
            if (other == null)
            {
                return;
            }
            if (other.BlockFirstPartyCookies != false)
            {
                BlockFirstPartyCookies = other.BlockFirstPartyCookies;
            }
            if (other.BlockFirstPartyCookiesPeriodMin != 0)
            {
                BlockFirstPartyCookiesPeriodMin = other.BlockFirstPartyCookiesPeriodMin;
            }
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(Google.Protobuf.CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
            if ((tag & 7) == 4)
            {
            // Abort on any end group tag.
            return;
            }
            switch(tag) {
            default:
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
            case 8: {
            BlockFirstPartyCookies = input.ReadBool();
            break;
            }
            case 16: {
            BlockFirstPartyCookiesPeriodMin = input.ReadInt32();
            break;
            }
            }
            }
        }

        private static readonly MessageParser<SelfDestructionOfFirstPartyCookiesSettings> _parser = new MessageParser<SelfDestructionOfFirstPartyCookiesSettings>(() => new SelfDestructionOfFirstPartyCookiesSettings());
    }

    /// <summary>
    /// Hide referer settings
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class HideRefererSettings : IMessage<HideRefererSettings>, System.IEquatable<HideRefererSettings>, IDeepCloneable<HideRefererSettings>, IBufferMessage
    {
        private UnknownFieldSet _unknownFields;

        public const int RemoveReferrerFromThirdPartyRequestsFieldNumber = 1;
        private bool removeReferrerFromThirdPartyRequests_;

        public const int CustomReferrerFieldNumber = 2;
        private string customReferrer_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<HideRefererSettings> Parser
        {
            get { return _parser; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static Google.Protobuf.Reflection.MessageDescriptor Descriptor
        {
            get { return TrackingProtectionSettingsReflection.Descriptor.MessageTypes[12]; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        Google.Protobuf.Reflection.MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public HideRefererSettings()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public HideRefererSettings(HideRefererSettings other) : this()
        {
            removeReferrerFromThirdPartyRequests_ = other.removeReferrerFromThirdPartyRequests_;
            customReferrer_ = other.customReferrer_;
            _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public HideRefererSettings Clone()
        {
            return new HideRefererSettings(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool RemoveReferrerFromThirdPartyRequests
        {
            get { return removeReferrerFromThirdPartyRequests_; }
            set
            {
                removeReferrerFromThirdPartyRequests_ = value;
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string CustomReferrer
        {
            get { return customReferrer_ ?? CustomReferrerDefaultValue; }
            set
            {
                customReferrer_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool HasCustomReferrer
        {
            get { return customReferrer_ != null; }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void ClearCustomReferrer()
        {
            customReferrer_ = null;
        }

        private static readonly string CustomReferrerDefaultValue = "";

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as HideRefererSettings);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(HideRefererSettings other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (RemoveReferrerFromThirdPartyRequests != other.RemoveReferrerFromThirdPartyRequests) return false;
            if (CustomReferrer != other.CustomReferrer) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (RemoveReferrerFromThirdPartyRequests != false) hash ^= RemoveReferrerFromThirdPartyRequests.GetHashCode();
            if (HasCustomReferrer) hash ^= CustomReferrer.GetHashCode();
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
        public void WriteTo(Google.Protobuf.CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output)
        {
            if (RemoveReferrerFromThirdPartyRequests != false)
            {
                output.WriteRawTag(8);
                output.WriteBool(RemoveReferrerFromThirdPartyRequests);
            }
            if (HasCustomReferrer)
            {
                output.WriteRawTag(18);
                output.WriteString(CustomReferrer);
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
            if (RemoveReferrerFromThirdPartyRequests != false)
            {
                size += 1 + 1;
            }
            if (HasCustomReferrer)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(CustomReferrer);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(HideRefererSettings other)
        {
            if (other == null)
            {
                return;
            }
            if (other.RemoveReferrerFromThirdPartyRequests != false)
            {
                RemoveReferrerFromThirdPartyRequests = other.RemoveReferrerFromThirdPartyRequests;
            }
            if (other.HasCustomReferrer)
            {
                CustomReferrer = other.CustomReferrer;
            }
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(Google.Protobuf.CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
            if ((tag & 7) == 4)
            {
            // Abort on any end group tag.
            return;
            }
            switch(tag) {
            default:
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
            case 8: {
            RemoveReferrerFromThirdPartyRequests = input.ReadBool();
            break;
            }
            case 18: {
            CustomReferrer = input.ReadString();
            break;
            }
            }
            }
        }

        private static readonly MessageParser<HideRefererSettings> _parser = new MessageParser<HideRefererSettings>(() => new HideRefererSettings());
    }

    /// <summary>
    /// Hide user agent settings
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class HideUserAgentSettings : IMessage<HideUserAgentSettings>, System.IEquatable<HideUserAgentSettings>, IDeepCloneable<HideUserAgentSettings>, IBufferMessage
    {
        private UnknownFieldSet _unknownFields;

        public const int HideUserAgentFieldNumber = 1;
        private bool hideUserAgent_;

        public const int CustomUserAgentFieldNumber = 2;
        private string customUserAgent_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<HideUserAgentSettings> Parser
        {
            get { return _parser; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static Google.Protobuf.Reflection.MessageDescriptor Descriptor
        {
            get { return TrackingProtectionSettingsReflection.Descriptor.MessageTypes[13]; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        Google.Protobuf.Reflection.MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public HideUserAgentSettings()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public HideUserAgentSettings(HideUserAgentSettings other) : this()
        {
            hideUserAgent_ = other.hideUserAgent_;
            customUserAgent_ = other.customUserAgent_;
            _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public HideUserAgentSettings Clone()
        {
            return new HideUserAgentSettings(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool HideUserAgent
        {
            get { return hideUserAgent_; }
            set
            {
                hideUserAgent_ = value;
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string CustomUserAgent
        {
            get { return customUserAgent_ ?? CustomUserAgentDefaultValue; }
            set
            {
                customUserAgent_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool HasCustomUserAgent
        {
            get { return customUserAgent_ != null; }
        }
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void ClearCustomUserAgent()
        {
            customUserAgent_ = null;
        }

        private static readonly string CustomUserAgentDefaultValue = "";

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as HideUserAgentSettings);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(HideUserAgentSettings other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (HideUserAgent != other.HideUserAgent) return false;
            if (CustomUserAgent != other.CustomUserAgent) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (HideUserAgent != false) hash ^= HideUserAgent.GetHashCode();
            if (HasCustomUserAgent) hash ^= CustomUserAgent.GetHashCode();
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
        public void WriteTo(Google.Protobuf.CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output)
        {
            if (HideUserAgent != false)
            {
                output.WriteRawTag(8);
                output.WriteBool(HideUserAgent);
            }
            if (HasCustomUserAgent)
            {
                output.WriteRawTag(18);
                output.WriteString(CustomUserAgent);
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
            if (HideUserAgent != false)
            {
                size += 1 + 1;
            }
            if (HasCustomUserAgent)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(CustomUserAgent);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(HideUserAgentSettings other)
        {
            if (other == null)
            {
                return;
            }
            if (other.HideUserAgent != false)
            {
                HideUserAgent = other.HideUserAgent;
            }
            if (other.HasCustomUserAgent)
            {
                CustomUserAgent = other.CustomUserAgent;
            }
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(Google.Protobuf.CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
            if ((tag & 7) == 4)
            {
            // Abort on any end group tag.
            return;
            }
            switch(tag) {
            default:
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
            case 8: {
            HideUserAgent = input.ReadBool();
            break;
            }
            case 18: {
            CustomUserAgent = input.ReadString();
            break;
            }
            }
            }
        }

        private static readonly MessageParser<HideUserAgentSettings> _parser = new MessageParser<HideUserAgentSettings>(() => new HideUserAgentSettings());
    }
}
