using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.Serialization;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace Sollenix.Service.Models
{
    [DebuggerDisplay("{ToString(),nq}")]
    [DataContract]
    public sealed class HideRefererSettings : IMessage<HideRefererSettings>, IMessage, IEquatable<HideRefererSettings>, IDeepCloneable<HideRefererSettings>, IBufferMessage
    {
        private static readonly MessageParser<HideRefererSettings> parser = new MessageParser<HideRefererSettings>(() => new HideRefererSettings());

        private static readonly string CustomReferrerDefaultValue = ka.ou.e();

        private UnknownFieldSet unknownFields;

        public const int RemoveReferrerFromThirdPartyRequestsFieldNumber = 1;

        private bool removeReferrerFromThirdPartyRequests;

        public const int CustomReferrerFieldNumber = 2;

        private string customReferrer;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<HideRefererSettings> Parser => parser;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor => TrackingProtectionSettingsReflection.Descriptor.MessageTypes[10];

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public HideRefererSettings()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public HideRefererSettings(HideRefererSettings other)
            : this()
        {
            removeReferrerFromThirdPartyRequests = other.removeReferrerFromThirdPartyRequests;
            customReferrer = other.customReferrer;
            unknownFields = UnknownFieldSet.Clone(other.unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public HideRefererSettings Clone()
        {
            return new HideRefererSettings(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public bool RemoveReferrerFromThirdPartyRequests
        {
            get
            {
                return removeReferrerFromThirdPartyRequests;
            }
            set
            {
                removeReferrerFromThirdPartyRequests = value;
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public string CustomReferrer
        {
            get
            {
                return customReferrer ?? CustomReferrerDefaultValue;
            }
            set
            {
                customReferrer = ProtoPreconditions.CheckNotNull(value, ka.ou.F());
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool HasCustomReferrer => customReferrer != null;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void ClearCustomReferrer()
        {
            customReferrer = null;
        }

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
            if (other == this)
            {
                return true;
            }
            if (RemoveReferrerFromThirdPartyRequests != other.RemoveReferrerFromThirdPartyRequests)
            {
                return false;
            }
            if (CustomReferrer != other.CustomReferrer)
            {
                return false;
            }
            return object.Equals(unknownFields, other.unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (RemoveReferrerFromThirdPartyRequests)
            {
                hash ^= RemoveReferrerFromThirdPartyRequests.GetHashCode();
            }
            if (HasCustomReferrer)
            {
                hash ^= CustomReferrer.GetHashCode();
            }
            if (unknownFields != null)
            {
                hash ^= unknownFields.GetHashCode();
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
            if (RemoveReferrerFromThirdPartyRequests)
            {
                output.WriteRawTag(8);
                output.WriteBool(RemoveReferrerFromThirdPartyRequests);
            }
            if (HasCustomReferrer)
            {
                output.WriteRawTag(18);
                output.WriteString(CustomReferrer);
            }
            if (unknownFields != null)
            {
                unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (RemoveReferrerFromThirdPartyRequests)
            {
                size += 2;
            }
            if (HasCustomReferrer)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(CustomReferrer);
            }
            if (unknownFields != null)
            {
                size += unknownFields.CalculateSize();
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
            if (other.RemoveReferrerFromThirdPartyRequests)
            {
                RemoveReferrerFromThirdPartyRequests = other.RemoveReferrerFromThirdPartyRequests;
            }
            if (other.HasCustomReferrer)
            {
                CustomReferrer = other.CustomReferrer;
            }
            unknownFields = UnknownFieldSet.MergeFrom(unknownFields, other.unknownFields);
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
                if ((tag & 7u) == 4)
                {
                    break;
                }
                switch (tag)
                {
                    default:
                        unknownFields = UnknownFieldSet.MergeFieldFrom(unknownFields, ref input);
                        break;
                    case 8u:
                        RemoveReferrerFromThirdPartyRequests = input.ReadBool();
                        break;
                    case 18u:
                        CustomReferrer = input.ReadString();
                        break;
                }
            }
        }
    }
}
