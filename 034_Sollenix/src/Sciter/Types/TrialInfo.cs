/*
 * Protocol Buffers message carrying a TrialType enum (field 1), a TrialStatus enum (field 2), a
 * double LongTrialEndDiscountPercent (field 3) and any unrecognised fields. All three are proto3
 * scalars with no presence tracking. Unknown enums and 0.0 count as unset, so they are skipped
 * when writing, sizing, hashing and merging. Reads enter through Parser or
 * MergeFrom(CodedInputStream) and reach InternalMergeFrom. Writes go through WriteTo to
 * InternalWriteTo, whose output must stay in step with CalculateSize. The schema is message index
 * 2 in LicenseReflection.
 */
namespace SolleNix.Sciter.Types
{
    using pb = global::Google.Protobuf;
    using pbc = global::Google.Protobuf.Collections;
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;

    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class TrialInfo : pb::IMessage<TrialInfo>, pb::IBufferMessage
    {
        /// <summary>
        /// Keeps fields with tags InternalMergeFrom does not handle, so they are re-emitted on
        /// write and included in Equals and GetHashCode.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<TrialInfo> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor
        {
            // Index 2 matches this type's third position in LicenseReflection's message list.
            get { return global::SolleNix.Sciter.Types.LicenseReflection.Descriptor.MessageTypes[2]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TrialInfo()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TrialInfo(TrialInfo other) : this()
        {
            // Every known field is a value type, so plain assignment copies it; only the unknown
            // set needs cloning.
            trialType_ = other.trialType_;
            trialStatus_ = other.trialStatus_;
            longTrialEndDiscountPercent_ = other.longTrialEndDiscountPercent_;
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TrialInfo Clone()
        {
            return new TrialInfo(this);
        }

        public const int TrialTypeFieldNumber = 1;
        private global::SolleNix.Sciter.Types.TrialType trialType_ = global::SolleNix.Sciter.Types.TrialType.Unknown;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TrialType TrialType
        {
            get { return trialType_; }
            set
            {
                trialType_ = value;
            }
        }

        public const int TrialStatusFieldNumber = 2;
        private global::SolleNix.Sciter.Types.TrialStatus trialStatus_ = global::SolleNix.Sciter.Types.TrialStatus.Unknown;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TrialStatus TrialStatus
        {
            get { return trialStatus_; }
            set
            {
                trialStatus_ = value;
            }
        }

        public const int LongTrialEndDiscountPercentFieldNumber = 3;
        /// <summary>
        /// Defaults to 0.0, which the wire format treats as absent.
        /// </summary>
        private double longTrialEndDiscountPercent_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public double LongTrialEndDiscountPercent
        {
            get { return longTrialEndDiscountPercent_; }
            set
            {
                longTrialEndDiscountPercent_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as TrialInfo);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(TrialInfo other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (TrialType != other.TrialType) return false;
            if (TrialStatus != other.TrialStatus) return false;
            // Doubles are compared by bit pattern: two NaNs with identical bits are equal, while
            // 0.0 and -0.0 are not.
            if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(LongTrialEndDiscountPercent, other.LongTrialEndDiscountPercent)) return false;
            return object.Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (TrialType != global::SolleNix.Sciter.Types.TrialType.Unknown) hash ^= TrialType.GetHashCode();
            if (TrialStatus != global::SolleNix.Sciter.Types.TrialStatus.Unknown) hash ^= TrialStatus.GetHashCode();
            // -0.0 == 0D is true, so -0.0, like 0.0, adds nothing to the hash.
            if (LongTrialEndDiscountPercent != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(LongTrialEndDiscountPercent);
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            if (TrialType != global::SolleNix.Sciter.Types.TrialType.Unknown)
            {
                // Tag 8 is (1 << 3) | 0: field 1 as a varint.
                output.WriteRawTag(8);
                output.WriteEnum((int) TrialType);
            }
            if (TrialStatus != global::SolleNix.Sciter.Types.TrialStatus.Unknown)
            {
                // Tag 16 is (2 << 3) | 0: field 2 as a varint.
                output.WriteRawTag(16);
                output.WriteEnum((int) TrialStatus);
            }
            if (LongTrialEndDiscountPercent != 0D)
            {
                // Tag 25 is (3 << 3) | 1: field 3 with wire type 1, a fixed 8-byte little-endian
                // value. NaN is not equal to 0D, so it is written.
                output.WriteRawTag(25);
                output.WriteDouble(LongTrialEndDiscountPercent);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (TrialType != global::SolleNix.Sciter.Types.TrialType.Unknown)
            {
                size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) TrialType);
            }
            if (TrialStatus != global::SolleNix.Sciter.Types.TrialStatus.Unknown)
            {
                // Varint enum sizes: 0 to 127 take one byte, so a typical status adds 2 bytes
                // including the tag.
                size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) TrialStatus);
            }
            if (LongTrialEndDiscountPercent != 0D)
            {
                // One tag byte plus a fixed 8 bytes whatever the value, so a present discount
                // always adds 9.
                size += 1 + 8;
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(TrialInfo other)
        {
            if (other == null)
            {
                return;
            }
            // A field is overwritten only when the source holds a non-default value, so merging an
            // empty TrialInfo changes no known field.
            if (other.TrialType != global::SolleNix.Sciter.Types.TrialType.Unknown)
            {
                TrialType = other.TrialType;
            }
            if (other.TrialStatus != global::SolleNix.Sciter.Types.TrialStatus.Unknown)
            {
                TrialStatus = other.TrialStatus;
            }
            // A discount of 0.0 or -0.0 in other never clears a value already set here.
            if (other.LongTrialEndDiscountPercent != 0D)
            {
                LongTrialEndDiscountPercent = other.LongTrialEndDiscountPercent;
            }
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            // Ends when ReadTag returns 0, at the end of the input or of the enclosing length
            // limit.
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
                        // Tags other than 8, 16 and 25 go to the unknown set. For example, a
                        // discount sent as a varint (tag 24) is kept there rather than read as a
                        // double.
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8: {
                        // Repeated occurrences overwrite, so the last value in the input wins. The
                        // cast keeps enum numbers that have no name.
                        TrialType = (global::SolleNix.Sciter.Types.TrialType) input.ReadEnum();
                        break;
                    }
                    case 16: {
                        TrialStatus = (global::SolleNix.Sciter.Types.TrialStatus) input.ReadEnum();
                        break;
                    }
                    case 25: {
                        // Reads exactly 8 bytes; input that ends early makes ReadDouble throw.
                        LongTrialEndDiscountPercent = input.ReadDouble();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Parser creates each new instance through this factory before merging input into it.
        /// </summary>
        private static readonly pb::MessageParser<TrialInfo> _parser = new pb::MessageParser<TrialInfo>(() => new TrialInfo());
    }
}
