/*
 * Holds one optional text field, IssueUrl, as a protobuf message with field 1, and serves as the
 * type of both fields of ApplicationFilteringProblemStatus. Presence is tracked explicitly: a null
 * issueUrl_ means unset, and HasIssueUrl reports that state. Because the setter refuses null,
 * ClearIssueUrl is the way back to unset. Writing, sizing and hashing are keyed on HasIssueUrl, so
 * a value that was set is serialized even if it equals IssueUrlDefaultValue. Parsing runs through
 * InternalMergeFrom and keeps unknown tags in _unknownFields for round trips.
 */
using System;
using Google.Protobuf;
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace SolleNix.Sciter.Types
{
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class ProblemInfo : IMessage<ProblemInfo>, IEquatable<ProblemInfo>, pb::IBufferMessage
    {
        /// <summary>
        /// A single parser is shared by all callers. Each parse gets a new instance from the
        /// factory.
        /// </summary>
        private static readonly pb::MessageParser<ProblemInfo> _parser = new pb::MessageParser<ProblemInfo>(() => new ProblemInfo());
        /// <summary>
        /// The IssueUrl getter returns this value when nothing is stored, so callers never receive
        /// null.
        /// </summary>
        private static readonly string IssueUrlDefaultValue = "";
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<ProblemInfo> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
            // Reads entry 5 of the message types in AppsManagementReflection.Descriptor.
            get { return AppsManagementReflection.Descriptor.MessageTypes[5]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ProblemInfo() {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ProblemInfo(ProblemInfo other) : this() {
            // Strings are immutable, so the copy and the original can share the same reference
            // safely.
            issueUrl_ = other.issueUrl_;
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ProblemInfo Clone() {
            return new ProblemInfo(this);
        }

        public const int IssueUrlFieldNumber = 1;
        private string issueUrl_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "Type refers to Protocol Buffer type not to the BCL type")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string IssueUrl {
            // The getter hides the unset state. Use HasIssueUrl to tell an unset field from a
            // stored value.
            get { return issueUrl_ ?? IssueUrlDefaultValue; }
            set {
                // CheckNotNull throws ArgumentNullException on null, so assigning null cannot
                // silently unset the field.
                issueUrl_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasIssueUrl {
            get { return issueUrl_ != null; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearIssueUrl() {
            issueUrl_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
            return Equals(other as ProblemInfo);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(ProblemInfo other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            // Compares through the getter using string ==, which compares characters rather than
            // references.
            if (IssueUrl != other.IssueUrl) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            int hash = 1;
            // The text contributes to the hash only when it is present.
            if (HasIssueUrl) hash ^= IssueUrl.GetHashCode();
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
            if (HasIssueUrl) {
                // Tag 10 is (1 << 3) | 2, which marks field 1 as length-delimited. WriteString
                // writes the UTF-8 byte length and then the bytes.
                output.WriteRawTag(10);
                output.WriteString(IssueUrl);
            }
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
            int size = 0;
            if (HasIssueUrl) {
                // One tag byte plus ComputeStringSize, which counts the varint length prefix and
                // the UTF-8 bytes. For example, a 5-character ASCII value gives 1 + 1 + 5 = 7.
                size += 1 + pb::CodedOutputStream.ComputeStringSize(IssueUrl);
            }
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(ProblemInfo other) {
            if (other == null) {
                return;
            }
            // Only a present value is copied, and it replaces the current text rather than being
            // appended to it.
            if (other.HasIssueUrl) {
                IssueUrl = other.IssueUrl;
            }
            // MergeFrom returns the combined set, which may be a new object, so the result is
            // stored back.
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
            // The loop ends when ReadTag returns 0 at the end of the input or of the current
            // length limit.
            while ((tag = input.ReadTag()) != 0) {
            // Wire type 4 in the low three bits ends a group, so control goes back to the
            // enclosing reader.
            if ((tag & 7) == 4) {
              // Abort on any end group tag.
              return;
            }
            switch(tag) {
                default:
                  // Any other tag, including field 1 with a wire type other than 2, is kept and
                  // rewritten by InternalWriteTo.
                  _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                  break;
                case 10: {
                  // Assigning through the setter marks the field present. If field 1 repeats in
                  // the input, the last occurrence wins.
                  IssueUrl = input.ReadString();
                  break;
                }
              }
            }
        }

    }
}
