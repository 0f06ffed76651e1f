/*
 * Defines the DnsFallbackSettings protobuf message, which holds seven optional nested setting
 * messages and the byte-level logic to copy, compare, hash, size, write and read them. Each
 * property is backed by a nullable field, and that field is the single state every method checks:
 * a null field is left out of the output, and a non-null one is written under its fixed tag. The
 * write path and CalculateSize must stay in step, because the library sizes the buffer before
 * writing. Reading and MergeFrom both create a missing sub-message before merging into it, so
 * incoming data adds to existing values rather than replacing them.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;
#pragma warning disable 1591, 0612, 3021, 8981
namespace SolleNix.Sciter.Types {

  /// <summary>
  /// The debugger shows the ToString JSON form, so every nested setting can be inspected without
  /// expanding the object.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class DnsFallbackSettings : pb::IMessage<DnsFallbackSettings>, pb::IMessage, global::System.IEquatable<DnsFallbackSettings>, pb::IDeepCloneable<DnsFallbackSettings>, pb::IBufferMessage {
    /// <summary>
    /// The parser builds each instance through the parameterless constructor, so a parsed message
    /// starts with all seven fields filled by OnConstruction before any bytes are read.
    /// </summary>
    private static readonly pb::MessageParser<DnsFallbackSettings> _parser = new pb::MessageParser<DnsFallbackSettings>(() => new DnsFallbackSettings());
    /// <summary>
    /// Holds every field whose tag InternalMergeFrom does not recognise, so those bytes survive a
    /// read-then-write round trip; stays null until the first such field arrives.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<DnsFallbackSettings> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 5 is this message's position in the message list of the AdvancedSettings descriptor;
      // it must match that order, or reflection and JSON formatting describe the wrong type.
      get { return global::SolleNix.Sciter.Types.AdvancedSettingsReflection.Descriptor.MessageTypes[5]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DnsFallbackSettings() {
      OnConstruction();
    }

    /// <summary>
    /// Gives every field a fresh empty sub-message, so a new or parsed instance never has null
    /// fields unless a caller later sets one to null; as a result, serialising a fresh instance
    /// writes all seven fields.
    /// </summary>
    private void OnConstruction() {
      Mode = new DnsFallbackModeAdvancedSetting();
      CustomFallbacks = new RepeatedStringAdvancedSetting();
      CustomTimeout = new Uint32AdvancedSetting();
      Exclusions = new RepeatedStringAdvancedSetting();
      EnableOnUpstreamsFailure = new BooleanAdvancedSetting();
      UseForExclusions = new BooleanAdvancedSetting();
      UseOnTimeout = new BooleanAdvancedSetting();
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DnsFallbackSettings(DnsFallbackSettings other) : this() {
      // The chained this() has already set the defaults; each line here overwrites them, so a null
      // field in the source stays null in the copy instead of keeping the default.
      enableOnUpstreamsFailure_ = other.enableOnUpstreamsFailure_ != null ? other.enableOnUpstreamsFailure_.Clone() : null;
      mode_ = other.mode_ != null ? other.mode_.Clone() : null;
      customFallbacks_ = other.customFallbacks_ != null ? other.customFallbacks_.Clone() : null;
      useOnTimeout_ = other.useOnTimeout_ != null ? other.useOnTimeout_.Clone() : null;
      customTimeout_ = other.customTimeout_ != null ? other.customTimeout_.Clone() : null;
      useForExclusions_ = other.useForExclusions_ != null ? other.useForExclusions_.Clone() : null;
      exclusions_ = other.exclusions_ != null ? other.exclusions_.Clone() : null;
      // Unknown fields are copied as well, so a cloned message re-serialises the same unrecognised
      // bytes as its source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DnsFallbackSettings Clone() {
      // Produces the same result as the copy constructor, so the copy has each nested setting
      // cloned rather than shared.
      return new DnsFallbackSettings(this);
    }

    /// <summary>Field number for the "EnableOnUpstreamsFailure" field.</summary>
    public const int EnableOnUpstreamsFailureFieldNumber = 1;
    private global::SolleNix.Sciter.Types.BooleanAdvancedSetting enableOnUpstreamsFailure_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::SolleNix.Sciter.Types.BooleanAdvancedSetting EnableOnUpstreamsFailure {
      get { return enableOnUpstreamsFailure_; }
      // No null check: assigning null is allowed and means the field is omitted when writing and
      // skipped when merging.
      set {
        enableOnUpstreamsFailure_ = value;
      }
    }

    /// <summary>Field number for the "Mode" field.</summary>
    public const int ModeFieldNumber = 2;
    private global::SolleNix.Sciter.Types.DnsFallbackModeAdvancedSetting mode_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::SolleNix.Sciter.Types.DnsFallbackModeAdvancedSetting Mode {
      get { return mode_; }
      set {
        mode_ = value;
      }
    }

    /// <summary>Field number for the "CustomFallbacks" field.</summary>
    public const int CustomFallbacksFieldNumber = 3;
    private global::SolleNix.Sciter.Types.RepeatedStringAdvancedSetting customFallbacks_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::SolleNix.Sciter.Types.RepeatedStringAdvancedSetting CustomFallbacks {
      get { return customFallbacks_; }
      set {
        customFallbacks_ = value;
      }
    }

    /// <summary>Field number for the "UseOnTimeout" field.</summary>
    public const int UseOnTimeoutFieldNumber = 4;
    private global::SolleNix.Sciter.Types.BooleanAdvancedSetting useOnTimeout_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::SolleNix.Sciter.Types.BooleanAdvancedSetting UseOnTimeout {
      get { return useOnTimeout_; }
      set {
        useOnTimeout_ = value;
      }
    }

    /// <summary>Field number for the "CustomTimeout" field.</summary>
    public const int CustomTimeoutFieldNumber = 5;
    private global::SolleNix.Sciter.Types.Uint32AdvancedSetting customTimeout_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::SolleNix.Sciter.Types.Uint32AdvancedSetting CustomTimeout {
      get { return customTimeout_; }
      set {
        customTimeout_ = value;
      }
    }

    /// <summary>Field number for the "UseForExclusions" field.</summary>
    public const int UseForExclusionsFieldNumber = 6;
    private global::SolleNix.Sciter.Types.BooleanAdvancedSetting useForExclusions_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::SolleNix.Sciter.Types.BooleanAdvancedSetting UseForExclusions {
      get { return useForExclusions_; }
      set {
        useForExclusions_ = value;
      }
    }

    /// <summary>Field number for the "Exclusions" field.</summary>
    public const int ExclusionsFieldNumber = 7;
    private global::SolleNix.Sciter.Types.RepeatedStringAdvancedSetting exclusions_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::SolleNix.Sciter.Types.RepeatedStringAdvancedSetting Exclusions {
      get { return exclusions_; }
      set {
        exclusions_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as DnsFallbackSettings);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DnsFallbackSettings other) {
      // A null argument is never equal; the same reference is equal without comparing the fields.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two nulls as equal and one null as unequal, so a field that is null
      // on one side and empty on the other counts as a difference.
      if (!object.Equals(EnableOnUpstreamsFailure, other.EnableOnUpstreamsFailure)) return false;
      if (!object.Equals(Mode, other.Mode)) return false;
      if (!object.Equals(CustomFallbacks, other.CustomFallbacks)) return false;
      if (!object.Equals(UseOnTimeout, other.UseOnTimeout)) return false;
      if (!object.Equals(CustomTimeout, other.CustomTimeout)) return false;
      if (!object.Equals(UseForExclusions, other.UseForExclusions)) return false;
      if (!object.Equals(Exclusions, other.Exclusions)) return false;
      // Unrecognised fields take part in equality, so two messages that differ only in bytes this
      // type cannot read compare unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // XORs the hashes of the non-null fields onto a seed of 1, matching Equals: fields that
      // Equals treats as the same give the same hash.
      int hash = 1;
      if (enableOnUpstreamsFailure_ != null) hash ^= EnableOnUpstreamsFailure.GetHashCode();
      if (mode_ != null) hash ^= Mode.GetHashCode();
      if (customFallbacks_ != null) hash ^= CustomFallbacks.GetHashCode();
      if (useOnTimeout_ != null) hash ^= UseOnTimeout.GetHashCode();
      if (customTimeout_ != null) hash ^= CustomTimeout.GetHashCode();
      if (useForExclusions_ != null) hash ^= UseForExclusions.GetHashCode();
      if (exclusions_ != null) hash ^= Exclusions.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Returns the JSON diagnostic form from the library, which suits logging but not storage or
      // exchange.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands off to the library's buffered writer, which calls InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each raw tag is the field number shifted left three bits, OR'd with wire type 2
      // (length-delimited), for example field 1 gives 10 and field 7 gives (7 << 3) | 2 = 58;
      // fields go out in ascending number order.
      if (enableOnUpstreamsFailure_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(EnableOnUpstreamsFailure);
      }
      if (mode_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(Mode);
      }
      if (customFallbacks_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(CustomFallbacks);
      }
      if (useOnTimeout_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(UseOnTimeout);
      }
      if (customTimeout_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(CustomTimeout);
      }
      if (useForExclusions_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(UseForExclusions);
      }
      if (exclusions_ != null) {
        output.WriteRawTag(58);
        output.WriteMessage(Exclusions);
      }
      // Unknown fields are appended after the known ones, whatever their original position in the
      // input.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Mirrors InternalWriteTo field by field; each tag from 10 to 58 fits in one varint byte,
      // hence the 1, and ComputeMessageSize adds the length prefix, so a nested message of size 0
      // costs 1 + 1 = 2 bytes.
      int size = 0;
      if (enableOnUpstreamsFailure_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(EnableOnUpstreamsFailure);
      }
      if (mode_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Mode);
      }
      if (customFallbacks_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(CustomFallbacks);
      }
      if (useOnTimeout_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(UseOnTimeout);
      }
      if (customTimeout_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(CustomTimeout);
      }
      if (useForExclusions_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(UseForExclusions);
      }
      if (exclusions_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Exclusions);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DnsFallbackSettings other) {
      // Merging from null is a no-op, not an error.
      if (other == null) {
        return;
      }
      // A sub-message is created only when the source has one, and it is then merged rather than
      // assigned, so values already set here and missing from the source are kept.
      if (other.enableOnUpstreamsFailure_ != null) {
        if (enableOnUpstreamsFailure_ == null) {
          EnableOnUpstreamsFailure = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
        }
        EnableOnUpstreamsFailure.MergeFrom(other.EnableOnUpstreamsFailure);
      }
      if (other.mode_ != null) {
        if (mode_ == null) {
          Mode = new global::SolleNix.Sciter.Types.DnsFallbackModeAdvancedSetting();
        }
        Mode.MergeFrom(other.Mode);
      }
      if (other.customFallbacks_ != null) {
        if (customFallbacks_ == null) {
          CustomFallbacks = new global::SolleNix.Sciter.Types.RepeatedStringAdvancedSetting();
        }
        CustomFallbacks.MergeFrom(other.CustomFallbacks);
      }
      if (other.useOnTimeout_ != null) {
        if (useOnTimeout_ == null) {
          UseOnTimeout = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
        }
        UseOnTimeout.MergeFrom(other.UseOnTimeout);
      }
      if (other.customTimeout_ != null) {
        if (customTimeout_ == null) {
          CustomTimeout = new global::SolleNix.Sciter.Types.Uint32AdvancedSetting();
        }
        CustomTimeout.MergeFrom(other.CustomTimeout);
      }
      if (other.useForExclusions_ != null) {
        if (useForExclusions_ == null) {
          UseForExclusions = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
        }
        UseForExclusions.MergeFrom(other.UseForExclusions);
      }
      if (other.exclusions_ != null) {
        if (exclusions_ == null) {
          Exclusions = new global::SolleNix.Sciter.Types.RepeatedStringAdvancedSetting();
        }
        Exclusions.MergeFrom(other.Exclusions);
      }
      // The library combines both unknown-field sets, so unrecognised data from both messages is
      // kept.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads through the library's buffered parser, which calls InternalMergeFrom below.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // A tag of 0 means the input is used up, and the loop ends there.
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 ends a group, so reading stops when this message is embedded as a group and
        // its closing tag is reached.
        if ((tag & 7) == 4) {
          return;
        }
        switch(tag) {
          default:
            // Any tag not listed, including a known field number sent with a different wire type,
            // is stored in _unknownFields instead of causing an error.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // If the same tag appears more than once, ReadMessage merges into the existing
          // sub-message, so later occurrences add to earlier ones.
          case 10: {
            if (enableOnUpstreamsFailure_ == null) {
              EnableOnUpstreamsFailure = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
            }
            input.ReadMessage(EnableOnUpstreamsFailure);
            break;
          }
          case 18: {
            if (mode_ == null) {
              Mode = new global::SolleNix.Sciter.Types.DnsFallbackModeAdvancedSetting();
            }
            input.ReadMessage(Mode);
            break;
          }
          case 26: {
            if (customFallbacks_ == null) {
              CustomFallbacks = new global::SolleNix.Sciter.Types.RepeatedStringAdvancedSetting();
            }
            input.ReadMessage(CustomFallbacks);
            break;
          }
          case 34: {
            if (useOnTimeout_ == null) {
              UseOnTimeout = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
            }
            input.ReadMessage(UseOnTimeout);
            break;
          }
          case 42: {
            if (customTimeout_ == null) {
              CustomTimeout = new global::SolleNix.Sciter.Types.Uint32AdvancedSetting();
            }
            input.ReadMessage(CustomTimeout);
            break;
          }
          case 50: {
            if (useForExclusions_ == null) {
              UseForExclusions = new global::SolleNix.Sciter.Types.BooleanAdvancedSetting();
            }
            input.ReadMessage(UseForExclusions);
            break;
          }
          case 58: {
            if (exclusions_ == null) {
              Exclusions = new global::SolleNix.Sciter.Types.RepeatedStringAdvancedSetting();
            }
            input.ReadMessage(Exclusions);
            break;
          }
        }
      }
    }

  }
}
