/*
 * Holds two user-agent settings, a flag and an optional custom string, as a protobuf message that
 * can be copied, compared, merged, and read from or written to the binary wire format. Writing
 * runs WriteTo, then InternalWriteTo. Reading runs MergeFrom(CodedInputStream), then
 * InternalMergeFrom. Both go through the library's raw-message helpers, and CalculateSize must
 * count exactly the bytes InternalWriteTo emits. The flag reaches the wire only when true. The
 * string is tracked by presence: a null backing field means unset. Fields the parser does not
 * recognize are kept in _unknownFields and written back out, so a round trip preserves them.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using System.Diagnostics;
using System.Runtime.Serialization;
using Sollenix.Commons;
using Sollenix.Commons.Contracts;

namespace Sollenix.Service.Models
{
    /// <summary>
    ///     HideUserAgentSettings
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    [DataContract]
    public sealed class HideUserAgentSettings : global::Google.Protobuf.IMessage<HideUserAgentSettings>, global::Google.Protobuf.IBufferMessage
    {
        /// <summary>
        /// Shared parser whose factory gives each parse a fresh empty instance to merge the input
        /// into.
        /// </summary>
        [DebuggerNonUserCode] [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static global::Google.Protobuf.MessageParser<HideUserAgentSettings> Parser { get; } =
            new global::Google.Protobuf.MessageParser<HideUserAgentSettings>(() => new HideUserAgentSettings());

        /// <summary>
        /// Wire fields that no case in InternalMergeFrom handles. Stays null until one is read or
        /// merged in, and is written after the known fields.
        /// </summary>
        private global::Google.Protobuf.UnknownFieldSet _unknownFields;

        /// <summary>
        /// Picks this message by its position in the descriptor's message list, so the index has to
        /// follow the order of messages in that descriptor.
        /// </summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor => 
	        TrackingProtectionSettingsReflection.Descriptor.MessageTypes[11];

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public HideUserAgentSettings()
        {
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public HideUserAgentSettings(HideUserAgentSettings other) : this()
        {
            // Copies the backing field rather than the getter, so an unset string stays unset in
            // the copy instead of becoming the default value.
            hideUserAgent_ = other.hideUserAgent_;
            customUserAgent_ = other.customUserAgent_;
            // The unknown-field set is cloned, so merging more unknown fields into the copy later
            // does not touch the source.
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public HideUserAgentSettings Clone()
        {
            return new HideUserAgentSettings(this);
        }

        /// <summary>Field number for the "HideUserAgent" field.</summary>
        public const int HideUserAgentFieldNumber = 1;

        private bool hideUserAgent_;

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [DataMember]
        public bool HideUserAgent
        {
            get => hideUserAgent_;
            set => hideUserAgent_ = value;
        }

        /// <summary>Field number for the "CustomUserAgent" field.</summary>
        public const int CustomUserAgentFieldNumber = 2;

        private static readonly string CustomUserAgentDefaultValue = "";

        /// <summary>
        /// Null means unset. Any non-null value, even one equal to the default, counts as present
        /// and is serialized.
        /// </summary>
        private string customUserAgent_;

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [DataMember]
        public string CustomUserAgent
        {
            // Never returns null: an unset field reads as the default value, so HasCustomUserAgent
            // is the only way to tell unset from set.
            get => customUserAgent_ ?? CustomUserAgentDefaultValue;
            // Null is rejected with an exception. ClearCustomUserAgent is the way to unset the
            // field.
            set => customUserAgent_ = ProtoPreconditions.CheckNotNull(value, nameof(value));
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasCustomUserAgent => customUserAgent_ != null;

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearCustomUserAgent()
        {
            customUserAgent_ = null;
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as HideUserAgentSettings);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(HideUserAgentSettings other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(other, this)) return true;
            if (HideUserAgent != other.HideUserAgent) return false;
            // Goes through the getter, so this compares values, not presence.
            if (CustomUserAgent != other.CustomUserAgent) return false;
            // Static object.Equals covers the cases where one or both unknown-field sets are null.
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            // Starts at 1 and XORs in the hash of each field that would be serialized, so a field
            // left at its default adds nothing.
            var hash = 1;
            if (HideUserAgent != false) hash ^= HideUserAgent.GetHashCode();
            if (HasCustomUserAgent) hash ^= CustomUserAgent.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }

            return hash;
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString()
        {
            // JSON text for diagnostics. The DebuggerDisplay attribute on the class shows this
            // string.
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(global::Google.Protobuf.CodedOutputStream output)
        {
            // The library wraps the stream in a write context and calls InternalWriteTo below.
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void global::Google.Protobuf.IBufferMessage.InternalWriteTo(ref global::Google.Protobuf.WriteContext output)
        {
            // A false flag writes nothing, so readers see the default.
            if (HideUserAgent != false)
            {
                // Tag 8 is field 1 with wire type 0 (varint): (1 << 3) | 0 = 8.
                output.WriteRawTag(8);
                output.WriteBool(HideUserAgent);
            }

            if (HasCustomUserAgent)
            {
                // Tag 18 is field 2 with wire type 2 (length-delimited): (2 << 3) | 2 = 18. A
                // length prefix and the UTF-8 bytes follow.
                output.WriteRawTag(18);
                output.WriteString(CustomUserAgent);
            }

            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            var size = 0;
            if (HideUserAgent != false)
            {
                // One byte for tag 8 plus one byte for the varint 1 that encodes true.
                size += 1 + 1;
            }

            if (HasCustomUserAgent)
            {
                // One tag byte plus the length prefix and UTF-8 bytes. For example, "abc" gives 1
                // + (1 + 3) = 5.
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeStringSize(CustomUserAgent);
            }

            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }

            return size;
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(HideUserAgentSettings other)
        {
            if (ReferenceEquals(other, null))
            {
                return;
            }

            // Only a true flag is copied, so a merge can set the flag but never reset it to false.
            if (other.HideUserAgent != false)
            {
                HideUserAgent = other.HideUserAgent;
            }

            // A present string replaces this one even when it holds the default value. An unset
            // string leaves this one alone.
            if (other.HasCustomUserAgent)
            {
                CustomUserAgent = other.CustomUserAgent;
            }

            // Adds other's unknown fields to this instance's set, creating the set if this one was
            // null.
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(global::Google.Protobuf.CodedInputStream input)
        {
            // The library wraps the stream in a parse context and calls InternalMergeFrom below.
            // Fields missing from the input keep their current values.
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void global::Google.Protobuf.IBufferMessage.InternalMergeFrom(ref global::Google.Protobuf.ParseContext input)
        {
            uint tag;
            // ReadTag returns 0 at the end of input or at the end of this message's length limit,
            // which ends the loop.
            while ((tag = input.ReadTag()) != 0)
            {
                // The low three bits hold the wire type, and 4 marks the end of a group, so
                // reading stops there.
                if ((tag & 7) == 4)
                {
                    // Abort on any end group tag.
                    return;
                }

                switch (tag)
                {
                    default:
                        // Any tag not matched below, including field 1 or 2 sent with another wire
                        // type, is kept as an unknown field instead of being dropped.
                        _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8:
                    {
                        HideUserAgent = input.ReadBool();
                        break;
                    }
                    case 18:
                    {
                        // If tag 18 appears more than once, the last occurrence wins.
                        CustomUserAgent = input.ReadString();
                        break;
                    }
                }
            }
        }
    }
}
