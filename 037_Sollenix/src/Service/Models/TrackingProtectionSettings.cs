#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.Serialization;
namespace Sollenix.Service.Models {

  #region Messages
  [DebuggerDisplay("{ToString(),nq}")]
  [DataContract()]
  public sealed class GeneralTrackingProtectionSettings : pb::IMessage<GeneralTrackingProtectionSettings>, pb::IBufferMessage {
    private static readonly pb::MessageParser<GeneralTrackingProtectionSettings> _parser = new pb::MessageParser<GeneralTrackingProtectionSettings>(() => new GeneralTrackingProtectionSettings());
    private pb::UnknownFieldSet _unknownFields;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static pb::MessageParser<GeneralTrackingProtectionSettings> Parser { get { return _parser; } }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Sollenix.Service.Models.TrackingProtectionSettingsReflection.Descriptor.MessageTypes[0]; }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public GeneralTrackingProtectionSettings() {
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public GeneralTrackingProtectionSettings(GeneralTrackingProtectionSettings other) : this() {
      enabled_ = other.enabled_;
      level_ = other.level_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public GeneralTrackingProtectionSettings Clone() {
      return new GeneralTrackingProtectionSettings(this);
    }

    /// <summary>Field number for the "enabled" field.</summary>
    public const int EnabledFieldNumber = 1;
    private bool enabled_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    [DataMember]
    public bool Enabled {
      get { return enabled_; }
      set {
        enabled_ = value;
      }
    }

    /// <summary>Field number for the "level" field.</summary>
    public const int LevelFieldNumber = 2;
    private global::Sollenix.Service.Models.TrackingSettingsLevel level_ = global::Sollenix.Service.Models.TrackingSettingsLevel.Unknown;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    [DataMember]
    public global::Sollenix.Service.Models.TrackingSettingsLevel Level {
      get { return level_; }
      set {
        level_ = value;
      }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as GeneralTrackingProtectionSettings);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool Equals(GeneralTrackingProtectionSettings other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Enabled != other.Enabled) return false;
      if (Level != other.Level) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (Enabled != false) hash ^= Enabled.GetHashCode();
      if (Level != global::Sollenix.Service.Models.TrackingSettingsLevel.Unknown) hash ^= Level.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (Enabled != false) {
        output.WriteRawTag(8);
        output.WriteBool(Enabled);
      }
      if (Level != global::Sollenix.Service.Models.TrackingSettingsLevel.Unknown) {
        output.WriteRawTag(16);
        output.WriteEnum((int) Level);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (Enabled != false) {
        size += 1 + 1;
      }
      if (Level != global::Sollenix.Service.Models.TrackingSettingsLevel.Unknown) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Level);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(GeneralTrackingProtectionSettings other) {
      if (other == null) {
        return;
      }
      if (other.Enabled != false) {
        Enabled = other.Enabled;
      }
      if (other.Level != global::Sollenix.Service.Models.TrackingSettingsLevel.Unknown) {
        Level = other.Level;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            Enabled = input.ReadBool();
            break;
          }
          case 16: {
            Level = (global::Sollenix.Service.Models.TrackingSettingsLevel) input.ReadEnum();
            break;
          }
        }
      }
    }

  }

  [DebuggerDisplay("{ToString(),nq}")]
  [DataContract()]
  public sealed class CustomTrackingProtectionSettings : pb::IMessage<CustomTrackingProtectionSettings>, pb::IBufferMessage {
    private static readonly pb::MessageParser<CustomTrackingProtectionSettings> _parser = new pb::MessageParser<CustomTrackingProtectionSettings>(() => new CustomTrackingProtectionSettings());
    private pb::UnknownFieldSet _unknownFields;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static pb::MessageParser<CustomTrackingProtectionSettings> Parser { get { return _parser; } }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Sollenix.Service.Models.TrackingProtectionSettingsReflection.Descriptor.MessageTypes[1]; }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public CustomTrackingProtectionSettings() {
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public CustomTrackingProtectionSettings(CustomTrackingProtectionSettings other) : this() {
      general_ = other.general_ != null ? other.general_.Clone() : null;
      trackingMethods_ = other.trackingMethods_ != null ? other.trackingMethods_.Clone() : null;
      browserApi_ = other.browserApi_ != null ? other.browserApi_.Clone() : null;
      windowsTracking_ = other.windowsTracking_ != null ? other.windowsTracking_.Clone() : null;
      miscellaneous_ = other.miscellaneous_ != null ? other.miscellaneous_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public CustomTrackingProtectionSettings Clone() {
      return new CustomTrackingProtectionSettings(this);
    }

    /// <summary>Field number for the "general" field.</summary>
    public const int GeneralFieldNumber = 1;
    private global::Sollenix.Service.Models.CustomTrackingProtectionSettingsGeneral general_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    [DataMember]
    public global::Sollenix.Service.Models.CustomTrackingProtectionSettingsGeneral General {
      get { return general_; }
      set {
        general_ = value;
      }
    }

    /// <summary>Field number for the "tracking_methods" field.</summary>
    public const int TrackingMethodsFieldNumber = 2;
    private global::Sollenix.Service.Models.CustomTrackingProtectionSettingsTrackingMethods trackingMethods_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    [DataMember]
    public global::Sollenix.Service.Models.CustomTrackingProtectionSettingsTrackingMethods TrackingMethods {
      get { return trackingMethods_; }
      set {
        trackingMethods_ = value;
      }
    }

    /// <summary>Field number for the "browser_api" field.</summary>
    public const int BrowserApiFieldNumber = 3;
    private global::Sollenix.Service.Models.CustomTrackingProtectionSettingsBrowserAPI browserApi_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    [DataMember]
    public global::Sollenix.Service.Models.CustomTrackingProtectionSettingsBrowserAPI BrowserApi {
      get { return browserApi_; }
      set {
        browserApi_ = value;
      }
    }

    /// <summary>Field number for the "windows_tracking" field.</summary>
    public const int WindowsTrackingFieldNumber = 4;
    private global::Sollenix.Service.Models.CustomTrackingProtectionSettingsWindowsTracking windowsTracking_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    [DataMember]
    public global::Sollenix.Service.Models.CustomTrackingProtectionSettingsWindowsTracking WindowsTracking {
      get { return windowsTracking_; }
      set {
        windowsTracking_ = value;
      }
    }

    /// <summary>Field number for the "miscellaneous" field.</summary>
    public const int MiscellaneousFieldNumber = 5;
    private global::Sollenix.Service.Models.CustomTrackingProtectionSettingsMiscellaneous miscellaneous_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    [DataMember]
    public global::Sollenix.Service.Models.CustomTrackingProtectionSettingsMiscellaneous Miscellaneous {
      get { return miscellaneous_; }
      set {
        miscellaneous_ = value;
      }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as CustomTrackingProtectionSettings);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool Equals(CustomTrackingProtectionSettings other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(General, other.General)) return false;
      if (!object.Equals(TrackingMethods, other.TrackingMethods)) return false;
      if (!object.Equals(BrowserApi, other.BrowserApi)) return false;
      if (!object.Equals(WindowsTracking, other.WindowsTracking)) return false;
      if (!object.Equals(Miscellaneous, other.Miscellaneous)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (general_ != null) hash ^= General.GetHashCode();
      if (trackingMethods_ != null) hash ^= TrackingMethods.GetHashCode();
      if (browserApi_ != null) hash ^= BrowserApi.GetHashCode();
      if (windowsTracking_ != null) hash ^= WindowsTracking.GetHashCode();
      if (miscellaneous_ != null) hash ^= Miscellaneous.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (general_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(General);
      }
      if (trackingMethods_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(TrackingMethods);
      }
      if (browserApi_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(BrowserApi);
      }
      if (windowsTracking_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(WindowsTracking);
      }
      if (miscellaneous_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(Miscellaneous);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (general_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(General);
      }
      if (trackingMethods_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(TrackingMethods);
      }
      if (browserApi_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(BrowserApi);
      }
      if (windowsTracking_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(WindowsTracking);
      }
      if (miscellaneous_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Miscellaneous);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(CustomTrackingProtectionSettings other) {
      if (other == null) {
        return;
      }
      if (other.general_ != null) {
        if (general_ == null) {
          General = new global::Sollenix.Service.Models.CustomTrackingProtectionSettingsGeneral();
        }
        General.MergeFrom(other.General);
      }
      if (other.trackingMethods_ != null) {
        if (trackingMethods_ == null) {
          TrackingMethods = new global::Sollenix.Service.Models.CustomTrackingProtectionSettingsTrackingMethods();
        }
        TrackingMethods.MergeFrom(other.TrackingMethods);
      }
      if (other.browserApi_ != null) {
        if (browserApi_ == null) {
          BrowserApi = new global::Sollenix.Service.Models.CustomTrackingProtectionSettingsBrowserAPI();
        }
        BrowserApi.MergeFrom(other.BrowserApi);
      }
      if (other.windowsTracking_ != null) {
        if (windowsTracking_ == null) {
          WindowsTracking = new global::Sollenix.Service.Models.CustomTrackingProtectionSettingsWindowsTracking();
        }
        WindowsTracking.MergeFrom(other.WindowsTracking);
      }
      if (other.miscellaneous_ != null) {
        if (miscellaneous_ == null) {
          Miscellaneous = new global::Sollenix.Service.Models.CustomTrackingProtectionSettingsMiscellaneous();
        }
        Miscellaneous.MergeFrom(other.Miscellaneous);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            if (general_ == null) {
              General = new global::Sollenix.Service.Models.CustomTrackingProtectionSettingsGeneral();
            }
            input.ReadMessage(General);
            break;
          }
          case 18: {
            if (trackingMethods_ == null) {
              TrackingMethods = new global::Sollenix.Service.Models.CustomTrackingProtectionSettingsTrackingMethods();
            }
            input.ReadMessage(TrackingMethods);
            break;
          }
          case 26: {
            if (browserApi_ == null) {
              BrowserApi = new global::Sollenix.Service.Models.CustomTrackingProtectionSettingsBrowserAPI();
            }
            input.ReadMessage(BrowserApi);
            break;
          }
          case 34: {
            if (windowsTracking_ == null) {
              WindowsTracking = new global::Sollenix.Service.Models.CustomTrackingProtectionSettingsWindowsTracking();
            }
            input.ReadMessage(WindowsTracking);
            break;
          }
          case 42: {
            if (miscellaneous_ == null) {
              Miscellaneous = new global::Sollenix.Service.Models.CustomTrackingProtectionSettingsMiscellaneous();
            }
            input.ReadMessage(Miscellaneous);
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
