/*
 * Defines the ExcludeAppsFromFiltering protobuf message, which pairs a boolean setting with a
 * string setting and carries the code to copy, compare, hash, size, write and parse them. Both
 * properties are backed by nullable sub-message fields, and every method treats null as absent:
 * null fields are skipped when writing, sizing, hashing and merging. Constructors fill both fields
 * with empty sub-messages, so they are non-null until a caller clears them. Tags the reader does
 * not know are kept in an unknown-field set and written back after the known fields.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;
#pragma warning disable 1591, 0612, 3021, 8981
namespace SolleNix.Sciter.Types {

  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class ExcludeAppsFromFiltering : pb::IMessage<ExcludeAppsFromFiltering>, pb::IMessage, global::System.IEquatable<ExcludeAppsFromFiltering>, pb::IDeepCloneable<ExcludeAppsFromFiltering>, pb::IBufferMessage {
    /// <summary>
    /// The factory uses the parameterless constructor, so parsed instances start with both fields
    /// already filled.
    /// </summary>
    private static readonly pb::MessageParser<ExcludeAppsFromFiltering> _parser = new pb::MessageParser<ExcludeAppsFromFiltering>(() => new ExcludeAppsFromFiltering());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<ExcludeAppsFromFiltering> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 2 is this message's position in the AdvancedSettings descriptor's message list and
      // must match that order.
      get { return global::SolleNix.Sciter.Types.AdvancedSettingsReflection.Descriptor.MessageTypes[2]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ExcludeAppsFromFiltering() {
      OnConstruction();
    }

    /// <summary>
    /// Both fields start as empty sub-messages, so a fresh instance writes both fields (at least 2
    /// bytes each) rather than nothing.
    /// </summary>
    private void OnConstruction() {
      FilteringExcludePath = new StringAdvancedSetting();
      ExcludeAppsFromFiltering_ = new BooleanAdvancedSetting();
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ExcludeAppsFromFiltering(ExcludeAppsFromFiltering other) : this() {
      // These lines replace the defaults set by this(), so a null in the source stays null in the
      // copy; non-null values are copied with each sub-message's Clone.
      excludeAppsFromFiltering_ = other.excludeAppsFromFiltering_ != null ? other.excludeAppsFromFiltering_.Clone() : null;
      filteringExcludePath_ = other.filteringExcludePath_ != null ? other.filteringExcludePath_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ExcludeAppsFromFiltering Clone() {
      return new ExcludeAppsFromFiltering(this);
    }

    /// <summary>Field number for the "ExcludeAppsFromFiltering" field.</summary>
    public const int ExcludeAppsFromFiltering_FieldNumber = 1;
    private global::SolleNix.Sciter.Types.BooleanAdvancedSetting excludeAppsFromFiltering_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::SolleNix.Sciter.Types.BooleanAdvancedSetting ExcludeAppsFromFiltering_ {
      get { return excludeAppsFromFiltering_; }
      set {
        excludeAppsFromFiltering_ = value;
      }
    }

    /// <summary>Field number for the "FilteringExcludePath" field.</summary>
    public const int FilteringExcludePathFieldNumber = 2;
    private global::SolleNix.Sciter.Types.StringAdvancedSetting filteringExcludePath_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::SolleNix.Sciter.Types.StringAdvancedSetting FilteringExcludePath {
      get { return filteringExcludePath_; }
      set {
        filteringExcludePath_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as ExcludeAppsFromFiltering);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(ExcludeAppsFromFiltering other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Null on both sides counts as equal, null on one side does not, and unknown fields are
      // compared last.
      if (!object.Equals(ExcludeAppsFromFiltering_, other.ExcludeAppsFromFiltering_)) return false;
      if (!object.Equals(FilteringExcludePath, other.FilteringExcludePath)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // XORs the non-null field hashes onto a seed of 1, so messages that Equals treats as the
      // same hash the same.
      int hash = 1;
      if (excludeAppsFromFiltering_ != null) hash ^= ExcludeAppsFromFiltering_.GetHashCode();
      if (filteringExcludePath_ != null) hash ^= FilteringExcludePath.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Tag 10 is field 1 with wire type 2 ((1 << 3) | 2) and tag 18 is field 2; both are written
      // in field-number order, with unknown fields last.
      if (excludeAppsFromFiltering_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(ExcludeAppsFromFiltering_);
      }
      if (filteringExcludePath_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(FilteringExcludePath);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must agree with InternalWriteTo; each tag is one byte, and ComputeMessageSize adds the
      // nested message's length prefix to its size.
      int size = 0;
      if (excludeAppsFromFiltering_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ExcludeAppsFromFiltering_);
      }
      if (filteringExcludePath_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(FilteringExcludePath);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(ExcludeAppsFromFiltering other) {
      if (other == null) {
        return;
      }
      // Creates the local sub-message only when the source has one, then merges into it, so values
      // already present here and missing from the source survive.
      if (other.excludeAppsFromFiltering_ != null) {
        if (excludeAppsFromFiltering_ == null) {
          ExcludeAppsFromFiltering_ = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
        }
        ExcludeAppsFromFiltering_.MergeFrom(other.ExcludeAppsFromFiltering_);
      }
      if (other.filteringExcludePath_ != null) {
        if (filteringExcludePath_ == null) {
          FilteringExcludePath = new global::SolleNix.Sciter.Types.StringAdvancedSetting();
        }
        FilteringExcludePath.MergeFrom(other.FilteringExcludePath);
      }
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
      // Reads until the tag is 0 (end of input); wire type 4 marks the end of an enclosing group
      // and stops the read early.
      while ((tag = input.ReadTag()) != 0) {
        if ((tag & 7) == 4) {
          return;
        }
        switch(tag) {
          default:
            // Unmatched tags go to the unknown-field set, so re-serialising keeps data this type
            // cannot interpret.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            if (excludeAppsFromFiltering_ == null) {
              ExcludeAppsFromFiltering_ = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
            }
            input.ReadMessage(ExcludeAppsFromFiltering_);
            break;
          }
          case 18: {
            if (filteringExcludePath_ == null) {
              FilteringExcludePath = new global::SolleNix.Sciter.Types.StringAdvancedSetting();
            }
            input.ReadMessage(FilteringExcludePath);
            break;
          }
        }
      }
    }

  }
}
