/*
 * Gathers ten settings sub-messages into one protobuf message under field numbers 1 to 10:
 * adblocking, annoyances, application, browsing security, network, parental control, custom and
 * general tracking protection, extensions and regional filters. Construction fills every field
 * with an empty instance, so a new or parsed object has all sub-messages present unless one is set
 * to null or copied as null. Writing goes from WriteTo to InternalWriteTo in field-number order.
 * Reading goes from Parser or MergeFrom(CodedInputStream) to InternalMergeFrom. Both merge paths
 * merge into existing sub-messages rather than replacing them. Fields outside the schema are kept
 * as unknown fields and written after the known ones.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace SolleNix.Sciter.Types {

  #region Messages
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class EntireSettings : pb::IMessage<EntireSettings>, pb::IBufferMessage {
    /// <summary>
    /// Shared parser whose factory calls the public constructor, so each parse starts from an
    /// object whose ten sub-messages are already present and empty.
    /// </summary>
    private static readonly pb::MessageParser<EntireSettings> _parser = new pb::MessageParser<EntireSettings>(() => new EntireSettings());
    /// <summary>
    /// Holds fields whose tags this type does not handle. It stays null until one is read or merged
    /// in.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<EntireSettings> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Takes the first message type of the EntireSettingsReflection descriptor.
      get { return global::SolleNix.Sciter.Types.EntireSettingsReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public EntireSettings() {
      // Because defaults are allocated here, a parse that never sees field 6 still leaves
      // ParentalControlSettings as an empty instance rather than null.
      OnConstruction();
    }

    /// <summary>
    /// Called from the public constructor, and through this() from the copy constructor, which then
    /// overwrites every field set here.
    /// </summary>
    private void OnConstruction() {
      adblockingSettings_ = new global::SolleNix.Sciter.Types.AdblockingSettings();
      extensionsSettings_ = new global::SolleNix.Sciter.Types.ExtensionsSettings();
      parentalControlSettings_ = new global::SolleNix.Sciter.Types.ParentalControlSettings();
      customTrackingProtectionSettings_ = new global::SolleNix.Sciter.Types.CustomTrackingProtectionSettings();
      generalTrackingProtectionSettings_ = new global::SolleNix.Sciter.Types.GeneralTrackingProtectionSettings();
      browserSecuritySettings_ = new global::SolleNix.Sciter.Types.BrowsingSecuritySettings();
      applicationSettings_ = new global::SolleNix.Sciter.Types.ApplicationSettings();
      annoyancesBlockingSettings_ = new global::SolleNix.Sciter.Types.AnnoyancesBlockingSettings();
      networkSettings_ = new global::SolleNix.Sciter.Types.NetworkSettings();
      // The order of creation here does not follow the field numbers and has no effect on wire
      // order.
      regionalFiltersSettings_ = new global::SolleNix.Sciter.Types.RegionalFiltersSettings();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public EntireSettings(EntireSettings other) : this() {
      // Each sub-message is cloned rather than shared, so edits to the copy leave the source
      // alone. A null field in the source stays null and replaces the empty default that this()
      // created.
      adblockingSettings_ = other.adblockingSettings_ != null ? other.adblockingSettings_.Clone() : null;
      annoyancesBlockingSettings_ = other.annoyancesBlockingSettings_ != null ? other.annoyancesBlockingSettings_.Clone() : null;
      applicationSettings_ = other.applicationSettings_ != null ? other.applicationSettings_.Clone() : null;
      browserSecuritySettings_ = other.browserSecuritySettings_ != null ? other.browserSecuritySettings_.Clone() : null;
      networkSettings_ = other.networkSettings_ != null ? other.networkSettings_.Clone() : null;
      parentalControlSettings_ = other.parentalControlSettings_ != null ? other.parentalControlSettings_.Clone() : null;
      customTrackingProtectionSettings_ = other.customTrackingProtectionSettings_ != null ? other.customTrackingProtectionSettings_.Clone() : null;
      generalTrackingProtectionSettings_ = other.generalTrackingProtectionSettings_ != null ? other.generalTrackingProtectionSettings_.Clone() : null;
      extensionsSettings_ = other.extensionsSettings_ != null ? other.extensionsSettings_.Clone() : null;
      regionalFiltersSettings_ = other.regionalFiltersSettings_ != null ? other.regionalFiltersSettings_.Clone() : null;
      // Unrecognised data is copied as well, so the copy writes it back just as the source would.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public EntireSettings Clone() {
      // Deep copy through the copy constructor.
      return new EntireSettings(this);
    }

    /// <summary>Field number for the "AdblockingSettings" field.</summary>
    public const int AdblockingSettingsFieldNumber = 1;
    /// <summary>
    /// Field 1 is written under tag 10, computed as 1 &lt;&lt; 3 | 2, where 2 is the
    /// length-delimited wire type.
    /// </summary>
    private global::SolleNix.Sciter.Types.AdblockingSettings adblockingSettings_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::SolleNix.Sciter.Types.AdblockingSettings AdblockingSettings {
      get { return adblockingSettings_; }
      // The setter accepts null without defaulting. A null field is then left out of output, size,
      // hashing and merge-reading, and it compares unequal to an empty instance.
      set {
        adblockingSettings_ = value;
      }
    }

    /// <summary>Field number for the "AnnoyancesBlockingSettings" field.</summary>
    public const int AnnoyancesBlockingSettingsFieldNumber = 2;
    /// <summary>
    /// Field 2 is written under tag 18, computed as 2 &lt;&lt; 3 | 2.
    /// </summary>
    private global::SolleNix.Sciter.Types.AnnoyancesBlockingSettings annoyancesBlockingSettings_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::SolleNix.Sciter.Types.AnnoyancesBlockingSettings AnnoyancesBlockingSettings {
      get { return annoyancesBlockingSettings_; }
      set {
        annoyancesBlockingSettings_ = value;
      }
    }

    /// <summary>Field number for the "ApplicationSettings" field.</summary>
    public const int ApplicationSettingsFieldNumber = 3;
    private global::SolleNix.Sciter.Types.ApplicationSettings applicationSettings_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::SolleNix.Sciter.Types.ApplicationSettings ApplicationSettings {
      get { return applicationSettings_; }
      set {
        applicationSettings_ = value;
      }
    }

    /// <summary>Field number for the "BrowserSecuritySettings" field.</summary>
    public const int BrowserSecuritySettingsFieldNumber = 4;
    private global::SolleNix.Sciter.Types.BrowsingSecuritySettings browserSecuritySettings_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::SolleNix.Sciter.Types.BrowsingSecuritySettings BrowserSecuritySettings {
      get { return browserSecuritySettings_; }
      set {
        browserSecuritySettings_ = value;
      }
    }

    /// <summary>Field number for the "NetworkSettings" field.</summary>
    public const int NetworkSettingsFieldNumber = 5;
    private global::SolleNix.Sciter.Types.NetworkSettings networkSettings_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::SolleNix.Sciter.Types.NetworkSettings NetworkSettings {
      get { return networkSettings_; }
      set {
        networkSettings_ = value;
      }
    }

    /// <summary>Field number for the "ParentalControlSettings" field.</summary>
    public const int ParentalControlSettingsFieldNumber = 6;
    private global::SolleNix.Sciter.Types.ParentalControlSettings parentalControlSettings_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::SolleNix.Sciter.Types.ParentalControlSettings ParentalControlSettings {
      get { return parentalControlSettings_; }
      set {
        parentalControlSettings_ = value;
      }
    }

    /// <summary>Field number for the "CustomTrackingProtectionSettings" field.</summary>
    public const int CustomTrackingProtectionSettingsFieldNumber = 7;
    private global::SolleNix.Sciter.Types.CustomTrackingProtectionSettings customTrackingProtectionSettings_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::SolleNix.Sciter.Types.CustomTrackingProtectionSettings CustomTrackingProtectionSettings {
      get { return customTrackingProtectionSettings_; }
      set {
        customTrackingProtectionSettings_ = value;
      }
    }

    /// <summary>Field number for the "GeneralTrackingProtectionSettings" field.</summary>
    public const int GeneralTrackingProtectionSettingsFieldNumber = 8;
    private global::SolleNix.Sciter.Types.GeneralTrackingProtectionSettings generalTrackingProtectionSettings_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::SolleNix.Sciter.Types.GeneralTrackingProtectionSettings GeneralTrackingProtectionSettings {
      get { return generalTrackingProtectionSettings_; }
      set {
        generalTrackingProtectionSettings_ = value;
      }
    }

    /// <summary>Field number for the "ExtensionsSettings" field.</summary>
    public const int ExtensionsSettingsFieldNumber = 9;
    private global::SolleNix.Sciter.Types.ExtensionsSettings extensionsSettings_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::SolleNix.Sciter.Types.ExtensionsSettings ExtensionsSettings {
      get { return extensionsSettings_; }
      set {
        extensionsSettings_ = value;
      }
    }

    /// <summary>Field number for the "RegionalFiltersSettings" field.</summary>
    public const int RegionalFiltersSettingsFieldNumber = 10;
    /// <summary>
    /// Field 10 is written under tag 82, computed as 10 &lt;&lt; 3 | 2. This is the highest known
    /// tag and still fits in one byte.
    /// </summary>
    private global::SolleNix.Sciter.Types.RegionalFiltersSettings regionalFiltersSettings_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::SolleNix.Sciter.Types.RegionalFiltersSettings RegionalFiltersSettings {
      get { return regionalFiltersSettings_; }
      set {
        regionalFiltersSettings_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // An argument of any other type becomes null through the cast and compares unequal.
      return Equals(other as EntireSettings);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(EntireSettings other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two nulls as equal and null against an empty instance as unequal, so
      // a field set to null differs from a freshly built default.
      if (!object.Equals(AdblockingSettings, other.AdblockingSettings)) return false;
      if (!object.Equals(AnnoyancesBlockingSettings, other.AnnoyancesBlockingSettings)) return false;
      if (!object.Equals(ApplicationSettings, other.ApplicationSettings)) return false;
      if (!object.Equals(BrowserSecuritySettings, other.BrowserSecuritySettings)) return false;
      if (!object.Equals(NetworkSettings, other.NetworkSettings)) return false;
      if (!object.Equals(ParentalControlSettings, other.ParentalControlSettings)) return false;
      if (!object.Equals(CustomTrackingProtectionSettings, other.CustomTrackingProtectionSettings)) return false;
      if (!object.Equals(GeneralTrackingProtectionSettings, other.GeneralTrackingProtectionSettings)) return false;
      if (!object.Equals(ExtensionsSettings, other.ExtensionsSettings)) return false;
      if (!object.Equals(RegionalFiltersSettings, other.RegionalFiltersSettings)) return false;
      // Unknown fields count too, so two objects that agree on all ten settings still differ if
      // only one of them carries unrecognised data.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each non-null field. Null fields add nothing.
      int hash = 1;
      if (adblockingSettings_ != null) hash ^= AdblockingSettings.GetHashCode();
      if (annoyancesBlockingSettings_ != null) hash ^= AnnoyancesBlockingSettings.GetHashCode();
      if (applicationSettings_ != null) hash ^= ApplicationSettings.GetHashCode();
      if (browserSecuritySettings_ != null) hash ^= BrowserSecuritySettings.GetHashCode();
      if (networkSettings_ != null) hash ^= NetworkSettings.GetHashCode();
      if (parentalControlSettings_ != null) hash ^= ParentalControlSettings.GetHashCode();
      if (customTrackingProtectionSettings_ != null) hash ^= CustomTrackingProtectionSettings.GetHashCode();
      if (generalTrackingProtectionSettings_ != null) hash ^= GeneralTrackingProtectionSettings.GetHashCode();
      if (extensionsSettings_ != null) hash ^= ExtensionsSettings.GetHashCode();
      if (regionalFiltersSettings_ != null) hash ^= RegionalFiltersSettings.GetHashCode();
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
      // Passes to the buffer-based writer, which calls InternalWriteTo.
      output.WriteRawMessage(this);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in ascending number from 1 to 10, each only when non-null. Because
      // construction fills them all, a default object writes all ten.
      if (adblockingSettings_ != null) {
        // Tag 10 is field 1 with wire type 2. WriteMessage then writes the length prefix followed
        // by the sub-message body.
        output.WriteRawTag(10);
        output.WriteMessage(AdblockingSettings);
      }
      if (annoyancesBlockingSettings_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(AnnoyancesBlockingSettings);
      }
      if (applicationSettings_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(ApplicationSettings);
      }
      if (browserSecuritySettings_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(BrowserSecuritySettings);
      }
      if (networkSettings_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(NetworkSettings);
      }
      if (parentalControlSettings_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(ParentalControlSettings);
      }
      if (customTrackingProtectionSettings_ != null) {
        output.WriteRawTag(58);
        output.WriteMessage(CustomTrackingProtectionSettings);
      }
      if (generalTrackingProtectionSettings_ != null) {
        output.WriteRawTag(66);
        output.WriteMessage(GeneralTrackingProtectionSettings);
      }
      if (extensionsSettings_ != null) {
        output.WriteRawTag(74);
        output.WriteMessage(ExtensionsSettings);
      }
      if (regionalFiltersSettings_ != null) {
        output.WriteRawTag(82);
        output.WriteMessage(RegionalFiltersSettings);
      }
      // Unrecognised fields are written last, after every known field.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Mirrors InternalWriteTo field for field, so any change to which fields are written has to
      // be made in both.
      int size = 0;
      if (adblockingSettings_ != null) {
        // The 1 is the single-byte tag, and ComputeMessageSize adds the length prefix and the
        // body. An empty sub-message costs 1 + 1 + 0 = 2 bytes, so a freshly built object sizes to
        // 10 × 2 = 20 bytes.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(AdblockingSettings);
      }
      if (annoyancesBlockingSettings_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(AnnoyancesBlockingSettings);
      }
      if (applicationSettings_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ApplicationSettings);
      }
      if (browserSecuritySettings_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(BrowserSecuritySettings);
      }
      if (networkSettings_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(NetworkSettings);
      }
      if (parentalControlSettings_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ParentalControlSettings);
      }
      if (customTrackingProtectionSettings_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(CustomTrackingProtectionSettings);
      }
      if (generalTrackingProtectionSettings_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(GeneralTrackingProtectionSettings);
      }
      if (extensionsSettings_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ExtensionsSettings);
      }
      if (regionalFiltersSettings_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(RegionalFiltersSettings);
      }
      if (_unknownFields != null) {
        // Unknown fields add their own encoded size.
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(EntireSettings other) {
      if (other == null) {
        return;
      }
      // For each field, a null in other leaves this side unchanged. A non-null one is merged into
      // this side's sub-message, created first if it is null, rather than replacing it.
      if (other.adblockingSettings_ != null) {
        if (adblockingSettings_ == null) {
          AdblockingSettings = new global::SolleNix.Sciter.Types.AdblockingSettings();
        }
        // Because the merge happens in place, values already set here survive unless the other
        // sub-message overrides them. The other object's instance is never stored here.
        AdblockingSettings.MergeFrom(other.AdblockingSettings);
      }
      if (other.annoyancesBlockingSettings_ != null) {
        if (annoyancesBlockingSettings_ == null) {
          AnnoyancesBlockingSettings = new global::SolleNix.Sciter.Types.AnnoyancesBlockingSettings();
        }
        AnnoyancesBlockingSettings.MergeFrom(other.AnnoyancesBlockingSettings);
      }
      if (other.applicationSettings_ != null) {
        if (applicationSettings_ == null) {
          ApplicationSettings = new global::SolleNix.Sciter.Types.ApplicationSettings();
        }
        ApplicationSettings.MergeFrom(other.ApplicationSettings);
      }
      if (other.browserSecuritySettings_ != null) {
        if (browserSecuritySettings_ == null) {
          BrowserSecuritySettings = new global::SolleNix.Sciter.Types.BrowsingSecuritySettings();
        }
        BrowserSecuritySettings.MergeFrom(other.BrowserSecuritySettings);
      }
      if (other.networkSettings_ != null) {
        if (networkSettings_ == null) {
          NetworkSettings = new global::SolleNix.Sciter.Types.NetworkSettings();
        }
        NetworkSettings.MergeFrom(other.NetworkSettings);
      }
      if (other.parentalControlSettings_ != null) {
        if (parentalControlSettings_ == null) {
          ParentalControlSettings = new global::SolleNix.Sciter.Types.ParentalControlSettings();
        }
        ParentalControlSettings.MergeFrom(other.ParentalControlSettings);
      }
      if (other.customTrackingProtectionSettings_ != null) {
        if (customTrackingProtectionSettings_ == null) {
          CustomTrackingProtectionSettings = new global::SolleNix.Sciter.Types.CustomTrackingProtectionSettings();
        }
        CustomTrackingProtectionSettings.MergeFrom(other.CustomTrackingProtectionSettings);
      }
      if (other.generalTrackingProtectionSettings_ != null) {
        if (generalTrackingProtectionSettings_ == null) {
          GeneralTrackingProtectionSettings = new global::SolleNix.Sciter.Types.GeneralTrackingProtectionSettings();
        }
        GeneralTrackingProtectionSettings.MergeFrom(other.GeneralTrackingProtectionSettings);
      }
      if (other.extensionsSettings_ != null) {
        if (extensionsSettings_ == null) {
          ExtensionsSettings = new global::SolleNix.Sciter.Types.ExtensionsSettings();
        }
        ExtensionsSettings.MergeFrom(other.ExtensionsSettings);
      }
      if (other.regionalFiltersSettings_ != null) {
        if (regionalFiltersSettings_ == null) {
          RegionalFiltersSettings = new global::SolleNix.Sciter.Types.RegionalFiltersSettings();
        }
        RegionalFiltersSettings.MergeFrom(other.RegionalFiltersSettings);
      }
      // Unknown fields from both sides are combined.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads through the buffer-based parser, which calls InternalMergeFrom. Existing values are
      // merged into, not cleared first.
      input.ReadRawMessage(this);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // (tag & 7) extracts the wire type. Value 4 is end-group, which is left for an enclosing
      // parse to consume.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      // Tags are matched as whole values, so field number and wire type must both agree. Field 1
      // sent as a varint arrives as tag 8 (1 << 3 | 0), falls to default and is kept as unknown.
      switch(tag) {
          default:
            // Unrecognised tags are stored with their data so a later write keeps them.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // The existing instance is reused, usually the empty default, so repeated occurrences
            // of field 1 merge into one sub-message instead of the last one replacing the others.
            if (adblockingSettings_ == null) {
              AdblockingSettings = new global::SolleNix.Sciter.Types.AdblockingSettings();
            }
            // ReadMessage reads the length prefix and then parses exactly that many bytes into the
            // sub-message.
            input.ReadMessage(AdblockingSettings);
            break;
          }
          case 18: {
            if (annoyancesBlockingSettings_ == null) {
              AnnoyancesBlockingSettings = new global::SolleNix.Sciter.Types.AnnoyancesBlockingSettings();
            }
            input.ReadMessage(AnnoyancesBlockingSettings);
            break;
          }
          case 26: {
            if (applicationSettings_ == null) {
              ApplicationSettings = new global::SolleNix.Sciter.Types.ApplicationSettings();
            }
            input.ReadMessage(ApplicationSettings);
            break;
          }
          case 34: {
            if (browserSecuritySettings_ == null) {
              BrowserSecuritySettings = new global::SolleNix.Sciter.Types.BrowsingSecuritySettings();
            }
            input.ReadMessage(BrowserSecuritySettings);
            break;
          }
          case 42: {
            if (networkSettings_ == null) {
              NetworkSettings = new global::SolleNix.Sciter.Types.NetworkSettings();
            }
            input.ReadMessage(NetworkSettings);
            break;
          }
          case 50: {
            if (parentalControlSettings_ == null) {
              ParentalControlSettings = new global::SolleNix.Sciter.Types.ParentalControlSettings();
            }
            input.ReadMessage(ParentalControlSettings);
            break;
          }
          case 58: {
            if (customTrackingProtectionSettings_ == null) {
              CustomTrackingProtectionSettings = new global::SolleNix.Sciter.Types.CustomTrackingProtectionSettings();
            }
            input.ReadMessage(CustomTrackingProtectionSettings);
            break;
          }
          case 66: {
            if (generalTrackingProtectionSettings_ == null) {
              GeneralTrackingProtectionSettings = new global::SolleNix.Sciter.Types.GeneralTrackingProtectionSettings();
            }
            input.ReadMessage(GeneralTrackingProtectionSettings);
            break;
          }
          case 74: {
            if (extensionsSettings_ == null) {
              ExtensionsSettings = new global::SolleNix.Sciter.Types.ExtensionsSettings();
            }
            input.ReadMessage(ExtensionsSettings);
            break;
          }
          // Field 10 is the last known field, and any higher number goes to the default branch.
          case 82: {
            if (regionalFiltersSettings_ == null) {
              RegionalFiltersSettings = new global::SolleNix.Sciter.Types.RegionalFiltersSettings();
            }
            input.ReadMessage(RegionalFiltersSettings);
            break;
          }
        }
      }
    }
    
  }
  #endregion
}

#endregion
