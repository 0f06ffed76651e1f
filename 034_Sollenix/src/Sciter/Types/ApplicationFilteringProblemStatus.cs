/*
 * Holds two optional problem reports, one for routing and one for filtering, as a protobuf message
 * whose fields 1 and 2 each carry a nested ProblemInfo. Reading enters through Parser or
 * MergeFrom(CodedInputStream), which pass control to InternalMergeFrom. Writing enters through
 * WriteTo, which passes control to InternalWriteTo, and CalculateSize has to predict the exact
 * length of that output. A null field means the problem is absent, so every method tests the
 * backing field for null before touching it. Tags the class does not recognise are kept in
 * _unknownFields, so they survive a read-then-write round trip.
 */
using System;
using Google.Protobuf;
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace SolleNix.Sciter.Types
{
    /// <summary>
    /// In the debugger, an instance shows the JSON text from ToString instead of the type name.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class ApplicationFilteringProblemStatus : IMessage<ApplicationFilteringProblemStatus>, IEquatable<ApplicationFilteringProblemStatus>, pb::IBufferMessage {
        /// <summary>
        /// A single parser is shared by all callers. Its factory builds a new empty instance for
        /// each parse, so parsed messages never share state.
        /// </summary>
        private static readonly pb::MessageParser<ApplicationFilteringProblemStatus> _parser = new pb::MessageParser<ApplicationFilteringProblemStatus>(() => new ApplicationFilteringProblemStatus());
        /// <summary>
        /// Stays null until an unrecognised tag is read or another message's unknown fields are
        /// merged in. Every use checks for null first.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<ApplicationFilteringProblemStatus> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
            // Reads entry 4 of the message types in AppsManagementReflection.Descriptor, which
            // supplies this type's reflection and JSON metadata.
            get { return AppsManagementReflection.Descriptor.MessageTypes[4]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ApplicationFilteringProblemStatus() {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ApplicationFilteringProblemStatus(ApplicationFilteringProblemStatus other) : this() {
            // Nested messages are cloned, not shared, so later changes to the copy's RouteProblem
            // leave the original untouched. A null stays null.
            routeProblem_ = other.routeProblem_ != null ? other.routeProblem_.Clone() : null;
            filterProblem_ = other.filterProblem_ != null ? other.filterProblem_.Clone() : null;
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ApplicationFilteringProblemStatus Clone() {
            return new ApplicationFilteringProblemStatus(this);
        }

        public const int RouteProblemFieldNumber = 1;
        private ProblemInfo routeProblem_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ProblemInfo RouteProblem {
            get { return routeProblem_; }
            set {
                routeProblem_ = value;
            }
        }

        public const int FilterProblemFieldNumber = 2;
        private ProblemInfo filterProblem_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ProblemInfo FilterProblem {
            get { return filterProblem_; }
            set {
                filterProblem_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
            return Equals(other as ApplicationFilteringProblemStatus);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(ApplicationFilteringProblemStatus other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            // object.Equals treats two nulls as equal and one null as unequal. When both are
            // present it uses ProblemInfo's own value comparison.
            if (!object.Equals(RouteProblem, other.RouteProblem)) return false;
            if (!object.Equals(FilterProblem, other.FilterProblem)) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            int hash = 1;
            // XOR of the parts that are present. An absent problem adds nothing, so equal messages
            // produce equal hashes.
            if (routeProblem_ != null) hash ^= RouteProblem.GetHashCode();
            if (filterProblem_ != null) hash ^= FilterProblem.GetHashCode();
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
            if (routeProblem_ != null) {
                // Tag 10 is field 1 shifted left by three bits with wire type 2
                // (length-delimited): (1 << 3) | 2. WriteMessage then writes the nested length
                // followed by the nested bytes.
                output.WriteRawTag(10);
                output.WriteMessage(RouteProblem);
            }
            if (filterProblem_ != null) {
                // Tag 18 is (2 << 3) | 2, which marks field 2 as length-delimited.
                output.WriteRawTag(18);
                output.WriteMessage(FilterProblem);
            }
            // Unknown fields are written last, after the known fields in ascending field order.
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
            int size = 0;
            if (routeProblem_ != null) {
                // One byte for the tag, since 10 and 18 each fit in a single varint byte.
                // ComputeMessageSize adds the length prefix and the nested body.
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(RouteProblem);
            }
            if (filterProblem_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(FilterProblem);
            }
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(ApplicationFilteringProblemStatus other) {
            if (other == null) {
                return;
            }
            // Merging is deep. When both sides have a RouteProblem, the nested fields of other are
            // merged into the existing instance instead of replacing it. A null in other leaves
            // this side unchanged.
            if (other.routeProblem_ != null) {
                if (routeProblem_ == null) {
                    RouteProblem = new global::SolleNix.Sciter.Types.ProblemInfo();
                }
                RouteProblem.MergeFrom(other.RouteProblem);
            }
            if (other.filterProblem_ != null) {
                if (filterProblem_ == null) {
                    FilterProblem = new global::SolleNix.Sciter.Types.ProblemInfo();
                }
                FilterProblem.MergeFrom(other.FilterProblem);
            }
            // MergeFrom returns the combined set, which may be a new object, so the result must be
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
            // ReadTag returns 0 at the end of the input or at the end of the current length limit,
            // and that ends the loop.
            while ((tag = input.ReadTag()) != 0) {
            // The low three bits of a tag are the wire type, and 4 marks the end of a group.
            // Returning here hands control back to whoever is reading the enclosing group.
            if ((tag & 7) == 4) {
              // Abort on any end group tag.
              return;
            }
            switch(tag) {
                default:
                  // Unrecognised tags are stored, not dropped, and InternalWriteTo writes them
                  // back out. This includes field 1 or 2 arriving with an unexpected wire type.
                  _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                  break;
                case 10: {
                  // If field 1 appears more than once in the input, later occurrences merge into
                  // the same instance instead of replacing it. This follows protobuf's rule for
                  // repeated message fields.
                  if (routeProblem_ == null) {
                    RouteProblem = new global::SolleNix.Sciter.Types.ProblemInfo();
                  }
                  input.ReadMessage(RouteProblem);
                  break;
                }
                case 18: {
                  if (filterProblem_ == null) {
                    FilterProblem = new global::SolleNix.Sciter.Types.ProblemInfo();
                  }
                  input.ReadMessage(FilterProblem);
                  break;
                }
              }
            }
        }

    }
}
