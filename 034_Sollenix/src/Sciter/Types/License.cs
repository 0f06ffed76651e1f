/*
 * Carries licensing data as a Google.Protobuf message: a trial-info message, a license-info
 * message, an optional key string, two device counts and an expiration Timestamp. It uses the same
 * write path (WriteTo into InternalWriteTo, sized by CalculateSize) and read path (Parser or
 * MergeFrom into InternalMergeFrom). The three message fields start as null and are written only
 * when set; parsing and merging create them on demand before merging into them. The key string
 * tracks presence apart from its value: a null backing field means unset, HasLicenseKey reports
 * this, and the getter substitutes an empty string. Zero counts are skipped, and unrecognized tags
 * are kept in _unknownFields.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace SolleNix.Sciter.Types {

  /// <summary>
  /// Mutable message type; a new instance has every message-typed field null.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class License : pb::IMessage<License>, pb::IBufferMessage {
    /// <summary>
    /// One parser shared by all callers; it builds a fresh License for each parse.
    /// </summary>
    private static readonly pb::MessageParser<License> _parser = new pb::MessageParser<License>(() => new License());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<License> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 selects the first message type in the LicenseReflection descriptor.
      get { return global::SolleNix.Sciter.Types.LicenseReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public License() {
      OnConstruction();
    }

    /// <summary>
    /// Empty, so no nested message or Timestamp is created up front.
    /// </summary>
    private void OnConstruction() {
    }

    /// <summary>
    /// Nested messages are cloned so the copy owns them, and nulls stay null; the raw key field is
    /// copied rather than the getter's value, so an unset key stays unset.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public License(License other) : this() {
      trialInfo_ = other.trialInfo_ != null ? other.trialInfo_.Clone() : null;
      licenseInfo_ = other.licenseInfo_ != null ? other.licenseInfo_.Clone() : null;
      licenseKey_ = other.licenseKey_;
      totalDevices_ = other.totalDevices_;
      activeDevices_ = other.activeDevices_;
      expirationDate_ = other.expirationDate_ != null ? other.expirationDate_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public License Clone() {
      return new License(this);
    }

    /// <summary>Field number for the "TrialInfo" field.</summary>
    public const int TrialInfoFieldNumber = 1;
    private global::SolleNix.Sciter.Types.TrialInfo trialInfo_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::SolleNix.Sciter.Types.TrialInfo TrialInfo {
      get { return trialInfo_; }
      set {
        trialInfo_ = value;
      }
    }

    /// <summary>Field number for the "LicenseInfo" field.</summary>
    public const int LicenseInfoFieldNumber = 2;
    private global::SolleNix.Sciter.Types.LicenseInfo licenseInfo_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::SolleNix.Sciter.Types.LicenseInfo LicenseInfo {
      get { return licenseInfo_; }
      set {
        licenseInfo_ = value;
      }
    }

    /// <summary>Field number for the "LicenseKey" field.</summary>
    public const int LicenseKeyFieldNumber = 3;
    /// <summary>
    /// Returned by the getter while the key is unset.
    /// </summary>
    private static readonly string LicenseKeyDefaultValue = "";

    /// <summary>
    /// Null means the key is not set, which differs from a key set to an empty string.
    /// </summary>
    private string licenseKey_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string LicenseKey {
      // Never returns null: an unset key and an empty key both read as an empty string.
      get { return licenseKey_ ?? LicenseKeyDefaultValue; }
      set {
        // Any value, even an empty string, marks the key as present; ClearLicenseKey is the only
        // way back to unset.
        licenseKey_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "LicenseKey" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasLicenseKey {
      get { return licenseKey_ != null; }
    }
    /// <summary>Clears the value of the "LicenseKey" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearLicenseKey() {
      // Returns the key to unset, which drops it from output and from the size count.
      licenseKey_ = null;
    }

    /// <summary>Field number for the "TotalDevices" field.</summary>
    public const int TotalDevicesFieldNumber = 4;
    private int totalDevices_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int TotalDevices {
      get { return totalDevices_; }
      set {
        totalDevices_ = value;
      }
    }

    /// <summary>Field number for the "ActiveDevices" field.</summary>
    public const int ActiveDevicesFieldNumber = 5;
    private int activeDevices_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int ActiveDevices {
      get { return activeDevices_; }
      set {
        activeDevices_ = value;
      }
    }

    /// <summary>Field number for the "ExpirationDate" field.</summary>
    public const int ExpirationDateFieldNumber = 6;
    /// <summary>
    /// Null until set, parsed or merged.
    /// </summary>
    private Timestamp expirationDate_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Timestamp ExpirationDate {
      get { return expirationDate_; }
      set {
        expirationDate_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as License);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(License other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Nested messages are compared through object.Equals, so two nulls are equal.
      if (!object.Equals(TrialInfo, other.TrialInfo)) return false;
      if (!object.Equals(LicenseInfo, other.LicenseInfo)) return false;
      if (LicenseKey != other.LicenseKey) return false;
      if (TotalDevices != other.TotalDevices) return false;
      if (ActiveDevices != other.ActiveDevices) return false;
      if (!object.Equals(ExpirationDate, other.ExpirationDate)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Same XOR scheme as the writing code; presence, not the string's value, decides whether the
      // key adds to the hash.
      int hash = 1;
      if (trialInfo_ != null) hash ^= TrialInfo.GetHashCode();
      if (licenseInfo_ != null) hash ^= LicenseInfo.GetHashCode();
      if (HasLicenseKey) hash ^= LicenseKey.GetHashCode();
      if (TotalDevices != 0) hash ^= TotalDevices.GetHashCode();
      if (ActiveDevices != 0) hash ^= ActiveDevices.GetHashCode();
      if (expirationDate_ != null) hash ^= ExpirationDate.GetHashCode();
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
      // 10 = (1 << 3) | 2, field 1 as a length-delimited nested message, written only when
      // non-null.
      if (trialInfo_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(TrialInfo);
      }
      if (licenseInfo_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(LicenseInfo);
      }
      // Written whenever present, even when empty; a key set to an empty string adds two bytes,
      // tag 26 and a zero length.
      if (HasLicenseKey) {
        output.WriteRawTag(26);
        output.WriteString(LicenseKey);
      }
      if (TotalDevices != 0) {
        // 32 = (4 << 3) | 0, a varint; a negative count takes ten bytes.
        output.WriteRawTag(32);
        output.WriteInt32(TotalDevices);
      }
      if (ActiveDevices != 0) {
        output.WriteRawTag(40);
        output.WriteInt32(ActiveDevices);
      }
      if (expirationDate_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(ExpirationDate);
      }
      // Unknown fields come last, so they survive a read and write round trip.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must match InternalWriteTo field for field, or the predicted size disagrees with the bytes
      // written.
      int size = 0;
      if (trialInfo_ != null) {
        // One tag byte, plus the nested message's length prefix and body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(TrialInfo);
      }
      if (licenseInfo_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(LicenseInfo);
      }
      if (HasLicenseKey) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(LicenseKey);
      }
      if (TotalDevices != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(TotalDevices);
      }
      if (ActiveDevices != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ActiveDevices);
      }
      if (expirationDate_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ExpirationDate);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(License other) {
      // A null source is ignored.
      if (other == null) {
        return;
      }
      // Nested messages are merged into this instance's own object, which is created first if
      // missing.
      if (other.trialInfo_ != null) {
        if (trialInfo_ == null) {
          TrialInfo = new global::SolleNix.Sciter.Types.TrialInfo();
        }
        TrialInfo.MergeFrom(other.TrialInfo);
      }
      if (other.licenseInfo_ != null) {
        if (licenseInfo_ == null) {
          LicenseInfo = new global::SolleNix.Sciter.Types.LicenseInfo();
        }
        LicenseInfo.MergeFrom(other.LicenseInfo);
      }
      // Presence decides: a source key set to an empty string overwrites this key, while an unset
      // source key leaves it alone.
      if (other.HasLicenseKey) {
        LicenseKey = other.LicenseKey;
      }
      // Zero counts in the source do not overwrite, so merging cannot reset a count to 0.
      if (other.TotalDevices != 0) {
        TotalDevices = other.TotalDevices;
      }
      if (other.ActiveDevices != 0) {
        ActiveDevices = other.ActiveDevices;
      }
      if (other.expirationDate_ != null) {
        if (expirationDate_ == null) {
          ExpirationDate = new Timestamp();
        }
        ExpirationDate.MergeFrom(other.ExpirationDate);
      }
      // Unknown fields from both messages are combined.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Parsed values are merged onto the current ones through InternalMergeFrom.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        // An end-group tag (low bits 4) stops reading so the enclosing reader can handle it.
        if ((tag & 7) == 4) {
          return;
        }
        switch(tag) {
          // Unrecognized tags, or known numbers with the wrong wire type, are kept in
          // _unknownFields.
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Nested message tags merge into the existing object when there is one, so repeated
          // occurrences combine.
          case 10: {
            if (trialInfo_ == null) {
              TrialInfo = new global::SolleNix.Sciter.Types.TrialInfo();
            }
            input.ReadMessage(TrialInfo);
            break;
          }
          case 18: {
            if (licenseInfo_ == null) {
              LicenseInfo = new global::SolleNix.Sciter.Types.LicenseInfo();
            }
            input.ReadMessage(LicenseInfo);
            break;
          }
          case 26: {
            // Reading any string, even an empty one, marks the key as present.
            LicenseKey = input.ReadString();
            break;
          }
          case 32: {
            // Counts are read as int32; if a count appears more than once, the last value wins.
            TotalDevices = input.ReadInt32();
            break;
          }
          case 40: {
            ActiveDevices = input.ReadInt32();
            break;
          }
          case 50: {
            if (expirationDate_ == null) {
              ExpirationDate = new Timestamp();
            }
            input.ReadMessage(ExpirationDate);
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
