/*
 * Wraps a single TrackingSettingsLevel value in a protobuf message so it can be copied, compared,
 * merged, and read from or written to the binary format. The value starts as
 * TrackingSettingsLevel.Unknown, and every method treats that as the default: it is not written,
 * not counted in the size, not hashed, and not copied by a merge. Serialization runs WriteTo, then
 * InternalWriteTo. Parsing runs MergeFrom(CodedInputStream), then InternalMergeFrom. CalculateSize
 * must match what InternalWriteTo writes. Unrecognized fields are kept and written back.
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
    ///     TrackingSettingsLevelValue
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    [DataContract]
    public sealed class TrackingSettingsLevelValue : global::Google.Protobuf.IMessage<TrackingSettingsLevelValue>, global::Google.Protobuf.IBufferMessage
    {
        /// <summary>
        /// Shared parser whose factory creates the empty instance each parse fills in.
        /// </summary>
        [DebuggerNonUserCode] [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static global::Google.Protobuf.MessageParser<TrackingSettingsLevelValue> Parser { get; } =
            new global::Google.Protobuf.MessageParser<TrackingSettingsLevelValue>(() => new TrackingSettingsLevelValue());

        /// <summary>
        /// Fields whose tags InternalMergeFrom does not handle. Null until one is seen.
        /// </summary>
        private global::Google.Protobuf.UnknownFieldSet _unknownFields;

        /// <summary>
        /// Position of this message in the descriptor's message list. It must match that list's
        /// order.
        /// </summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor => TrackingProtectionSettingsReflection.Descriptor.MessageTypes[13];

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TrackingSettingsLevelValue()
        {
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TrackingSettingsLevelValue(TrackingSettingsLevelValue other) : this()
        {
            level_ = other.level_;
            // The unknown-field set is cloned rather than shared, so later merges into the copy
            // leave the source unchanged.
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public TrackingSettingsLevelValue Clone()
        {
            return new TrackingSettingsLevelValue(this);
        }

        /// <summary>Field number for the "Level" field.</summary>
        public const int LevelFieldNumber = 1;

        /// <summary>
        /// Unknown is the starting value and the one every method below treats as "not set".
        /// </summary>
        private TrackingSettingsLevel level_ = TrackingSettingsLevel.Unknown;

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [DataMember]
        public TrackingSettingsLevel Level
        {
            get => level_;
            set => level_ = value;
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as TrackingSettingsLevelValue);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(TrackingSettingsLevelValue other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(other, this)) return true;
            // A plain enum comparison, so two different numeric values never compare equal even if
            // neither has a named member.
            if (Level != other.Level) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            var hash = 1;
            // Unknown adds nothing to the hash, matching how it is skipped on the wire.
            if (Level != TrackingSettingsLevel.Unknown) hash ^= Level.GetHashCode();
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
            // JSON diagnostic text, also shown in the debugger through DebuggerDisplay.
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(global::Google.Protobuf.CodedOutputStream output)
        {
            // The library creates a write context over the stream and calls InternalWriteTo.
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void global::Google.Protobuf.IBufferMessage.InternalWriteTo(ref global::Google.Protobuf.WriteContext output)
        {
            // Unknown is not written, so a reader of the bytes falls back to its own default.
            if (Level != TrackingSettingsLevel.Unknown)
            {
                // Field 1 with varint wire type: (1 << 3) | 0 = 8.
                output.WriteRawTag(8);
                // The enum goes out as its underlying int, encoded as a varint.
                output.WriteEnum((int) Level);
            }

            if (_unknownFields != null)
            {
                // Unknown fields follow the known one, so a round trip keeps them.
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            var size = 0;
            if (Level != TrackingSettingsLevel.Unknown)
            {
                // One tag byte plus the varint size of the number. A value from 0 to 127 takes one
                // byte, giving 2. A negative value is sign-extended to 64 bits and takes ten
                // bytes, giving 11.
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeEnumSize((int) Level);
            }

            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }

            return size;
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(TrackingSettingsLevelValue other)
        {
            if (ReferenceEquals(other, null))
            {
                return;
            }

            // An Unknown level in other never overwrites a level already set here.
            if (other.Level != TrackingSettingsLevel.Unknown)
            {
                Level = other.Level;
            }

            // Appends other's unknown fields, creating this instance's set if it was null.
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(global::Google.Protobuf.CodedInputStream input)
        {
            // The library creates a parse context and calls InternalMergeFrom. The level keeps its
            // value unless the input carries tag 8.
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void global::Google.Protobuf.IBufferMessage.InternalMergeFrom(ref global::Google.Protobuf.ParseContext input)
        {
            uint tag;
            // ReadTag yields 0 when the input or this message's length limit runs out.
            while ((tag = input.ReadTag()) != 0)
            {
                // Wire type 4 in the low three bits is an end-group marker, and reading stops
                // there.
                if ((tag & 7) == 4)
                {
                    // Abort on any end group tag.
                    return;
                }

                switch (tag)
                {
                    default:
                        // Any tag but 8, including field 1 with a non-varint wire type, is saved
                        // as an unknown field.
                        _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8:
                    {
                        // The number is cast without a range check, so a value with no named
                        // member is kept as that number and written back as is. When tag 8
                        // repeats, the last value wins.
                        Level = (TrackingSettingsLevel) input.ReadEnum();
                        break;
                    }
                }
            }
        }
    }
}
