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
    public sealed class SelfDestructionOfThirdPartyCookiesSettings : IMessage<SelfDestructionOfThirdPartyCookiesSettings>, IMessage, IEquatable<SelfDestructionOfThirdPartyCookiesSettings>, IDeepCloneable<SelfDestructionOfThirdPartyCookiesSettings>, IBufferMessage
    {
        private static readonly MessageParser<SelfDestructionOfThirdPartyCookiesSettings> parser = new MessageParser<SelfDestructionOfThirdPartyCookiesSettings>(() => new SelfDestructionOfThirdPartyCookiesSettings());

        private UnknownFieldSet unknownFields;

        public const int BlockThirdPartyCookiesFieldNumber = 1;

        private bool blockThirdPartyCookies;

        public const int BlockThirdPartyCookiesPeriodMinFieldNumber = 2;

        private int blockThirdPartyCookiesPeriodMin;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<SelfDestructionOfThirdPartyCookiesSettings> Parser => parser;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor => TrackingProtectionSettingsReflection.Descriptor.MessageTypes[8];

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public SelfDestructionOfThirdPartyCookiesSettings()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public SelfDestructionOfThirdPartyCookiesSettings(SelfDestructionOfThirdPartyCookiesSettings other)
            : this()
        {
            blockThirdPartyCookies = other.blockThirdPartyCookies;
            blockThirdPartyCookiesPeriodMin = other.blockThirdPartyCookiesPeriodMin;
            unknownFields = UnknownFieldSet.Clone(other.unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public SelfDestructionOfThirdPartyCookiesSettings Clone()
        {
            return new SelfDestructionOfThirdPartyCookiesSettings(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public bool BlockThirdPartyCookies
        {
            get
            {
                return blockThirdPartyCookies;
            }
            set
            {
                blockThirdPartyCookies = value;
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public int BlockThirdPartyCookiesPeriodMin
        {
            get
            {
                return blockThirdPartyCookiesPeriodMin;
            }
            set
            {
                blockThirdPartyCookiesPeriodMin = value;
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as SelfDestructionOfThirdPartyCookiesSettings);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(SelfDestructionOfThirdPartyCookiesSettings other)
        {
            if (other == null)
            {
                return false;
            }
            if (other == this)
            {
                return true;
            }
            if (BlockThirdPartyCookies != other.BlockThirdPartyCookies)
            {
                return false;
            }
            if (BlockThirdPartyCookiesPeriodMin != other.BlockThirdPartyCookiesPeriodMin)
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
            if (BlockThirdPartyCookies)
            {
                hash ^= BlockThirdPartyCookies.GetHashCode();
            }
            if (BlockThirdPartyCookiesPeriodMin != 0)
            {
                hash ^= BlockThirdPartyCookiesPeriodMin.GetHashCode();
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
            if (BlockThirdPartyCookies)
            {
                output.WriteRawTag(8);
                output.WriteBool(BlockThirdPartyCookies);
            }
            if (BlockThirdPartyCookiesPeriodMin != 0)
            {
                output.WriteRawTag(16);
                output.WriteInt32(BlockThirdPartyCookiesPeriodMin);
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
            if (BlockThirdPartyCookies)
            {
                size += 2;
            }
            if (BlockThirdPartyCookiesPeriodMin != 0)
            {
                size += 1 + CodedOutputStream.ComputeInt32Size(BlockThirdPartyCookiesPeriodMin);
            }
            if (unknownFields != null)
            {
                size += unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(SelfDestructionOfThirdPartyCookiesSettings other)
        {
            if (other == null)
            {
                return;
            }
            if (other.BlockThirdPartyCookies)
            {
                BlockThirdPartyCookies = other.BlockThirdPartyCookies;
            }
            if (other.BlockThirdPartyCookiesPeriodMin != 0)
            {
                BlockThirdPartyCookiesPeriodMin = other.BlockThirdPartyCookiesPeriodMin;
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
                        BlockThirdPartyCookies = input.ReadBool();
                        break;
                    case 16u:
                        BlockThirdPartyCookiesPeriodMin = input.ReadInt32();
                        break;
                }
            }
        }
    }
    [DebuggerDisplay("{ToString(),nq}")]
    [DataContract]
    public sealed class SelfDestructionOfFirstPartyCookiesSettings : IMessage<SelfDestructionOfFirstPartyCookiesSettings>, IMessage, IEquatable<SelfDestructionOfFirstPartyCookiesSettings>, IDeepCloneable<SelfDestructionOfFirstPartyCookiesSettings>, IBufferMessage
    {
        private static readonly MessageParser<SelfDestructionOfFirstPartyCookiesSettings> parser = new MessageParser<SelfDestructionOfFirstPartyCookiesSettings>(() => new SelfDestructionOfFirstPartyCookiesSettings());

        private UnknownFieldSet unknownFields;

        public const int BlockFirstPartyCookiesFieldNumber = 1;

        private bool blockFirstPartyCookies;

        public const int BlockFirstPartyCookiesPeriodMinFieldNumber = 2;

        private int blockFirstPartyCookiesPeriodMin;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<SelfDestructionOfFirstPartyCookiesSettings> Parser => parser;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor => TrackingProtectionSettingsReflection.Descriptor.MessageTypes[9];

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public SelfDestructionOfFirstPartyCookiesSettings()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public SelfDestructionOfFirstPartyCookiesSettings(SelfDestructionOfFirstPartyCookiesSettings other)
            : this()
        {
            blockFirstPartyCookies = other.blockFirstPartyCookies;
            blockFirstPartyCookiesPeriodMin = other.blockFirstPartyCookiesPeriodMin;
            unknownFields = UnknownFieldSet.Clone(other.unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public SelfDestructionOfFirstPartyCookiesSettings Clone()
        {
            return new SelfDestructionOfFirstPartyCookiesSettings(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public bool BlockFirstPartyCookies
        {
            get
            {
                return blockFirstPartyCookies;
            }
            set
            {
                blockFirstPartyCookies = value;
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public int BlockFirstPartyCookiesPeriodMin
        {
            get
            {
                return blockFirstPartyCookiesPeriodMin;
            }
            set
            {
                blockFirstPartyCookiesPeriodMin = value;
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
            if (other == this)
            {
                return true;
            }
            if (BlockFirstPartyCookies != other.BlockFirstPartyCookies)
            {
                return false;
            }
            if (BlockFirstPartyCookiesPeriodMin != other.BlockFirstPartyCookiesPeriodMin)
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
            if (BlockFirstPartyCookies)
            {
                hash ^= BlockFirstPartyCookies.GetHashCode();
            }
            if (BlockFirstPartyCookiesPeriodMin != 0)
            {
                hash ^= BlockFirstPartyCookiesPeriodMin.GetHashCode();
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
            if (BlockFirstPartyCookies)
            {
                output.WriteRawTag(8);
                output.WriteBool(BlockFirstPartyCookies);
            }
            if (BlockFirstPartyCookiesPeriodMin != 0)
            {
                output.WriteRawTag(16);
                output.WriteInt32(BlockFirstPartyCookiesPeriodMin);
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
            if (BlockFirstPartyCookies)
            {
                size += 2;
            }
            if (BlockFirstPartyCookiesPeriodMin != 0)
            {
                size += 1 + CodedOutputStream.ComputeInt32Size(BlockFirstPartyCookiesPeriodMin);
            }
            if (unknownFields != null)
            {
                size += unknownFields.CalculateSize();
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
            if (other.BlockFirstPartyCookies)
            {
                BlockFirstPartyCookies = other.BlockFirstPartyCookies;
            }
            if (other.BlockFirstPartyCookiesPeriodMin != 0)
            {
                BlockFirstPartyCookiesPeriodMin = other.BlockFirstPartyCookiesPeriodMin;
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
                        BlockFirstPartyCookies = input.ReadBool();
                        break;
                    case 16u:
                        BlockFirstPartyCookiesPeriodMin = input.ReadInt32();
                        break;
                }
            }
        }
    }
}
