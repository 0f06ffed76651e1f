/*
 * Holds a protobuf message with a string Uid and a repeated list of Browser messages, and
 * implements its binary encoding, decoding, cloning, merging and equality. Writing goes from
 * WriteTo into InternalWriteTo, and reading goes from MergeFrom(CodedInputStream) into
 * InternalMergeFrom; both are driven by tag 10 for Uid and tag 18 for each Browser. Besides the
 * Browsers field, BrowsersProxy offers a List copy for data-contract serialization, while
 * Newtonsoft JSON sees only Browsers. Fields the schema doesn't know are kept in _unknownFields
 * and written back out.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using System.Linq;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Sollenix.Service.Models {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  [global::System.Runtime.Serialization.DataContract]
  public sealed partial class BrowsersList : pb::IMessage<BrowsersList>
      , pb::IBufferMessage
      {
    /// <summary>
    /// One parser is shared by all callers, and each parse creates a fresh instance through the
    /// parameterless constructor.
    /// </summary>
    private static readonly pb::MessageParser<BrowsersList> _parser = new pb::MessageParser<BrowsersList>(() => new BrowsersList());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCode]
    public static pb::MessageParser<BrowsersList> Parser { get { return _parser; } }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCode]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 matches the position at which BrowserAssistantSettingsReflection registers
      // BrowsersList.
      get { return global::Sollenix.Service.Models.BrowserAssistantSettingsReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCode]
    public BrowsersList() {
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCode]
    public BrowsersList(BrowsersList other) : this() {
      uid_ = other.uid_;
      browsers_ = other.browsers_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCode]
    public BrowsersList Clone() {
      return new BrowsersList(this);
    }

    /// <summary>Field number for the "UID" field.</summary>
    public const int UidFieldNumber = 1;
    /// <summary>
    /// Starts as empty rather than null, and the setter rejects null, so Uid stays non-null and the
    /// Length checks below hold.
    /// </summary>
    private string uid_ = "";
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Runtime.Serialization.DataMember]
    public string Uid {
      get { return uid_; }
      set {
        uid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "Browsers" field.</summary>
    public const int BrowsersFieldNumber = 2;
    /// <summary>
    /// Codec for field 2 with wire type 2 (length-delimited): tag 18 is (2 &lt;&lt; 3) | 2.
    /// </summary>
    private static readonly pb::FieldCodec<global::Sollenix.Service.Models.Browser> _repeated_browsers_codec
        = pb::FieldCodec.ForMessage(18, global::Sollenix.Service.Models.Browser.Parser);
    private pbc::RepeatedField<global::Sollenix.Service.Models.Browser> browsers_ =
        new pbc::RepeatedField<global::Sollenix.Service.Models.Browser>();
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCode]
    private void EnsureInitialized()
    {   if(browsers_!=null) return;
            browsers_=new pbc::RepeatedField<Browser>();
    }

    [global::System.Runtime.Serialization.DataMember]
    [Newtonsoft.Json.JsonIgnore]
    public scg::List<global::Sollenix.Service.Models.Browser> BrowsersProxy
    {
        // Returns a new List on each call via ToList, so adding to the returned list doesn't
        // change the message; assign BrowsersProxy to change it.
        get { EnsureInitialized(); return browsers_.ToList(); }
        set
        {
            EnsureInitialized();
            // The setter replaces rather than appends: existing entries are cleared before the new
            // ones are added.
            browsers_.Clear();
            browsers_.AddRange(value);
        }
    }

    /// <summary>
    /// Read-only, so callers change the contents in place instead of swapping the list object; JSON
    /// names it "Browsers".
    /// </summary>
    [Newtonsoft.Json.JsonPropertyAttribute("Browsers")]
    public pbc::RepeatedField<global::Sollenix.Service.Models.Browser> Browsers {
      get { return browsers_; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      return Equals(other as BrowsersList);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(BrowsersList other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Uid is compared by string value, and the lists are compared through RepeatedField.Equals,
      // element by element.
      if (Uid != other.Uid) return false;
      if(!browsers_.Equals(other.browsers_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      int hash = 1;
      // The hash starts at 1 and XORs in each part; an empty Uid adds nothing, matching its
      // default.
      if (Uid.Length != 0) hash ^= Uid.GetHashCode();
      hash ^= browsers_.GetHashCode();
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
      if (Uid.Length != 0) {
        // Tag 10 is field 1 with wire type 2, ((1 << 3) | 2). An empty Uid is left out entirely,
        // since default values aren't written.
        output.WriteRawTag(10);
        output.WriteString(Uid);
      }
      browsers_.WriteTo(ref output, _repeated_browsers_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      int size = 0;
      if (Uid.Length != 0) {
        // One byte for tag 10, plus the length prefix and the UTF-8 bytes; for Uid "abc" that is 1
        // + 1 + 3 = 5.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Uid);
      }
      size += browsers_.CalculateSize(_repeated_browsers_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(BrowsersList other) {
      if (other == null) {
        return;
      }
      // A merge keeps this Uid when other's is empty, and appends other's browsers after the
      // existing ones instead of replacing them.
      if (other.Uid.Length != 0) {
        Uid = other.Uid;
      }
      browsers_.Add(other.browsers_);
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
      // Wire type 4 marks the end of a group; returning here hands control back to the caller at
      // the group's end.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unrecognized tags are kept in _unknownFields, so they survive a parse-and-write
            // round trip.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            Uid = input.ReadString();
            break;
          }
          case 18: {
            // Each tag 18 adds its entries, so repeated occurrences accumulate in the order read.
            browsers_.AddEntriesFrom(ref input, _repeated_browsers_codec);
            break;
          }
        }
      }
    }
  }
}

#endregion
