/*
 * Holds one application's settings as a protobuf message: a name, file description, executable
 * names, absolute path, installed conditions, product name and two flags. Bytes come in through
 * Parser or MergeFrom(CodedInputStream), which hands off to InternalMergeFrom to dispatch on wire
 * tags. They go out through WriteTo, which hands off to InternalWriteTo, and CalculateSize must
 * skip exactly the same default values. String fields start as "" and their setters reject null,
 * so the writer and sizer test Length without null checks. The two repeated fields are exposed
 * directly for Json.NET and as List proxies for DataContract serialization.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using System.Linq;
namespace Sollenix.Service.Models {

  #region Messages
  /// <summary>
  /// KnownApplication - application scope settings
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  [DataContract]
  public sealed class KnownApplication : pb::IMessage<KnownApplication>
      , pb::IBufferMessage    {
    /// <summary>
    /// The factory makes an empty instance that the parser then fills by merging, so a parsed
    /// message starts from all defaults.
    /// </summary>
    private static readonly pb::MessageParser<KnownApplication> _parser = new pb::MessageParser<KnownApplication>(() => new KnownApplication());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<KnownApplication> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 1 must match this message's position among the messages declared in the reflection
      // file's descriptor.
      get { return global::Sollenix.Service.Models.KnownApplicationReflection.Descriptor.MessageTypes[1]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Keeps fields this code does not recognise so they survive a parse and re-serialize round
    /// trip; it stays null until such a field is read.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public KnownApplication() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public KnownApplication(KnownApplication other) : this() {
      // Strings are immutable, so sharing the reference is enough; the repeated fields are cloned
      // so the copy and the original never share a list.
      name_ = other.name_;
      fileDescription_ = other.fileDescription_;
      executableNames_ = other.executableNames_.Clone();
      absolutePath_ = other.absolutePath_;
      installedConditions_ = other.installedConditions_.Clone();
      productName_ = other.productName_;
      filterHttps_ = other.filterHttps_;
      isBrowser_ = other.isBrowser_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public KnownApplication Clone() {
      return new KnownApplication(this);
    }

    /// <summary>Field number for the "Name" field.</summary>
    public const int NameFieldNumber = 1;
    /// <summary>
    /// An empty default combined with the null-rejecting setter means Length can always be read
    /// without a null check.
    /// </summary>
    private string name_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [DataMember]
    public string Name {
      get { return name_; }
      set {
        // CheckNotNull throws ArgumentNullException for null, so callers must pass "" to clear the
        // field.
        name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "FileDescription" field.</summary>
    public const int FileDescriptionFieldNumber = 2;
    private string fileDescription_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [DataMember]
    public string FileDescription {
      get { return fileDescription_; }
      set {
        fileDescription_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "ExecutableNames" field.</summary>
    public const int ExecutableNamesFieldNumber = 3;
    /// <summary>
    /// 26 is field 3 with the length-delimited wire type (3 &lt;&lt; 3 | 2 = 26), and the codec
    /// writes that tag before each string.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_executableNames_codec
        = pb::FieldCodec.ForString(26);
    private pbc::RepeatedField<string> executableNames_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    private void CreateProxy_ExecutableNames() {
      // The field initializer normally sets this list, but an object built without running
      // initializers, as DataContractSerializer does, reaches the proxy with a null field.
      if (executableNames_ != null) {
        return;
      }
      executableNames_ = new pbc::RepeatedField<string>();
    }

    /// <summary>
    /// The getter returns a fresh copy, so edits to the returned list do not reach the message. The
    /// setter clears first and then adds, so a null list or a null element throws after the old
    /// contents are gone.
    /// </summary>
    [DataMember]
    [JsonIgnore]
    public scg::List<string> ExecutableNamesProxy {
      get {
        CreateProxy_ExecutableNames();
        return executableNames_.ToList();
      }
      set {
        CreateProxy_ExecutableNames();
        executableNames_.Clear();
        executableNames_.AddRange(value);
      }
    }

    /// <summary>
    /// With no setter, callers change the contents in place. Json.NET serializes this property,
    /// while the proxy is ignored for JSON.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Collection is read-only. This allows it to be set only at construction, but allows the contents to be (mutably) accessed via normal API.")]
    [JsonProperty]
    public pbc::RepeatedField<string> ExecutableNames {
      get { return executableNames_; }
    }

    /// <summary>Field number for the "AbsolutePath" field.</summary>
    public const int AbsolutePathFieldNumber = 4;
    private string absolutePath_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [DataMember]
    public string AbsolutePath {
      get { return absolutePath_; }
      set {
        absolutePath_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "InstalledConditions" field.</summary>
    public const int InstalledConditionsFieldNumber = 5;
    /// <summary>
    /// 42 is field 5, length-delimited (5 &lt;&lt; 3 | 2); each element is parsed with
    /// ApplicationInstalledCondition.Parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::Sollenix.Service.Models.ApplicationInstalledCondition> _repeated_installedConditions_codec
        = pb::FieldCodec.ForMessage(42, global::Sollenix.Service.Models.ApplicationInstalledCondition.Parser);
    private pbc::RepeatedField<global::Sollenix.Service.Models.ApplicationInstalledCondition> installedConditions_ = new pbc::RepeatedField<global::Sollenix.Service.Models.ApplicationInstalledCondition>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    private void CreateProxy_InstalledConditions() {
      if (installedConditions_ != null) {
        return;
      }
      installedConditions_ = new pbc::RepeatedField<global::Sollenix.Service.Models.ApplicationInstalledCondition>();
    }

    /// <summary>
    /// Same copy-on-get and clear-then-add behaviour as the executable names proxy, applied to the
    /// condition messages.
    /// </summary>
    [DataMember]
    [JsonIgnore]
    public scg::List<global::Sollenix.Service.Models.ApplicationInstalledCondition> InstalledConditionsProxy {
      get {
        CreateProxy_InstalledConditions();
        return installedConditions_.ToList();
      }
      set {
        CreateProxy_InstalledConditions();
        installedConditions_.Clear();
        installedConditions_.AddRange(value);
      }
    }

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Collection is read-only. This allows it to be set only at construction, but allows the contents to be (mutably) accessed via normal API.")]
    [JsonProperty]
    public pbc::RepeatedField<global::Sollenix.Service.Models.ApplicationInstalledCondition> InstalledConditions {
      get { return installedConditions_; }
    }

    /// <summary>Field number for the "ProductName" field.</summary>
    public const int ProductNameFieldNumber = 6;
    private string productName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [DataMember]
    public string ProductName {
      get { return productName_; }
      set {
        productName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "FilterHttps" field.</summary>
    public const int FilterHttpsFieldNumber = 7;
    /// <summary>
    /// False is the default and is never written to the wire, so an unset flag and an explicit
    /// false cannot be told apart after parsing.
    /// </summary>
    private bool filterHttps_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [DataMember]
    public bool FilterHttps {
      get { return filterHttps_; }
      set {
        filterHttps_ = value;
      }
    }

    /// <summary>Field number for the "IsBrowser" field.</summary>
    public const int IsBrowserFieldNumber = 8;
    private bool isBrowser_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [DataMember]
    public bool IsBrowser {
      get { return isBrowser_; }
      set {
        isBrowser_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as cast yields null for any other type, which the typed overload turns into false.
      return Equals(other as KnownApplication);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(KnownApplication other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Name != other.Name) return false;
      if (FileDescription != other.FileDescription) return false;
      // RepeatedField equality compares the elements in order, so the same names in a different
      // order are not equal.
      if(!executableNames_.Equals(other.executableNames_)) return false;
      if (AbsolutePath != other.AbsolutePath) return false;
      if(!installedConditions_.Equals(other.installedConditions_)) return false;
      if (ProductName != other.ProductName) return false;
      if (FilterHttps != other.FilterHttps) return false;
      if (IsBrowser != other.IsBrowser) return false;
      // The static object.Equals treats two null sets as equal, so messages with no unknown fields
      // compare equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // XORs the hashes of the non-default fields onto a seed of 1. Skipping defaults keeps this
      // consistent with Equals, since equal messages have the same set of non-default values.
      int hash = 1;
      if (Name.Length != 0) hash ^= Name.GetHashCode();
      if (FileDescription.Length != 0) hash ^= FileDescription.GetHashCode();
      hash ^= executableNames_.GetHashCode();
      if (AbsolutePath.Length != 0) hash ^= AbsolutePath.GetHashCode();
      hash ^= installedConditions_.GetHashCode();
      if (ProductName.Length != 0) hash ^= ProductName.GetHashCode();
      if (FilterHttps != false) hash ^= FilterHttps.GetHashCode();
      if (IsBrowser != false) hash ^= IsBrowser.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage comes back into InternalWriteTo through IBufferMessage.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in ascending field-number order, and defaults are omitted. Tag 10 is
      // field 1, length-delimited (1 << 3 | 2).
      if (Name.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(Name);
      }
      if (FileDescription.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(FileDescription);
      }
      // An empty repeated field writes nothing; otherwise each string gets its own tag 26.
      executableNames_.WriteTo(ref output, _repeated_executableNames_codec);
      if (AbsolutePath.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(AbsolutePath);
      }
      installedConditions_.WriteTo(ref output, _repeated_installedConditions_codec);
      if (ProductName.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(ProductName);
      }
      if (FilterHttps != false) {
        // 56 is field 7 with the varint wire type (7 << 3 | 0), and true is written as the single
        // byte 1.
        output.WriteRawTag(56);
        output.WriteBool(FilterHttps);
      }
      if (IsBrowser != false) {
        output.WriteRawTag(64);
        output.WriteBool(IsBrowser);
      }
      // Unknown fields are written last, as they were read.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must match InternalWriteTo byte for byte, or the output buffer will be the wrong size.
      // Each tag below 128 costs one byte. For example, Name "abc" costs 1 + (1 length byte + 3) =
      // 5.
      int size = 0;
      if (Name.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
      }
      if (FileDescription.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(FileDescription);
      }
      size += executableNames_.CalculateSize(_repeated_executableNames_codec);
      if (AbsolutePath.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(AbsolutePath);
      }
      size += installedConditions_.CalculateSize(_repeated_installedConditions_codec);
      if (ProductName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ProductName);
      }
      if (FilterHttps != false) {
        // One tag byte plus one varint byte for true.
        size += 1 + 1;
      }
      if (IsBrowser != false) {
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(KnownApplication other) {
      // A null source leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Only non-default values overwrite, so a merge can never reset a field to "" or false. For
      // example, if this FilterHttps is true and the other's is false, it stays true.
      if (other.Name.Length != 0) {
        Name = other.Name;
      }
      if (other.FileDescription.Length != 0) {
        FileDescription = other.FileDescription;
      }
      // Repeated fields are appended rather than replaced, so merging the same source twice
      // duplicates its entries.
      executableNames_.Add(other.executableNames_);
      if (other.AbsolutePath.Length != 0) {
        AbsolutePath = other.AbsolutePath;
      }
      installedConditions_.Add(other.installedConditions_);
      if (other.ProductName.Length != 0) {
        ProductName = other.ProductName;
      }
      if (other.FilterHttps != false) {
        FilterHttps = other.FilterHttps;
      }
      if (other.IsBrowser != false) {
        IsBrowser = other.IsBrowser;
      }
      // Combines both sets of unknown fields, creating a set only when either side has one.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage comes back into InternalMergeFrom, so parsing merges into the current
      // contents instead of replacing them.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 ends a group, so control returns to the reader that opened it.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unrecognised tags are stored, not dropped. This includes a known field number with
            // an unexpected wire type, such as field 1 sent as a varint (tag 8).
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If a field appears more than once, the last value read wins.
            Name = input.ReadString();
            break;
          }
          case 18: {
            FileDescription = input.ReadString();
            break;
          }
          case 26: {
            // Each occurrence of tag 26 appends one string to the list.
            executableNames_.AddEntriesFrom(ref input, _repeated_executableNames_codec);
            break;
          }
          case 34: {
            AbsolutePath = input.ReadString();
            break;
          }
          case 42: {
            // Each occurrence parses one nested condition message and appends it.
            installedConditions_.AddEntriesFrom(ref input, _repeated_installedConditions_codec);
            break;
          }
          case 50: {
            ProductName = input.ReadString();
            break;
          }
          case 56: {
            // Any non-zero varint reads as true.
            FilterHttps = input.ReadBool();
            break;
          }
          case 64: {
            IsBrowser = input.ReadBool();
            break;
          }
        }
      }
    }

  }
  #endregion

}

#endregion Designer generated code
