/*
 * Carries three on/off switches (route traffic, filter traffic and filter HTTPS) as a protobuf
 * message with bool fields 1, 2 and 3. Parser and MergeFrom(CodedInputStream) lead into
 * InternalMergeFrom, and WriteTo leads into InternalWriteTo. CalculateSize must agree byte for
 * byte with what InternalWriteTo emits. A false value is treated as absent everywhere: it is not
 * written, not hashed and not copied by MergeFrom. As a result, an unset field and a field set to
 * false cannot be told apart. Unknown tags read from input are held in _unknownFields and written
 * back unchanged.
 */
using System;
using SolleNix.Sciter.Types;
using Google.Protobuf;
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace SolleNix.Sciter.Types
{
    /// <summary>
    /// In the debugger, an instance shows the JSON text from ToString instead of the type name.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class ApplicationFilteringStatus : IMessage<ApplicationFilteringStatus>, IEquatable<ApplicationFilteringStatus>, pb::IBufferMessage {
        /// <summary>
        /// A single parser is shared by all callers. Its factory creates a new empty instance for
        /// each parse.
        /// </summary>
        private static readonly pb::MessageParser<ApplicationFilteringStatus> _parser = new pb::MessageParser<ApplicationFilteringStatus>(() => new ApplicationFilteringStatus());
        /// <summary>
        /// Stays null until unknown tags are read or merged in, so every use checks for null.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<ApplicationFilteringStatus> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
            // Reads entry 3 of the message types in AppsManagementReflection.Descriptor, which
            // supplies this type's reflection and JSON metadata.
            get { return AppsManagementReflection.Descriptor.MessageTypes[3]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ApplicationFilteringStatus() {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ApplicationFilteringStatus(ApplicationFilteringStatus other) : this() {
            // Bools are value types and are copied directly. Only the unknown-field set needs a
            // clone of its own.
            routeTraffic_ = other.routeTraffic_;
            filterTraffic_ = other.filterTraffic_;
            filterHttps_ = other.filterHttps_;
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ApplicationFilteringStatus Clone() {
            return new ApplicationFilteringStatus(this);
        }

        public const int RouteTrafficFieldNumber = 1;
        private bool routeTraffic_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool", Justification = "Type refers to Protocol Buffer type not to the BCL type")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool RouteTraffic {
            get { return routeTraffic_; }
            set {
                routeTraffic_ = value;
            }
        }

        public const int FilterTrafficFieldNumber = 2;
        private bool filterTraffic_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool", Justification = "Type refers to Protocol Buffer type not to the BCL type")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool FilterTraffic {
            get { return filterTraffic_; }
            set {
                filterTraffic_ = value;
            }
        }

        public const int FilterHttpsFieldNumber = 3;
        private bool filterHttps_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool", Justification = "Type refers to Protocol Buffer type not to the BCL type")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool FilterHttps {
            get { return filterHttps_; }
            set {
                filterHttps_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
            return Equals(other as ApplicationFilteringStatus);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(ApplicationFilteringStatus other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            // Fields are compared in field order, and the first mismatch returns false before
            // unknown fields are checked.
            if (RouteTraffic != other.RouteTraffic) return false;
            if (FilterTraffic != other.FilterTraffic) return false;
            if (FilterHttps != other.FilterHttps) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            int hash = 1;
            // Only true values are mixed into the hash, matching InternalWriteTo, which also skips
            // false. Equal messages therefore hash alike.
            if (RouteTraffic != false) hash ^= RouteTraffic.GetHashCode();
            if (FilterTraffic != false) hash ^= FilterTraffic.GetHashCode();
            if (FilterHttps != false) hash ^= FilterHttps.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
            if (RouteTraffic != false) {
                // Tag 8 is (1 << 3) | 0, which marks field 1 with wire type 0 (varint). WriteBool
                // then writes the value as a one-byte varint.
                output.WriteRawTag(8);
                output.WriteBool(RouteTraffic);
            }
            if (FilterTraffic != false) {
                // Tag 16 is (2 << 3) | 0, which marks field 2 as a varint.
                output.WriteRawTag(16);
                output.WriteBool(FilterTraffic);
            }
            if (FilterHttps != false) {
                // Tag 24 is (3 << 3) | 0, which marks field 3 as a varint.
                output.WriteRawTag(24);
                output.WriteBool(FilterHttps);
            }
            // Unknown fields are appended after the three known fields.
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
            int size = 0;
            if (RouteTraffic != false) {
                // A true bool always costs two bytes: one tag byte and one varint byte for the
                // value. With all three true and no unknown fields the size is 6. With all false
                // it is 0, and the resulting empty message is still valid input for
                // InternalMergeFrom.
                size += 1 + 1;
            }
            if (FilterTraffic != false) {
                size += 1 + 1;
            }
            if (FilterHttps != false) {
                size += 1 + 1;
            }
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(ApplicationFilteringStatus other) {
            if (other == null) {
                return;
            }
            // Only true values are copied, so merging can turn a switch on but never off. If this
            // instance has RouteTraffic true and other has it false, it stays true.
            if (other.RouteTraffic != false) {
                RouteTraffic = other.RouteTraffic;
            }
            if (other.FilterTraffic != false) {
                FilterTraffic = other.FilterTraffic;
            }
            if (other.FilterHttps != false) {
                FilterHttps = other.FilterHttps;
            }
            // MergeFrom returns the combined set, which may be a new object, so the result is
            // assigned back.
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
            uint tag;
            // ReadTag returns 0 when the input or the current length limit is used up, which ends
            // the loop.
            while ((tag = input.ReadTag()) != 0) {
            // Wire type 4 in the low three bits marks the end of a group. Returning here leaves
            // the rest of the stream to the enclosing reader.
            if ((tag & 7) == 4) {
              // Abort on any end group tag.
              return;
            }
            switch(tag) {
                default:
                  // Any other tag, including fields 1 to 3 arriving with a non-varint wire type,
                  // is kept so that it can be written back out.
                  _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                  break;
                case 8: {
                  // If a field number repeats in the input, each read overwrites the last one, so
                  // the final occurrence wins.
                  RouteTraffic = input.ReadBool();
                  break;
                }
                case 16: {
                  FilterTraffic = input.ReadBool();
                  break;
                }
                case 24: {
                  FilterHttps = input.ReadBool();
                  break;
                }
              }
            }
        }

    }
}
