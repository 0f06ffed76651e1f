/*
 * Carries two IP-masking settings, a flag and an optional custom address string, as a protobuf
 * message with copy, equality, merge and binary read/write support. Serialization runs WriteTo,
 * then InternalWriteTo. Parsing runs MergeFrom(CodedInputStream), then InternalMergeFrom.
 * CalculateSize must stay in step with the bytes InternalWriteTo produces. The flag is written
 * only when true, while the string has explicit presence, with null in the backing field meaning
 * unset. Unrecognized wire fields are collected in _unknownFields and re-emitted when the message
 * is written.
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
    ///     MaskIpAddressSettings
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    [DataContract]
    public sealed class MaskIpAddressSettings : global::Google.Protobuf.IMessage<MaskIpAddressSettings>, global::Google.Protobuf.IBufferMessage
    {
        /// <summary>
        /// Static parser. Each parse starts from a new empty instance made by the factory lambda.
        /// </summary>
        [DebuggerNonUserCode] [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static global::Google.Protobuf.MessageParser<MaskIpAddressSettings> Parser { get; } =
            new global::Google.Protobuf.MessageParser<MaskIpAddressSettings>(() => new MaskIpAddressSettings());

        /// <summary>
        /// Holds wire fields with tags not handled in InternalMergeFrom. Null until the first such
        /// field arrives.
        /// </summary>
        private global::Google.Protobuf.UnknownFieldSet _unknownFields;

        /// <summary>
        /// Index into the message list of the descriptor it reads from, so it breaks if that list
        /// is reordered.
        /// </summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor => 
	        TrackingProtectionSettingsReflection.Descriptor.MessageTypes[12];

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public MaskIpAddressSettings()
        {
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public MaskIpAddressSettings(MaskIpAddressSettings other) : this()
        {
            hideIp_ = other.hideIp_;
            // Reading the backing field directly preserves the unset state; the CustomIp getter
            // would turn it into the default value.
            customIp_ = other.customIp_;
            // Cloned so the copy's unknown fields can grow without changing the source's.
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public MaskIpAddressSettings Clone()
        {
            return new MaskIpAddressSettings(this);
        }

        /// <summary>Field number for the "HideIp" field.</summary>
        public const int HideIpFieldNumber = 1;

        private bool hideIp_;

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [DataMember]
        public bool HideIp
        {
            get => hideIp_;
            set => hideIp_ = value;
        }

        /// <summary>Field number for the "CustomIp" field.</summary>
        public const int CustomIpFieldNumber = 2;

        private static readonly string CustomIpDefaultValue = "";

        /// <summary>
        /// Null marks the field as unset. Any non-null value is present and gets written, even when
        /// it equals the default.
        /// </summary>
        private string customIp_;

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [DataMember]
        public string CustomIp
        {
            // Callers always get a non-null string. HasCustomIp reports whether the value was
            // actually set.
            get => customIp_ ?? CustomIpDefaultValue;
            // Null throws. Use ClearCustomIp to return the field to the unset state.
            set => customIp_ = ProtoPreconditions.CheckNotNull(value, nameof(value));
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasCustomIp => customIp_ != null;

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearCustomIp()
        {
            customIp_ = null;
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as MaskIpAddressSettings);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(MaskIpAddressSettings other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(other, this)) return true;
            if (HideIp != other.HideIp) return false;
            // Compares getter values, so presence itself is not part of the comparison.
            if (CustomIp != other.CustomIp) return false;
            // Static object.Equals also handles a null set on either side.
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            // Seeded with 1, then each field that would be serialized XORs in its own hash.
            var hash = 1;
            if (HideIp != false) hash ^= HideIp.GetHashCode();
            if (HasCustomIp) hash ^= CustomIp.GetHashCode();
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
            // JSON diagnostic text, which the DebuggerDisplay attribute shows in the debugger.
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(global::Google.Protobuf.CodedOutputStream output)
        {
            // The library builds a write context over the stream and calls InternalWriteTo.
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void global::Google.Protobuf.IBufferMessage.InternalWriteTo(ref global::Google.Protobuf.WriteContext output)
        {
            // Nothing is written for false, which is the default on the reading side.
            if (HideIp != false)
            {
                // Field 1, varint wire type: (1 << 3) | 0 = 8.
                output.WriteRawTag(8);
                output.WriteBool(HideIp);
            }

            if (HasCustomIp)
            {
                // Field 2, length-delimited wire type: (2 << 3) | 2 = 18, then the byte length and
                // the UTF-8 text.
                output.WriteRawTag(18);
                output.WriteString(CustomIp);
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
            if (HideIp != false)
            {
                // Tag byte 8 plus the single varint byte for true.
                size += 1 + 1;
            }

            if (HasCustomIp)
            {
                // Tag byte plus length prefix plus UTF-8 bytes. For example, a 9-character ASCII
                // string gives 1 + (1 + 9) = 11.
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeStringSize(CustomIp);
            }

            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }

            return size;
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(MaskIpAddressSettings other)
        {
            if (ReferenceEquals(other, null))
            {
                return;
            }

            // A false flag in other is never copied, so merging cannot turn the flag off.
            if (other.HideIp != false)
            {
                HideIp = other.HideIp;
            }

            // Copies the string whenever other has it set, even to the default. Leaves this one
            // unchanged when other's is unset.
            if (other.HasCustomIp)
            {
                CustomIp = other.CustomIp;
            }

            // Combines both unknown-field sets into this instance, creating the set if needed.
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(global::Google.Protobuf.CodedInputStream input)
        {
            // The library builds a parse context and calls InternalMergeFrom. Values absent from
            // the input stay as they were.
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void global::Google.Protobuf.IBufferMessage.InternalMergeFrom(ref global::Google.Protobuf.ParseContext input)
        {
            uint tag;
            // A zero tag means the input or this message's length limit is exhausted.
            while ((tag = input.ReadTag()) != 0)
            {
                // Wire type 4 (end group) in the low three bits ends this message.
                if ((tag & 7) == 4)
                {
                    // Abort on any end group tag.
                    return;
                }

                switch (tag)
                {
                    default:
                        // Unmatched tags, including field 1 or 2 with an unexpected wire type, are
                        // kept for re-serialization.
                        _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8:
                    {
                        HideIp = input.ReadBool();
                        break;
                    }
                    case 18:
                    {
                        // A repeated tag 18 overwrites the earlier value, so the last one counts.
                        CustomIp = input.ReadString();
                        break;
                    }
                }
            }
        }
    }
}
