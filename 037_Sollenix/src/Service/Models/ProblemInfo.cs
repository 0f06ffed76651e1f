/*
 * Holds a protobuf message with one optional string field, issue_url, whose presence is tracked
 * separately from its value, and implements its binary encoding, decoding, cloning, merging and
 * equality. A null backing field means "not set": the getter then returns an empty string,
 * HasIssueUrl is false and nothing is written. An explicitly set empty string, by contrast, is
 * written. Serialization flows from WriteTo to InternalWriteTo and parsing from
 * MergeFrom(CodedInputStream) to InternalMergeFrom, with unrecognized fields kept in
 * _unknownFields.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Sollenix.Service.Models {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  [global::System.Runtime.Serialization.DataContract]
  public sealed partial class ProblemInfo : pb::IMessage<ProblemInfo>
      , pb::IBufferMessage
      {
    private static readonly pb::MessageParser<ProblemInfo> _parser = new pb::MessageParser<ProblemInfo>(() => new ProblemInfo());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCode]
    public static pb::MessageParser<ProblemInfo> Parser { get { return _parser; } }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCode]
    public static pbr::MessageDescriptor Descriptor {
      // Index 4 must match this message's position in the AppsManagementReflection file
      // descriptor.
      get { return global::Sollenix.Service.Models.AppsManagementReflection.Descriptor.MessageTypes[4]; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCode]
    public ProblemInfo() {
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCode]
    public ProblemInfo(ProblemInfo other) : this() {
      // Copies the raw backing field, so an unset (null) value stays unset in the copy rather than
      // becoming an empty string.
      issueUrl_ = other.issueUrl_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCode]
    public ProblemInfo Clone() {
      return new ProblemInfo(this);
    }

    /// <summary>Field number for the "issue_url" field.</summary>
    public const int IssueUrlFieldNumber = 1;
    private static readonly string IssueUrlDefaultValue = "";
    /// <summary>
    /// Null means unset; there is no initializer, so new instances start without the field.
    /// </summary>
    private string issueUrl_;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Runtime.Serialization.DataMember]
    public string IssueUrl {
      // Reads fall back to the empty default, so IssueUrl never returns null, even when unset.
      get { return issueUrl_ ?? IssueUrlDefaultValue; }
      set {
        // Null is rejected here; use ClearIssueUrl to unset the field.
        issueUrl_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "issue_url" field is set</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCode]
    public bool HasIssueUrl {
      get { return issueUrl_ != null; }
    }
    /// <summary>Clears the value of the "issue_url" field</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCode]
    public void ClearIssueUrl() {
      // Returns the field to unset, after which HasIssueUrl is false and serialization leaves it
      // out.
      issueUrl_ = null;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      return Equals(other as ProblemInfo);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(ProblemInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares through the getter, so an unset field and a set empty string both read as "".
      if (IssueUrl != other.IssueUrl) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      int hash = 1;
      // Hashes the value only when the field is set; an unset field leaves the hash at its
      // starting value of 1 before unknown fields are added.
      if (HasIssueUrl) hash ^= IssueUrl.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCode]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCode]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCode]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Presence, not length, decides output: a set empty string still writes tag 10 and a zero
      // length, which is two bytes.
      if (HasIssueUrl) {
        output.WriteRawTag(10);
        output.WriteString(IssueUrl);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      int size = 0;
      if (HasIssueUrl) {
        // A tag byte plus the length prefix plus the UTF-8 bytes; for "x" that is 1 + 1 + 1 = 3.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(IssueUrl);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(ProblemInfo other) {
      if (other == null) {
        return;
      }
      // Copies whenever other has the field set, even to an empty string, so a set-but-empty value
      // overwrites this one.
      if (other.HasIssueUrl) {
        IssueUrl = other.IssueUrl;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCode]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 is an end-group marker, so parsing stops and returns to the caller.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Goes through the setter, so any parsed value, even an empty one, marks the field as
            // set.
            IssueUrl = input.ReadString();
            break;
          }
        }
      }
    }
  }
}

#endregion
