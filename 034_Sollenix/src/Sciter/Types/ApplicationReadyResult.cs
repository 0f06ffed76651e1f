using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using Sollenix.Commons.Mapping;
using SolleNix.Utils.Base.Logging;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace SolleNix.Sciter.Types
{
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class ApplicationReadyResult : IMessage<ApplicationReadyResult>, IEquatable<ApplicationReadyResult>, IDeepCloneable<ApplicationReadyResult>, IBufferMessage
    {
        [CreatesMappingFor(typeof(ApplicationReadyResult))]
        public static void CreateMapping() { }

        private static readonly MessageParser<ApplicationReadyResult> _parser = new MessageParser<ApplicationReadyResult>(() => new ApplicationReadyResult());
        private UnknownFieldSet _unknownFields;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<ApplicationReadyResult> Parser { get { return _parser; } }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor
        {
            get { return ApplicationStartupReflection.Descriptor.MessageTypes[0]; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public ApplicationReadyResult()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public ApplicationReadyResult(ApplicationReadyResult other) : this()
        {
            status_ = other.status_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public ApplicationReadyResult Clone()
        {
            return new ApplicationReadyResult(this);
        }

        public const int StatusFieldNumber = 1;
        private ApplicationReadyStatus status_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public ApplicationReadyStatus Status
        {
            get { return status_; }
            set { status_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as ApplicationReadyResult);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(ApplicationReadyResult other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (Status != other.Status) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (Status != default(ApplicationReadyStatus)) hash ^= Status.GetHashCode();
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
            if (Status != default(ApplicationReadyStatus))
            {
                output.WriteRawTag(8);
                output.WriteEnum((int)Status);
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
            if (Status != default(ApplicationReadyStatus))
            {
                size += 1 + CodedOutputStream.ComputeEnumSize((int)Status);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(ApplicationReadyResult other)
        {
            if (other == null)
            {
                return;
            }
            if (other.Status != default(ApplicationReadyStatus))
            {
                Status = other.Status;
            }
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
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8:
                        Status = (ApplicationReadyStatus)input.ReadEnum();
                        break;
                }
            }
        }
    }
}
