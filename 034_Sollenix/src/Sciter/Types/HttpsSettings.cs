/*
 * Carries a set of HTTPS settings as a Google.Protobuf message: an on/off flag, a string, a
 * validity flag, a Timestamp, an enum mode, a second flag and a count. It converts the message to
 * and from the protobuf binary format. Writing goes from WriteTo into InternalWriteTo, with
 * CalculateSize predicting the byte count; reading goes through Parser or
 * MergeFrom(CodedInputStream) into the InternalMergeFrom tag loop. Scalars holding their default
 * (false, empty string, zero, the enum's zero value) are skipped when writing, sizing, hashing and
 * merging, so they cost no bytes. Tags the loop does not recognize are kept in _unknownFields and
 * written back after the known fields, and the Timestamp is the one field created up front by the
 * constructor.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace SolleNix.Sciter.Types {

  /// <summary>
  /// Mutable message type whose setters store values directly; only the string setter rejects null.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class HttpsSettings : pb::IMessage<HttpsSettings>, pb::IBufferMessage {
    /// <summary>
    /// One parser shared by all callers; its factory gives every parse a fresh HttpsSettings, so
    /// parsed instances never share state.
    /// </summary>
    private static readonly pb::MessageParser<HttpsSettings> _parser = new pb::MessageParser<HttpsSettings>(() => new HttpsSettings());
    /// <summary>
    /// Holds fields read with unrecognized tags; stays null until the first such field arrives.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<HttpsSettings> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 1 selects the second message type declared in the NetworkSettingsReflection
      // descriptor, which must be this message's position there.
      get { return global::SolleNix.Sciter.Types.NetworkSettingsReflection.Descriptor.MessageTypes[1]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public HttpsSettings() {
      OnConstruction();
    }

    /// <summary>
    /// Runs from every constructor and gives CertificateValidDate a fresh Timestamp, so a new
    /// instance writes field 4 even when nothing was set, unless the property is later set to null.
    /// </summary>
    private void OnConstruction() {
      certificateValidDate_ = new Timestamp();
    }

    /// <summary>
    /// The this() call runs OnConstruction first; its Timestamp is then replaced by a clone of the
    /// source's, or by null when the source has none.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public HttpsSettings(HttpsSettings other) : this() {
      enabled_ = other.enabled_;
      caCertificatePageUrl_ = other.caCertificatePageUrl_;
      isCertificateValid_ = other.isCertificateValid_;
      // Cloning gives the copy its own Timestamp, so merging into one instance's timestamp later
      // does not alter the other's.
      certificateValidDate_ = other.certificateValidDate_ != null ? other.certificateValidDate_.Clone() : null;
      filterEVCertificateMode_ = other.filterEVCertificateMode_;
      httpsExclusionsEnabled_ = other.httpsExclusionsEnabled_;
      httpsExclusionsCount_ = other.httpsExclusionsCount_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public HttpsSettings Clone() {
      return new HttpsSettings(this);
    }

    /// <summary>Field number for the "Enabled" field.</summary>
    public const int EnabledFieldNumber = 1;
    private bool enabled_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Enabled {
      get { return enabled_; }
      set {
        enabled_ = value;
      }
    }

    /// <summary>Field number for the "CaCertificatePageUrl" field.</summary>
    public const int CaCertificatePageUrlFieldNumber = 2;
    /// <summary>
    /// Starts as an empty string and the setter keeps it non-null, so the Length checks below never
    /// meet null.
    /// </summary>
    private string caCertificatePageUrl_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string CaCertificatePageUrl {
      get { return caCertificatePageUrl_; }
      set {
        // CheckNotNull throws on null instead of storing it.
        caCertificatePageUrl_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "IsCertificateValid" field.</summary>
    public const int IsCertificateValidFieldNumber = 3;
    private bool isCertificateValid_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool IsCertificateValid {
      get { return isCertificateValid_; }
      set {
        isCertificateValid_ = value;
      }
    }

    /// <summary>Field number for the "CertificateValidDate" field.</summary>
    public const int CertificateValidDateFieldNumber = 4;
    private Timestamp certificateValidDate_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Timestamp CertificateValidDate {
      get { return certificateValidDate_; }
      set {
        // Null is accepted here; a null timestamp is then left out of writing, sizing and hashing.
        certificateValidDate_ = value;
      }
    }

    /// <summary>Field number for the "FilterEVCertificateMode" field.</summary>
    public const int FilterEVCertificateModeFieldNumber = 5;
    private FilterEvCertificateMode filterEVCertificateMode_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public FilterEvCertificateMode FilterEVCertificateMode {
      get { return filterEVCertificateMode_; }
      set {
        filterEVCertificateMode_ = value;
      }
    }

    /// <summary>Field number for the "HttpsExclusionsEnabled" field.</summary>
    public const int HttpsExclusionsEnabledFieldNumber = 6;
    private bool httpsExclusionsEnabled_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HttpsExclusionsEnabled {
      get { return httpsExclusionsEnabled_; }
      set {
        httpsExclusionsEnabled_ = value;
      }
    }

    /// <summary>Field number for the "HttpsExclusionsCount" field.</summary>
    public const int HttpsExclusionsCountFieldNumber = 7;
    private int httpsExclusionsCount_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int HttpsExclusionsCount {
      get { return httpsExclusionsCount_; }
      set {
        httpsExclusionsCount_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // Anything that is not an HttpsSettings becomes null through the as cast and so compares
      // unequal.
      return Equals(other as HttpsSettings);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(HttpsSettings other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares field by field and returns false at the first difference; the Timestamps go
      // through object.Equals, so two nulls count as equal.
      if (Enabled != other.Enabled) return false;
      if (CaCertificatePageUrl != other.CaCertificatePageUrl) return false;
      if (IsCertificateValid != other.IsCertificateValid) return false;
      if (!object.Equals(CertificateValidDate, other.CertificateValidDate)) return false;
      if (FilterEVCertificateMode != other.FilterEVCertificateMode) return false;
      if (HttpsExclusionsEnabled != other.HttpsExclusionsEnabled) return false;
      if (HttpsExclusionsCount != other.HttpsExclusionsCount) return false;
      // Unrecognized fields take part too, so equal known values with different unknown data
      // compare unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each field that differs from its default, so default-valued fields
      // leave the hash unchanged.
      int hash = 1;
      if (Enabled != false) hash ^= Enabled.GetHashCode();
      if (CaCertificatePageUrl.Length != 0) hash ^= CaCertificatePageUrl.GetHashCode();
      if (IsCertificateValid != false) hash ^= IsCertificateValid.GetHashCode();
      if (certificateValidDate_ != null) hash ^= CertificateValidDate.GetHashCode();
      if (FilterEVCertificateMode != default(FilterEvCertificateMode)) hash ^= FilterEVCertificateMode.GetHashCode();
      if (HttpsExclusionsEnabled != false) hash ^= HttpsExclusionsEnabled.GetHashCode();
      if (HttpsExclusionsCount != 0) hash ^= HttpsExclusionsCount.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces diagnostic JSON text, which the DebuggerDisplay attribute on the class also
      // shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage hands the stream to InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each field is written as a one-byte tag, (field number << 3) | wire type, followed by its
      // value, in field-number order; Enabled is field 1 with varint type 0, so (1 << 3) | 0 = 8.
      if (Enabled != false) {
        output.WriteRawTag(8);
        output.WriteBool(Enabled);
      }
      if (CaCertificatePageUrl.Length != 0) {
        // Field 2 is length-delimited (type 2): (2 << 3) | 2 = 18, followed by a length prefix and
        // the UTF-8 bytes.
        output.WriteRawTag(18);
        output.WriteString(CaCertificatePageUrl);
      }
      if (IsCertificateValid != false) {
        output.WriteRawTag(24);
        output.WriteBool(IsCertificateValid);
      }
      if (certificateValidDate_ != null) {
        // 34 = (4 << 3) | 2; the nested Timestamp is written with its length first.
        output.WriteRawTag(34);
        output.WriteMessage(CertificateValidDate);
      }
      if (FilterEVCertificateMode != default(FilterEvCertificateMode)) {
        output.WriteRawTag(40);
        // The enum goes out as its integer value in a varint; tag 40 = (5 << 3) | 0.
        output.WriteEnum((int) FilterEVCertificateMode);
      }
      if (HttpsExclusionsEnabled != false) {
        output.WriteRawTag(48);
        output.WriteBool(HttpsExclusionsEnabled);
      }
      if (HttpsExclusionsCount != 0) {
        output.WriteRawTag(56);
        output.WriteInt32(HttpsExclusionsCount);
      }
      // Unknown fields are appended after the known ones, so they survive a read and write round
      // trip.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Mirrors InternalWriteTo field for field; a field added to one and not the other makes the
      // predicted size disagree with the bytes written.
      int size = 0;
      if (Enabled != false) {
        // One tag byte plus one byte for the bool's varint value.
        size += 1 + 1;
      }
      if (CaCertificatePageUrl.Length != 0) {
        // One tag byte; ComputeStringSize adds the length prefix and the UTF-8 byte count.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(CaCertificatePageUrl);
      }
      if (IsCertificateValid != false) {
        size += 1 + 1;
      }
      if (certificateValidDate_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(CertificateValidDate);
      }
      if (FilterEVCertificateMode != default(FilterEvCertificateMode)) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) FilterEVCertificateMode);
      }
      if (HttpsExclusionsEnabled != false) {
        size += 1 + 1;
      }
      if (HttpsExclusionsCount != 0) {
        // As an int32 varint, 0 to 127 take one byte, while any negative count takes ten.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(HttpsExclusionsCount);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(HttpsSettings other) {
      // A null source is ignored rather than rejected.
      if (other == null) {
        return;
      }
      // Only non-default source values overwrite, so merging cannot reset a field; merging a
      // source whose Enabled is false keeps this instance's true.
      if (other.Enabled != false) {
        Enabled = other.Enabled;
      }
      if (other.CaCertificatePageUrl.Length != 0) {
        CaCertificatePageUrl = other.CaCertificatePageUrl;
      }
      if (other.IsCertificateValid != false) {
        IsCertificateValid = other.IsCertificateValid;
      }
      // The source Timestamp is merged into this instance's own one, created first if null,
      // instead of its reference being taken over.
      if (other.certificateValidDate_ != null) {
        if (certificateValidDate_ == null) {
          CertificateValidDate = new Timestamp();
        }
        CertificateValidDate.MergeFrom(other.CertificateValidDate);
      }
      if (other.FilterEVCertificateMode != default(FilterEvCertificateMode)) {
        FilterEVCertificateMode = other.FilterEVCertificateMode;
      }
      if (other.HttpsExclusionsEnabled != false) {
        HttpsExclusionsEnabled = other.HttpsExclusionsEnabled;
      }
      if (other.HttpsExclusionsCount != 0) {
        HttpsExclusionsCount = other.HttpsExclusionsCount;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage calls InternalMergeFrom below, so parsed values are merged onto the current
      // ones rather than onto a blank message.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        // Low three bits equal to 4 mark an end-group tag; returning here leaves it to the
        // enclosing reader.
        if ((tag & 7) == 4) {
          return;
        }
        switch(tag) {
          // Unrecognized tags, including a known field number with an unexpected wire type, are
          // kept in _unknownFields.
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // A scalar that appears more than once keeps its last value.
          case 8: {
            Enabled = input.ReadBool();
            break;
          }
          case 18: {
            CaCertificatePageUrl = input.ReadString();
            break;
          }
          case 24: {
            IsCertificateValid = input.ReadBool();
            break;
          }
          // Repeated occurrences of field 4 merge into the same Timestamp instead of replacing it.
          case 34: {
            if (certificateValidDate_ == null) {
              CertificateValidDate = new Timestamp();
            }
            input.ReadMessage(CertificateValidDate);
            break;
          }
          case 40: {
            // The integer is cast without a range check, so values with no named
            // FilterEvCertificateMode member are kept as they are.
            FilterEVCertificateMode = (FilterEvCertificateMode) input.ReadEnum();
            break;
          }
          case 48: {
            HttpsExclusionsEnabled = input.ReadBool();
            break;
          }
          case 56: {
            HttpsExclusionsCount = input.ReadInt32();
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
