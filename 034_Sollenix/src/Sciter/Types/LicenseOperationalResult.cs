/*
 * Protocol Buffers message that pairs an optional OperationResult (field 1) with an optional
 * License (field 2) and keeps any fields it does not recognise. Parsing enters through Parser or
 * MergeFrom(CodedInputStream) and reaches InternalMergeFrom. Serialising enters through WriteTo
 * and reaches InternalWriteTo. CalculateSize must report exactly the bytes InternalWriteTo emits,
 * because an enclosing message writes this one behind a length prefix. A null sub-message means
 * the field is absent: it is skipped when writing, sizing and hashing, and parsing or merging
 * creates it on demand. The schema comes from LicenseReflection, where this type is message index
 * 1.
 */
namespace SolleNix.Sciter.Types
{
    using pb = global::Google.Protobuf;
    using pbc = global::Google.Protobuf.Collections;
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;

    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class LicenseOperationalResult : pb::IMessage<LicenseOperationalResult>, pb::IBufferMessage
    {
        /// <summary>
        /// Holds fields whose tags InternalMergeFrom does not decode, so WriteTo re-emits them and
        /// Equals and GetHashCode include them; it stays null until the first such field arrives.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<LicenseOperationalResult> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor
        {
            // Index 1 must match this type's position in the GeneratedClrTypeInfo array built by
            // LicenseReflection; the first access runs that class's static constructor.
            get { return global::SolleNix.Sciter.Types.LicenseReflection.Descriptor.MessageTypes[1]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public LicenseOperationalResult()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public LicenseOperationalResult(LicenseOperationalResult other) : this()
        {
            // Deep copy: nested messages are cloned so later edits to the copy never reach the
            // source, and a null field stays null.
            operationResult_ = other.operationResult_ != null ? other.operationResult_.Clone() : null;
            license_ = other.license_ != null ? other.license_.Clone() : null;
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public LicenseOperationalResult Clone()
        {
            return new LicenseOperationalResult(this);
        }

        public const int OperationResultFieldNumber = 1;
        private global::SolleNix.Sciter.Types.OperationResult operationResult_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public OperationResult OperationResult
        {
            get { return operationResult_; }
            set
            {
                // There is no null check, so assigning null makes the field absent; it is then
                // left out of the output, the size and the hash.
                operationResult_ = value;
            }
        }

        public const int LicenseFieldNumber = 2;
        private global::SolleNix.Sciter.Types.License license_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public License License
        {
            get { return license_; }
            set
            {
                license_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as LicenseOperationalResult);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(LicenseOperationalResult other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // Nested messages compare by value through their own Equals. Two nulls are equal, but
            // null against an empty instance is not.
            if (!object.Equals(OperationResult, other.OperationResult)) return false;
            if (!object.Equals(License, other.License)) return false;
            return object.Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            // Starts at 1 and XORs in only the parts that are present, so an instance with no
            // fields and no unknown data hashes to 1; Equal messages give equal hashes.
            int hash = 1;
            if (operationResult_ != null) hash ^= OperationResult.GetHashCode();
            if (license_ != null) hash ^= License.GetHashCode();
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
            // WriteRawMessage routes to InternalWriteTo below.
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            if (operationResult_ != null)
            {
                // Tag 10 is (1 << 3) | 2: field 1 with wire type 2, length-delimited. WriteMessage
                // then writes the body's length followed by the body.
                output.WriteRawTag(10);
                output.WriteMessage(OperationResult);
            }
            if (license_ != null)
            {
                // Tag 18 is (2 << 3) | 2: field 2, length-delimited.
                output.WriteRawTag(18);
                output.WriteMessage(License);
            }
            if (_unknownFields != null)
            {
                // Unknown fields are emitted after the known ones, so re-serialising keeps data
                // this type cannot interpret.
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (operationResult_ != null)
            {
                // One byte for tag 10, which fits in a single varint byte, plus
                // ComputeMessageSize, which counts both the length prefix and the nested body.
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(OperationResult);
            }
            if (license_ != null)
            {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(License);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(LicenseOperationalResult other)
        {
            // A null source leaves this instance unchanged.
            if (other == null)
            {
                return;
            }
            if (other.operationResult_ != null)
            {
                // The sub-message is merged field by field into the existing instance rather than
                // replaced; a new one is created only when this side has none.
                if (operationResult_ == null)
                {
                    OperationResult = new global::SolleNix.Sciter.Types.OperationResult();
                }
                OperationResult.MergeFrom(other.OperationResult);
            }
            if (other.license_ != null)
            {
                if (license_ == null)
                {
                    License = new global::SolleNix.Sciter.Types.License();
                }
                License.MergeFrom(other.License);
            }
            // Unknown fields from other are added to this instance's set.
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
            // ReadTag returns 0 at the end of the input or of the current length limit, which ends
            // the loop for a nested message.
            while ((tag = input.ReadTag()) != 0)
            {
                // The low three bits of a tag hold the wire type, and 4 marks an end-group, so
                // control returns to the caller that opened the group.
                if ((tag & 7) == 4)
                {
                    // Abort on any end group tag.
                    return;
                }
                switch (tag)
                {
                    default:
                        // Any tag other than 10 or 18 goes to the unknown set instead of failing.
                        // This includes field 1 or 2 sent with another wire type.
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10: {
                        // If field 1 appears more than once in the input, later copies merge into
                        // the instance already read, just as MergeFrom does.
                        if (operationResult_ == null)
                        {
                            OperationResult = new global::SolleNix.Sciter.Types.OperationResult();
                        }
                        input.ReadMessage(OperationResult);
                        break;
                    }
                    case 18: {
                        if (license_ == null)
                        {
                            License = new global::SolleNix.Sciter.Types.License();
                        }
                        input.ReadMessage(License);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Parser builds an empty instance with this factory and then merges the input into it.
        /// </summary>
        private static readonly pb::MessageParser<LicenseOperationalResult> _parser = new pb::MessageParser<LicenseOperationalResult>(() => new LicenseOperationalResult());
    }
}
