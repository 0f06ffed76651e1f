/*
 * Protocol Buffers message with an optional Timestamp NextBillDate (field 1), a SubscriptionState
 * enum (field 2) and any unrecognised fields. Following proto3 rules, the enum's Unknown value
 * stands for "not set": it is never written, not counted in CalculateSize or GetHashCode, and not
 * copied by MergeFrom. As a result, a state explicitly set to Unknown cannot be told apart from
 * one never set. Writing goes from WriteTo to InternalWriteTo, and reading goes from
 * MergeFrom(CodedInputStream) or Parser to InternalMergeFrom. The schema is message index 3 in
 * LicenseReflection.
 */
namespace SolleNix.Sciter.Types
{
    using pb = global::Google.Protobuf;
    using pbc = global::Google.Protobuf.Collections;
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;

    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class SubscriptionInfo : pb::IMessage<SubscriptionInfo>, pb::IBufferMessage
    {
        /// <summary>
        /// Holds fields with tags this class does not decode, so they survive a read-write round
        /// trip and count toward equality.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<SubscriptionInfo> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor
        {
            // Index 3 matches this type's fourth position in LicenseReflection's message list.
            get { return global::SolleNix.Sciter.Types.LicenseReflection.Descriptor.MessageTypes[3]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public SubscriptionInfo()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public SubscriptionInfo(SubscriptionInfo other) : this()
        {
            // The Timestamp is cloned so the copy owns its own instance. The enum is a value and
            // is copied directly.
            nextBillDate_ = other.nextBillDate_ != null ? other.nextBillDate_.Clone() : null;
            subscriptionState_ = other.subscriptionState_;
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public SubscriptionInfo Clone()
        {
            return new SubscriptionInfo(this);
        }

        public const int NextBillDateFieldNumber = 1;
        private global::SolleNix.Sciter.Types.Timestamp nextBillDate_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Timestamp NextBillDate
        {
            get { return nextBillDate_; }
            set
            {
                // Null is accepted and means the date is absent, so nothing is written for field
                // 1.
                nextBillDate_ = value;
            }
        }

        public const int SubscriptionStateFieldNumber = 2;
        /// <summary>
        /// Starts at Unknown, the proto3 default, and stays there when field 2 is missing from the
        /// input.
        /// </summary>
        private global::SolleNix.Sciter.Types.SubscriptionState subscriptionState_ = global::SolleNix.Sciter.Types.SubscriptionState.Unknown;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public SubscriptionState SubscriptionState
        {
            get { return subscriptionState_; }
            set
            {
                subscriptionState_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as SubscriptionInfo);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(SubscriptionInfo other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (!object.Equals(NextBillDate, other.NextBillDate)) return false;
            // Enums compare by numeric value, so numbers not named in SubscriptionState still
            // compare correctly.
            if (SubscriptionState != other.SubscriptionState) return false;
            return object.Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (nextBillDate_ != null) hash ^= NextBillDate.GetHashCode();
            // Default fields are skipped, so an all-default message hashes to 1 however it was
            // built, which matches Equals.
            if (SubscriptionState != global::SolleNix.Sciter.Types.SubscriptionState.Unknown) hash ^= SubscriptionState.GetHashCode();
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
            if (nextBillDate_ != null)
            {
                // Tag 10 is (1 << 3) | 2: field 1 as a length-delimited nested message.
                output.WriteRawTag(10);
                output.WriteMessage(NextBillDate);
            }
            if (SubscriptionState != global::SolleNix.Sciter.Types.SubscriptionState.Unknown)
            {
                // Tag 16 is (2 << 3) | 0: field 2 as a varint. A negative enum number is
                // sign-extended and takes 10 bytes.
                output.WriteRawTag(16);
                output.WriteEnum((int) SubscriptionState);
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
            if (nextBillDate_ != null)
            {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(NextBillDate);
            }
            if (SubscriptionState != global::SolleNix.Sciter.Types.SubscriptionState.Unknown)
            {
                // One byte for tag 16 plus the varint length of the value. For example, 0 to 127
                // take 1 byte and 128 to 16383 take 2, so a small state adds 2 bytes in all.
                size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) SubscriptionState);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(SubscriptionInfo other)
        {
            if (other == null)
            {
                return;
            }
            // A present NextBillDate merges into the existing Timestamp field by field instead of
            // replacing it.
            if (other.nextBillDate_ != null)
            {
                if (nextBillDate_ == null)
                {
                    NextBillDate = new global::SolleNix.Sciter.Types.Timestamp();
                }
                NextBillDate.MergeFrom(other.NextBillDate);
            }
            // Only a non-default state overwrites; Unknown in other leaves this value as it is.
            if (other.SubscriptionState != global::SolleNix.Sciter.Types.SubscriptionState.Unknown)
            {
                SubscriptionState = other.SubscriptionState;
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
            // Loops until ReadTag returns 0, which happens at the end of the input or of this
            // nested message's length.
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
                        // Unrecognised tags, including field 1 or 2 with an unexpected wire type,
                        // go to the unknown set.
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10: {
                        if (nextBillDate_ == null)
                        {
                            NextBillDate = new global::SolleNix.Sciter.Types.Timestamp();
                        }
                        // A second field-1 occurrence merges into the Timestamp already read
                        // rather than replacing it.
                        input.ReadMessage(NextBillDate);
                        break;
                    }
                    case 16: {
                        // The cast accepts any number, so a state this code does not name is
                        // stored as is and written back unchanged; repeated occurrences leave the
                        // last value.
                        SubscriptionState = (global::SolleNix.Sciter.Types.SubscriptionState) input.ReadEnum();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Each parse starts from a fresh instance with default values, built by this factory.
        /// </summary>
        private static readonly pb::MessageParser<SubscriptionInfo> _parser = new pb::MessageParser<SubscriptionInfo>(() => new SubscriptionInfo());
    }
}
