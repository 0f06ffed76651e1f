using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Sollenix.Service.Models
{
    #region Messages

    [DataContract]
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class Browser : pb::IMessage<Browser>, IEquatable<Browser>, pb::IDeepCloneable<Browser>, pb::IBufferMessage
    {
        private static readonly pb::MessageParser<Browser> _parser = new pb::MessageParser<Browser>(() => new Browser());

        private pb::UnknownFieldSet _unknownFields;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static pb::MessageParser<Browser> Parser
        {
            get { return _parser; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor
        {
            get { return BrowserAssistantSettingsReflection.Descriptor.MessageTypes[1]; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public Browser()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public Browser(Browser other) : this()
        {
            uid_ = other.uid_;
            name_ = other.name_;
            icon_ = other.icon_;
            applicationState_ = other.applicationState_;
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public Browser Clone()
        {
            return new Browser(this);
        }

        /// <summary>Field number for the "uid" field.</summary>
        public const int UidFieldNumber = 1;

        private string uid_ = "";

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public string Uid
        {
            get { return uid_; }
            set { uid_ = pb::ProtoPreconditions.CheckNotNull(value, nameof(value)); }
        }

        /// <summary>Field number for the "name" field.</summary>
        public const int NameFieldNumber = 2;

        private string name_ = "";

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public string Name
        {
            get { return name_; }
            set { name_ = pb::ProtoPreconditions.CheckNotNull(value, nameof(value)); }
        }

        /// <summary>Field number for the "icon" field.</summary>
        public const int IconFieldNumber = 3;

        private string icon_ = "";

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public string Icon
        {
            get { return icon_; }
            set { icon_ = pb::ProtoPreconditions.CheckNotNull(value, nameof(value)); }
        }

        /// <summary>Field number for the "applicationState" field.</summary>
        public const int ApplicationStateFieldNumber = 4;

        private BrowserApplicationState applicationState_ = BrowserApplicationState.Unknown;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public BrowserApplicationState ApplicationState
        {
            get { return applicationState_; }
            set { applicationState_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as Browser);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(Browser other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(other, this))
            {
                return true;
            }

            if (Uid != other.Uid)
            {
                return false;
            }

            if (Name != other.Name)
            {
                return false;
            }

            if (Icon != other.Icon)
            {
                return false;
            }

            if (ApplicationState != other.ApplicationState)
            {
                return false;
            }

            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            var hash = 1;
            if (Uid.Length != 0)
            {
                hash ^= Uid.GetHashCode();
            }

            if (Name.Length != 0)
            {
                hash ^= Name.GetHashCode();
            }

            if (Icon.Length != 0)
            {
                hash ^= Icon.GetHashCode();
            }

            if (ApplicationState != BrowserApplicationState.Unknown)
            {
                hash ^= ApplicationState.GetHashCode();
            }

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
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            if (Uid.Length != 0)
            {
                output.WriteRawTag(10);
                output.WriteString(Uid);
            }

            if (Name.Length != 0)
            {
                output.WriteRawTag(18);
                output.WriteString(Name);
            }

            if (Icon.Length != 0)
            {
                output.WriteRawTag(26);
                output.WriteString(Icon);
            }

            if (ApplicationState != BrowserApplicationState.Unknown)
            {
                output.WriteRawTag(32);
                output.WriteEnum((int)ApplicationState);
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
            var size = 0;
            if (Uid.Length != 0)
            {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(Uid);
            }

            if (Name.Length != 0)
            {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
            }

            if (Icon.Length != 0)
            {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(Icon);
            }

            if (ApplicationState != BrowserApplicationState.Unknown)
            {
                size += 1 + pb::CodedOutputStream.ComputeEnumSize((int)ApplicationState);
            }

            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }

            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(Browser other)
        {
            if (other == null)
            {
                return;
            }

            if (other.Uid.Length != 0)
            {
                Uid = other.Uid;
            }

            if (other.Name.Length != 0)
            {
                Name = other.Name;
            }

            if (other.Icon.Length != 0)
            {
                Icon = other.Icon;
            }

            if (other.ApplicationState != BrowserApplicationState.Unknown)
            {
                ApplicationState = other.ApplicationState;
            }

            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                if ((tag & 7) == 4)
                {
                    // Abort on any end group tag.
                    return;
                }

                switch (tag)
                {
                    default:
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10:
                        {
                            Uid = input.ReadString();
                            break;
                        }

                    case 18:
                        {
                            Name = input.ReadString();
                            break;
                        }

                    case 26:
                        {
                            Icon = input.ReadString();
                            break;
                        }

                    case 32:
                        {
                            ApplicationState = (BrowserApplicationState)input.ReadEnum();
                            break;
                        }
                }
            }
        }
    }

    #endregion Messages
}
