/*
 * Holds a Protocol Buffers description of extension settings and a message type, EntireSettings,
 * that bundles nine optional nested settings messages into one object.
 * ExtensionsSettingsReflection decodes an embedded descriptor once, in its static constructor, and
 * exposes it through Descriptor. EntireSettings is read by the library through Parser, which ends
 * in InternalMergeFrom. It is written through WriteTo, which ends in InternalWriteTo.
 * CalculateSize must count exactly the bytes InternalWriteTo emits. Fields left null are skipped
 * on write, and tags the parser does not recognise are kept in _unknownFields so they survive a
 * read-then-write round trip.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Sollenix.Service.Models {

  /// <summary>Holder for reflection information generated from ExtensionsSettings.proto</summary>
  public static class ExtensionsSettingsReflection {
    #region Descriptor
    /// <summary>
    /// Set only by the static constructor below; the runtime runs that constructor before any
    /// static member is first used, so Descriptor is populated by the time a caller reads it.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Returns the descriptor built from the embedded bytes, which other code can use to look up
    /// message and enum types by reflection.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Builds the descriptor once per application domain; any failure while decoding or linking
    /// surfaces as a type initialisation exception on first use of this class.
    /// </summary>
    static ExtensionsSettingsReflection() {
      // The Base64 text is split into chunks and joined with string.Concat only to keep source
      // lines short; the joined text is decoded into the raw descriptor bytes.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChtleHRlbnNpb25zU2V0dGluZ3MucHJvdG8iyA0KEUV4dGVuc2lvbnNTZXR0",
            "aW5ncxIuCgZlbmFibGUYASABKAsyHi5nb29nbGUucHJvdG9idWYuQm9vbFZh",
            "bHVlEjoKD1NlbGVjdGVkRXh0ZW5zaW9uGAIgASgLMiEuZ29vZ2xlLnByb3Rv",
            "YnVmLkludDMyVmFsdWUSLgoGc3RhdHVzGAMgASgLMh4uZ29vZ2xlLnByb3Rv",
            "YnVmLkJvb2xWYWx1ZRITCgtibG9ja2VkRG9tYWluGAQgASgJEiYKCWtleXdv",
            "cmRzGAUgASgLMhMuZ29vZ2xlLnByb3RvYnVmLlN0cmluZxIvCglleHRlbnNp",
            "b25zGAYgAygLMhwuRXh0ZW5zaW9uc1NldHRpbmdzLkV4dGVuc2lvbhrCDAoJ",
            "RXh0ZW5zaW9uEh8KBEludDMyGAEgASgLMhEuZ29vZ2xlLnByb3RvYnVmLklu",
            "dBIiCgZTdHJpbmcYAiABKAsyEi5nb29nbGUucHJvdG9idWYuU3RyaW5nEiAK",
            "BUJvb2xzGAMgASgLMhEuZ29vZ2xlLnByb3RvYnVmLkJvb2wSGwoDSW50GAQg",
            "ASgLMg4uZ29vZ2xlLnByb3RvYnVmEioKB1RpbWVzdGFtGAUgASgLMhkuZ29v",
            "Z2xlLnByb3RvYnVmLlRpbWVzdGFtcBIqCgdUaW1lc3BjGAYgASgLMhkuZ29v",
            "Z2xlLnByb3RvYnVmLlRpbWVzdGFtcBIZCg5UZXh0Qm9vbFBhaXJNYXAYByAB",
            "KAsyARISCghJbnQzMkFycmF5GAggASgLMgASRQoKU3RyaW5nTWFwGAkgASgL",
            "MjEuRXh0ZW5zaW9uc1NldHRpbmdzLkV4dGVuc2lvbi5TdHJpbmdNYXBFbnRy",
            "eUgAEjIKCFVzZXJzY3JpcHQYCiABKAsyHi5FeHRlbnNpb25zU2V0dGluZ3Mu",
            "VXNlcnNjcmlwdEgAEhkKDUludDMyQXJyYXlHcm91cBgLIAEoClICGAEaLAoK",
            "SW50MzJBcnJheRIeCgRJdGVtGAEgAygLMhAuR3JvdXBJbnQzMkl0ZW0aMwoP",
            "VGV4dEJvb2xQYWlyTWFwEiAKBUl0ZW1zGAEgAygLMhEuVGV4dEJvb2xQYWly",
            "SXRlbRojCglTdHJpbmdNYXASFgoOU3RyaW5nQ29sbGVjdGlvbhgBIAEoCRox",
            "Cg5TdHJpbmdNYXBFbnRyeRILCgNLZXkYASABKAkSDQoFVmFsdWUYAiABKAk6",
            "AjgBQgcKBWl0ZW1zGrEDCgxVc2Vyc2NyaXB0SW5mbxIZCgtVc2Vyc2NyaXB0",
            "cxgBIAQoCzIECPycAxKfAQoHTWV0YURhdGEYAiADKAsyjgEuRXh0ZW5zaW9u",
            "c1NldHRpbmdzLlVzZXJzY3JpcHRJbmZvLk1ldGFEYXRhRW50cnkaaAoMTWV0",
            "YURhdGFFbnRyeRILCgNLZXkYASABKAkSESgKBVZhbHVlGAIgASgLMhkuZ29v",
            "Z2xlLnByb3RvYnVmLlRpbWVzdGFtcDoXGgY8FMBn9AIAWKQDcrgCGg0CSFRU",
            "UBAORswBSlkKB1JlZmVycmVkEh4KB3JlcXVpcmVkEMoDINkDKEYyDi5TY3Jp",
            "cHRPYmplY3RKDAoEbmFtZRDFAyDZAygHShAKBWNsYXNzEMYDINkDKBBKfgoC",
            "dXESA8QDGukDMuYDaHR0cHM6Ly9naXRodWIuY29tL3VCbG9jayUyMERldiUy",
            "MG1pcnJvciUyMFBhZ2RlbiUyMG9mJTIwcGhyYXNlcy9ibG9iLzc1ZjRiMDE3",
            "OTdmZGM2NzBhMTIwMTM5OTAxZGM1NWQ2ZTdiNTY2MzEvZGlzdC9zY3JpcHRs",
            "ZXRzL2ZldGNoaW5nLWFsbC1qcy5qcxgCIAUoDRgDIAUoDRgEIAUoDRgFIAUo",
            "DRgGIAUoDSDZAyiFAUoPCghkaXJlY3RpdmUQxwMg2QMoH0oICgdkaXJlY3QQ",
            "yAMg2QMoE0oKCgNwYXIQyQMg2QMoFUooCgdnbG9iYWxzEN8CGs4BCi1kaXN0",
            "L3Jlc291cmNlcy9wYWdlZGVuLm9mLnVibG9jay5wYXRjaC1hbGwubWluLmpz",
            "EAMgAygLMhAuVXNlcnNjcmlwdEl0ZW0qtQIKHFNldHRpbmdzSGFzaGVkU3Ry",
            "aW5nSW5kZXhlcxIQCgxJREVOVElUWV9OQU1FEAASGQoVRU5BQkxFXzFfRklF",
            "TERfVkFMVUUQARIZChVTRUxFQ1RFRF9FWFRFTlNJT04QAhIWChJBRERJVElP",
            "TkFMX1NFVFRJTkdTEAMSFgoSSU5URVJBQ1RJT05fU1RBVFVTEAQSEwoPQkxP",
            "Q0tFRF9ET01BSU5TEAUSGwoXQUxMT1dMSVNURURfRE9NQUlOX05BTUUQBhIU",
            "ChBBRERJVElPTkFMX0RBVEEwEAcSFAoQQURESVRJT05BTF9EQVRBMRAIEhQK",
            "EEFERElUSU9OQUxfREFUQTIQCRIUChBBRERJVElPTkFMX0RBVEEzEAoSFAoQ",
            "QURESVRJT05BTF9EQVRBNBALKosBCh5TZXR0aW5nc0hhc2hlZFN0cmluZ0lu",
            "dEluZGV4ZXMSFAoQRU5BQkxFXzJfRklFTERfSUQQABIUChBFTkFCTEVfMl9G",
            "SUVMRF9PUBABEhMKD0lOVEVSQUNUSU9OX1RZUEUQAhIYChRVU0VSX1dBTlRT",
            "X1RPX0JFX1JFQUwQA2IGcHJvdG8z"));
      // Links the decoded bytes against the Timestamp well-known type descriptor, which must be
      // listed as a dependency because the embedded description refers to it. It then pairs the
      // ExtensionType enum and each listed CLR message type with its parser and property names so
      // reflection can map descriptor fields to C# properties. The one entry with a second name
      // array names UserscriptDownloadUrl there, which the library treats as a oneof group.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Sollenix.Service.Models.ExtensionType)}, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Sollenix.Service.Models.ExtensionsSettings), global::Sollenix.Service.Models.ExtensionsSettings.Parser, new[]{ "Enable", "SelectedExtension", "Status" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Sollenix.Service.Models.Extensions), global::Sollenix.Service.Models.Extensions.Parser, new[]{ "Int32" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Sollenix.Service.Models.ExtensionMeta), global::Sollenix.Service.Models.ExtensionMeta.Parser, new[]{ "Id", "Name", "Images", "EnableOn", "Description", "DetailsInfo", "DetailsUrl", "Authors", "ArchiveLink", "ScriptLink", "UserscriptDownloadUrl", "InfoLink", "ManifestLink", "IconLink", "StartUrl", "PageLink", "IssueLink", "Js", "Status", "UserscriptEditUrl", "IssueSource", "Blog", "Version", "Feature", "Source", "UserscriptSupportUrl", "UserscriptUpdateUrl" }, new[]{ "UserscriptDownloadUrl" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Sollenix.Service.Models.UserscriptRequireItem), global::Sollenix.Service.Models.UserscriptRequireItem.Parser, new[]{ "Type", "UserscriptDownloadUrl" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Sollenix.Service.Models.UserscriptResourceItem), global::Sollenix.Service.Models.UserscriptResourceItem.Parser, new[]{ "Id", "Type", "UserscriptDownloadUrl", "ContentType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Sollenix.Service.Models.UserscriptLocalizationItem), global::Sollenix.Service.Models.UserscriptLocalizationItem.Parser, new[]{ "Locale", "LocaleGlobalObject" }, null, null, null, null)
          }));
    }
    #endregion

  }
  #region Messages
  /// <summary>
  /// Makes the debugger show the JSON diagnostic text from ToString instead of the bare type name,
  /// and without surrounding quotes.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  [global::System.Runtime.Serialization.DataContractAttribute]
  public sealed class EntireSettings : pb::IMessage<EntireSettings>, pb::IBufferMessage {
    /// <summary>
    /// One shared parser per type; the factory lambda hands it a fresh, empty EntireSettings to
    /// fill for every parse call.
    /// </summary>
    private static readonly pb::MessageParser<EntireSettings> _parser = new pb::MessageParser<EntireSettings>(() => new EntireSettings());
    /// <summary>
    /// Collects fields whose tags this type does not know; stays null until such a field is read or
    /// merged in, and every method below checks for null before using it.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Use this parser, for example Parser.ParseFrom(bytes), to build an instance; parsing goes
    /// through MergeFrom(CodedInputStream) and then InternalMergeFrom.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<EntireSettings> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Resolves to the first message type in the EntireSettingsReflection file descriptor, so the
      // order of message types in that descriptor must keep this message first.
      get { return global::Sollenix.Service.Models.EntireSettingsReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public EntireSettings() {
    }

    /// <summary>
    /// Deep copy: every non-null nested message is cloned rather than shared, so changing a nested
    /// setting on the copy leaves the source unchanged. Null fields stay null.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public EntireSettings(EntireSettings other) : this() {
      // The ternary keeps an unset field unset instead of turning it into an empty message, which
      // would change what HasValue-style null checks and serialisation see.
      adblockingSettings_ = other.adblockingSettings_ != null ? other.adblockingSettings_.Clone() : null;
      annoyancesBlockingSettings_ = other.annoyancesBlockingSettings_ != null ? other.annoyancesBlockingSettings_.Clone() : null;
      applicationSettings_ = other.applicationSettings_ != null ? other.applicationSettings_.Clone() : null;
      browserSecuritySettings_ = other.browserSecuritySettings_ != null ? other.browserSecuritySettings_.Clone() : null;
      networkSettings_ = other.networkSettings_ != null ? other.networkSettings_.Clone() : null;
      parentalControlSettings_ = other.parentalControlSettings_ != null ? other.parentalControlSettings_.Clone() : null;
      customTrackingProtectionSettings_ = other.customTrackingProtectionSettings_ != null ? other.customTrackingProtectionSettings_.Clone() : null;
      generalTrackingProtectionSettings_ = other.generalTrackingProtectionSettings_ != null ? other.generalTrackingProtectionSettings_.Clone() : null;
      extensionsSettings_ = other.extensionsSettings_ != null ? other.extensionsSettings_.Clone() : null;
      // Unknown fields are copied too, so a cloned message writes the same unrecognised data as
      // its source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public EntireSettings Clone() {
      // Delegates to the copy constructor, so Clone has the same deep-copy behaviour.
      return new EntireSettings(this);
    }

    /// <summary>Field number for the "adblockingSettings" field.</summary>
    public const int AdblockingSettingsFieldNumber = 1;
    /// <summary>
    /// Holds field number 1; null means not set, and InternalWriteTo writes nothing for it.
    /// </summary>
    private global::Sollenix.Service.Models.AdblockingSettings adblockingSettings_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::Sollenix.Service.Models.AdblockingSettings AdblockingSettings {
      get { return adblockingSettings_; }
      // No null check: assigning null clears the field, so it is dropped on the next write and
      // treated as unset by Equals and GetHashCode.
      set {
        adblockingSettings_ = value;
      }
    }

    /// <summary>Field number for the "annoyancesBlockingSettings" field.</summary>
    public const int AnnoyancesBlockingSettingsFieldNumber = 2;
    private global::Sollenix.Service.Models.AnnoyancesBlockingSettings annoyancesBlockingSettings_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::Sollenix.Service.Models.AnnoyancesBlockingSettings AnnoyancesBlockingSettings {
      get { return annoyancesBlockingSettings_; }
      set {
        annoyancesBlockingSettings_ = value;
      }
    }

    /// <summary>Field number for the "applicationSettings" field.</summary>
    public const int ApplicationSettingsFieldNumber = 3;
    private global::Sollenix.Service.Models.ApplicationSettings applicationSettings_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::Sollenix.Service.Models.ApplicationSettings ApplicationSettings {
      get { return applicationSettings_; }
      set {
        applicationSettings_ = value;
      }
    }

    /// <summary>Field number for the "BrowserSecuritySettings" field.</summary>
    public const int BrowserSecuritySettingsFieldNumber = 4;
    /// <summary>
    /// The property is named BrowserSecuritySettings but its type is BrowsingSecuritySettings; code
    /// that refers to it must use those names as they stand.
    /// </summary>
    private global::Sollenix.Service.Models.BrowsingSecuritySettings browserSecuritySettings_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::Sollenix.Service.Models.BrowsingSecuritySettings BrowserSecuritySettings {
      get { return browserSecuritySettings_; }
      set {
        browserSecuritySettings_ = value;
      }
    }

    /// <summary>Field number for the "networkSettings" field.</summary>
    public const int NetworkSettingsFieldNumber = 5;
    private global::Sollenix.Service.Models.NetworkSettings networkSettings_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::Sollenix.Service.Models.NetworkSettings NetworkSettings {
      get { return networkSettings_; }
      set {
        networkSettings_ = value;
      }
    }

    /// <summary>Field number for the "parentalControlSettings" field.</summary>
    public const int ParentalControlSettingsFieldNumber = 6;
    private global::Sollenix.Service.Models.ParentalControlSettings parentalControlSettings_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::Sollenix.Service.Models.ParentalControlSettings ParentalControlSettings {
      get { return parentalControlSettings_; }
      set {
        parentalControlSettings_ = value;
      }
    }

    /// <summary>Field number for the "CustomTrackingProtectionSettings" field.</summary>
    public const int CustomTrackingProtectionSettingsFieldNumber = 7;
    private global::Sollenix.Service.Models.CustomTrackingProtectionSettings customTrackingProtectionSettings_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::Sollenix.Service.Models.CustomTrackingProtectionSettings CustomTrackingProtectionSettings {
      get { return customTrackingProtectionSettings_; }
      set {
        customTrackingProtectionSettings_ = value;
      }
    }

    /// <summary>Field number for the "GeneralTrackingProtectionSettings" field.</summary>
    public const int GeneralTrackingProtectionSettingsFieldNumber = 8;
    private global::Sollenix.Service.Models.GeneralTrackingProtectionSettings generalTrackingProtectionSettings_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::Sollenix.Service.Models.GeneralTrackingProtectionSettings GeneralTrackingProtectionSettings {
      get { return generalTrackingProtectionSettings_; }
      set {
        generalTrackingProtectionSettings_ = value;
      }
    }

    /// <summary>Field number for the "extensionsSettings" field.</summary>
    public const int ExtensionsSettingsFieldNumber = 9;
    private global::Sollenix.Service.Models.ExtensionsSettings extensionsSettings_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::Sollenix.Service.Models.ExtensionsSettings ExtensionsSettings {
      get { return extensionsSettings_; }
      set {
        extensionsSettings_ = value;
      }
    }

    /// <summary>
    /// Casting with as turns any object of another type into null, which the typed overload below
    /// treats as not equal.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as EntireSettings);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(EntireSettings other) {
      // A null argument is never equal, even when every field of this instance is unset.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals returns true when both sides are null and otherwise calls the nested
      // message's own Equals, so comparison is by value down the whole tree. The first differing
      // field returns false at once.
      if (!object.Equals(AdblockingSettings, other.AdblockingSettings)) return false;
      if (!object.Equals(AnnoyancesBlockingSettings, other.AnnoyancesBlockingSettings)) return false;
      if (!object.Equals(ApplicationSettings, other.ApplicationSettings)) return false;
      if (!object.Equals(BrowserSecuritySettings, other.BrowserSecuritySettings)) return false;
      if (!object.Equals(NetworkSettings, other.NetworkSettings)) return false;
      if (!object.Equals(ParentalControlSettings, other.ParentalControlSettings)) return false;
      if (!object.Equals(CustomTrackingProtectionSettings, other.CustomTrackingProtectionSettings)) return false;
      if (!object.Equals(GeneralTrackingProtectionSettings, other.GeneralTrackingProtectionSettings)) return false;
      if (!object.Equals(ExtensionsSettings, other.ExtensionsSettings)) return false;
      // Unknown fields are part of equality: two messages with identical known settings but
      // different unrecognised data compare unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts from 1 and XORs in the hash of each non-null field, so unset fields contribute
      // nothing and the result does not depend on field order. Messages that are equal by Equals
      // hash the same, because both use the same fields plus unknown fields.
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
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces JSON text for logs and the debugger; it is meant for reading, not for parsing
      // back.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands the stream to the library, which calls InternalWriteTo below with a write context.
      output.WriteRawMessage(this);
    }

    /// <summary>
    /// Writes set fields in field-number order, 1 through 9, each as a tag followed by the
    /// length-prefixed nested message. Null fields produce no bytes at all.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (adblockingSettings_ != null) {
        // The tag is the field number shifted left three bits, ORed with wire type 2 for
        // length-delimited data: field 1 gives (1 << 3) | 2 = 10. The following cases use the same
        // rule, so 18 is field 2, 26 is field 3, and so on.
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
        // Field 9 gives (9 << 3) | 2 = 74, still below 128, so every tag in this message fits in
        // one varint byte.
        output.WriteRawTag(74);
        output.WriteMessage(ExtensionsSettings);
      }
      // Unknown fields are appended after all known ones, so data this type does not recognise is
      // written back out unchanged.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must match InternalWriteTo byte for byte. The library uses this total to size output
      // buffers and length prefixes, so adding a field to one method but not the other corrupts
      // the encoding.
      int size = 0;
      if (adblockingSettings_ != null) {
        // The 1 is the single tag byte; ComputeMessageSize adds the varint length prefix to the
        // nested message's own size. For example, a nested message of 200 bytes needs a 2-byte
        // prefix, so it counts 1 + 2 + 200 = 203.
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
      // Unknown fields report their own encoded size, tags included, so no tag byte is added here.
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(EntireSettings other) {
      // Merging from null does nothing and raises no error.
      if (other == null) {
        return;
      }
      // Only fields set in other are touched, so an unset field in other never clears a value
      // already present here.
      if (other.adblockingSettings_ != null) {
        if (adblockingSettings_ == null) {
          AdblockingSettings = new global::Sollenix.Service.Models.AdblockingSettings();
        }
        // Nested messages are merged recursively, not replaced: scalar values set in other
        // overwrite, repeated entries are appended, and deeper messages merge in the same way. A
        // missing target is created empty first so there is something to merge into.
        AdblockingSettings.MergeFrom(other.AdblockingSettings);
      }
      if (other.annoyancesBlockingSettings_ != null) {
        if (annoyancesBlockingSettings_ == null) {
          AnnoyancesBlockingSettings = new global::Sollenix.Service.Models.AnnoyancesBlockingSettings();
        }
        AnnoyancesBlockingSettings.MergeFrom(other.AnnoyancesBlockingSettings);
      }
      if (other.applicationSettings_ != null) {
        if (applicationSettings_ == null) {
          ApplicationSettings = new global::Sollenix.Service.Models.ApplicationSettings();
        }
        ApplicationSettings.MergeFrom(other.ApplicationSettings);
      }
      if (other.browserSecuritySettings_ != null) {
        if (browserSecuritySettings_ == null) {
          BrowserSecuritySettings = new global::Sollenix.Service.Models.BrowsingSecuritySettings();
        }
        BrowserSecuritySettings.MergeFrom(other.BrowserSecuritySettings);
      }
      if (other.networkSettings_ != null) {
        if (networkSettings_ == null) {
          NetworkSettings = new global::Sollenix.Service.Models.NetworkSettings();
        }
        NetworkSettings.MergeFrom(other.NetworkSettings);
      }
      if (other.parentalControlSettings_ != null) {
        if (parentalControlSettings_ == null) {
          ParentalControlSettings = new global::Sollenix.Service.Models.ParentalControlSettings();
        }
        ParentalControlSettings.MergeFrom(other.ParentalControlSettings);
      }
      if (other.customTrackingProtectionSettings_ != null) {
        if (customTrackingProtectionSettings_ == null) {
          CustomTrackingProtectionSettings = new global::Sollenix.Service.Models.CustomTrackingProtectionSettings();
        }
        CustomTrackingProtectionSettings.MergeFrom(other.CustomTrackingProtectionSettings);
      }
      if (other.generalTrackingProtectionSettings_ != null) {
        if (generalTrackingProtectionSettings_ == null) {
          GeneralTrackingProtectionSettings = new global::Sollenix.Service.Models.GeneralTrackingProtectionSettings();
        }
        GeneralTrackingProtectionSettings.MergeFrom(other.GeneralTrackingProtectionSettings);
      }
      if (other.extensionsSettings_ != null) {
        if (extensionsSettings_ == null) {
          ExtensionsSettings = new global::Sollenix.Service.Models.ExtensionsSettings();
        }
        ExtensionsSettings.MergeFrom(other.ExtensionsSettings);
      }
      // Unknown fields from both messages are combined rather than one replacing the other.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads into the existing instance through InternalMergeFrom, so calling this on an instance
      // that already has data merges the input into it instead of starting fresh.
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tags until the input ends, dispatching each to the field it encodes. If a field tag
    /// appears more than once, its message is merged into the one already read, which matches what
    /// MergeFrom(EntireSettings) does.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the current input or length-limited section, which ends
      // the loop.
      while ((tag = input.ReadTag()) != 0) {
      // The low three bits of a tag hold the wire type, and 4 marks the end of a group. Returning
      // here hands control back to whoever is reading the enclosing group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag not listed below, including a known field number sent with an unexpected
            // wire type, is kept as unknown data rather than rejected, so newer senders can add
            // fields without breaking this reader.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Tag 10 is field 1 with the length-delimited wire type; the later cases follow the same
          // rule up to 74 for field 9.
          case 10: {
            if (adblockingSettings_ == null) {
              AdblockingSettings = new global::Sollenix.Service.Models.AdblockingSettings();
            }
            // ReadMessage reads the length prefix and parses only that many bytes into the nested
            // message, merging into any value already present.
            input.ReadMessage(AdblockingSettings);
            break;
          }
          case 18: {
            if (annoyancesBlockingSettings_ == null) {
              AnnoyancesBlockingSettings = new global::Sollenix.Service.Models.AnnoyancesBlockingSettings();
            }
            input.ReadMessage(AnnoyancesBlockingSettings);
            break;
          }
          case 26: {
            if (applicationSettings_ == null) {
              ApplicationSettings = new global::Sollenix.Service.Models.ApplicationSettings();
            }
            input.ReadMessage(ApplicationSettings);
            break;
          }
          case 34: {
            if (browserSecuritySettings_ == null) {
              BrowserSecuritySettings = new global::Sollenix.Service.Models.BrowsingSecuritySettings();
            }
            input.ReadMessage(BrowserSecuritySettings);
            break;
          }
          case 42: {
            if (networkSettings_ == null) {
              NetworkSettings = new global::Sollenix.Service.Models.NetworkSettings();
            }
            input.ReadMessage(NetworkSettings);
            break;
          }
          case 50: {
            if (parentalControlSettings_ == null) {
              ParentalControlSettings = new global::Sollenix.Service.Models.ParentalControlSettings();
            }
            input.ReadMessage(ParentalControlSettings);
            break;
          }
          case 58: {
            if (customTrackingProtectionSettings_ == null) {
              CustomTrackingProtectionSettings = new global::Sollenix.Service.Models.CustomTrackingProtectionSettings();
            }
            input.ReadMessage(CustomTrackingProtectionSettings);
            break;
          }
          case 66: {
            if (generalTrackingProtectionSettings_ == null) {
              GeneralTrackingProtectionSettings = new global::Sollenix.Service.Models.GeneralTrackingProtectionSettings();
            }
            input.ReadMessage(GeneralTrackingProtectionSettings);
            break;
          }
          case 74: {
            // The target is created only when missing, so repeated occurrences of field 9
            // accumulate into one ExtensionsSettings instead of the last one winning.
            if (extensionsSettings_ == null) {
              ExtensionsSettings = new global::Sollenix.Service.Models.ExtensionsSettings();
            }
            input.ReadMessage(ExtensionsSettings);
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
