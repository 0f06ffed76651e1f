/*
 * Holds one userscript extension's metadata as a Protocol Buffers message and supports copying,
 * equality, hashing, binary writing and parsing. String fields are kept non-null, LastUpdateTime
 * and Content use null for absent, and every list is a RepeatedField. Writing runs WriteTo →
 * WriteRawMessage → InternalWriteTo, and reading runs MergeFrom(CodedInputStream) → ReadRawMessage
 * → InternalMergeFrom; both are keyed by tags built from the field-number constants, and
 * CalculateSize must predict exactly the bytes InternalWriteTo emits. Each list also has a List
 * proxy for DataContract serialization, while Json.NET is pointed at the RepeatedField property.
 * Unrecognized tags are kept in _unknownFields through copying, merging, equality and writing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Diagnostics;
using System.Linq;
using Newtonsoft.Json;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Sollenix.Service.Models
{
    /// <summary>
    /// Metadata of an extension (userscript).
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    [DataContract]
    public sealed class ExtensionMeta : pb::IMessage<ExtensionMeta>, pb::IBufferMessage
    {
        #region Constants

        /// <summary>
        /// Field number for uid field.
        /// </summary>
        public const int UidFieldNumber = 1;

        /// <summary>
        /// Field number for enabled field.
        /// </summary>
        public const int EnabledFieldNumber = 2;

        /// <summary>
        /// Field number for name field.
        /// </summary>
        public const int NameFieldNumber = 3;

        /// <summary>
        /// Field number for description field.
        /// </summary>
        public const int DescriptionFieldNumber = 4;

        /// <summary>
        /// Field number for homepage field.
        /// </summary>
        public const int HomepageFieldNumber = 5;

        /// <summary>
        /// Field number for version field.
        /// </summary>
        public const int VersionFieldNumber = 6;

        /// <summary>
        /// Field number for last update time field.
        /// </summary>
        public const int LastUpdateTimeFieldNumber = 7;

        /// <summary>
        /// Field number for download url field.
        /// </summary>
        public const int DownloadUrlFieldNumber = 8;

        /// <summary>
        /// Field number for unsafe csp required field.
        /// </summary>
        public const int UnsafeCspRequiredFieldNumber = 9;

        /// <summary>
        /// Field number for extension type field.
        /// </summary>
        public const int ExtensionTypeFieldNumber = 10;

        /// <summary>
        /// Field number for content field.
        /// </summary>
        public const int ContentFieldNumber = 11;

        /// <summary>
        /// Field number for last update check time field.
        /// </summary>
        public const int LastUpdateCheckTimeFieldNumber = 12;

        /// <summary>
        /// Field number for is no frame field.
        /// </summary>
        public const int IsNoFramesFieldNumber = 13;

        /// <summary>
        /// Field number for is custom field.
        /// </summary>
        public const int IsCustomFieldNumber = 14;

        /// <summary>
        /// Field number for script namespace field.
        /// </summary>
        public const int ScriptNamespaceFieldNumber = 15;

        /// <summary>
        /// Field number for run at field.
        /// </summary>
        public const int RunAtFieldNumber = 16;

        /// <summary>
        /// Field number for update url field.
        /// </summary>
        public const int UpdateUrlFieldNumber = 17;

        /// <summary>
        /// Field number for icon field.
        /// </summary>
        public const int IconFieldNumber = 18;

        /// <summary>
        /// Field number for match field.
        /// </summary>
        public const int MatchFieldNumber = 19;

        /// <summary>
        /// Field number for include field.
        /// </summary>
        public const int IncludeFieldNumber = 20;

        /// <summary>
        /// Field number for exclude field.
        /// </summary>
        public const int ExcludeFieldNumber = 21;

        /// <summary>
        /// Field number for grant field.
        /// </summary>
        public const int GrantFieldNumber = 22;

        /// <summary>
        /// Field number for connect field.
        /// </summary>
        public const int ConnectFieldNumber = 23;

        /// <summary>
        /// Field number for require field.
        /// </summary>
        public const int RequireFieldNumber = 24;

        /// <summary>
        /// Field number for resource field.
        /// </summary>
        public const int ResourceFieldNumber = 25;

        /// <summary>
        /// Field number for localized names field.
        /// </summary>
        public const int LocalizedNamesFieldNumber = 26;

        /// <summary>
        /// Field number for localized descriptions field.
        /// </summary>
        public const int LocalizedDescriptionsFieldNumber = 27;

        #endregion

        #region Static fields

        /// <summary>
        /// Shared parser whose factory builds a fresh ExtensionMeta for each parse, so a parsed
        /// message shares no state with another; the parser then fills it through
        /// InternalMergeFrom.
        /// </summary>
        private static readonly pb::MessageParser<ExtensionMeta> _parser = new pb::MessageParser<ExtensionMeta>(() => new ExtensionMeta());
        /// <summary>
        /// Null until InternalMergeFrom meets a tag it has no case for, or a merge or copy brings
        /// unknown data in; every use below either checks for null first or goes through a static
        /// helper that takes it as an argument.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        /// <summary>
        /// Value the Content getter returns while content_ is null, so readers see an empty string
        /// for an unset Content without it counting as set.
        /// </summary>
        private static readonly string ContentDefaultValue = global::System.String.Empty;

        /// <summary>
        /// Codec for the repeated match strings. The wire tag is the field number shifted left
        /// three bits plus wire type 2 (length-delimited), so 19 × 8 + 2 = 154. The same value is
        /// the case label that routes match entries in InternalMergeFrom, and the codec writes it
        /// before every element.
        /// </summary>
        private static readonly pb::FieldCodec<string> _repeated_match_codec
            = pb::FieldCodec.ForString(154);
        /// <summary>
        /// The other string lists follow the same rule: include is field 20, so 20 × 8 + 2 = 162,
        /// and exclude, grant and connect follow as 170, 178 and 186.
        /// </summary>
        private static readonly pb::FieldCodec<string> _repeated_include_codec
            = pb::FieldCodec.ForString(162);
        private static readonly pb::FieldCodec<string> _repeated_exclude_codec
            = pb::FieldCodec.ForString(170);
        private static readonly pb::FieldCodec<string> _repeated_grant_codec
            = pb::FieldCodec.ForString(178);
        private static readonly pb::FieldCodec<string> _repeated_connect_codec
            = pb::FieldCodec.ForString(186);
        /// <summary>
        /// Message-valued lists use ForMessage with the element type's parser, so each entry is
        /// read as its own nested message; require is field 24, giving 24 × 8 + 2 = 194.
        /// </summary>
        private static readonly pb::FieldCodec<global::Sollenix.Service.Models.UserscriptRequireItem> _repeated_require_codec
            = pb::FieldCodec.ForMessage(194, global::Sollenix.Service.Models.UserscriptRequireItem.Parser);
        private static readonly pb::FieldCodec<global::Sollenix.Service.Models.UserscriptResourceItem> _repeated_resource_codec
            = pb::FieldCodec.ForMessage(202, global::Sollenix.Service.Models.UserscriptResourceItem.Parser);
        /// <summary>
        /// Both localization lists use the same element type but stay apart by tag: localized names
        /// are field 26 (tag 210) and localized descriptions are field 27 (tag 218).
        /// </summary>
        private static readonly pb::FieldCodec<global::Sollenix.Service.Models.UserscriptLocalizationItem> _repeated_localizedNames_codec
            = pb::FieldCodec.ForMessage(210, global::Sollenix.Service.Models.UserscriptLocalizationItem.Parser);
        private static readonly pb::FieldCodec<global::Sollenix.Service.Models.UserscriptLocalizationItem> _repeated_localizedDescriptions_codec
            = pb::FieldCodec.ForMessage(218, global::Sollenix.Service.Models.UserscriptLocalizationItem.Parser);
        #endregion

        #region Fields

        /// <summary>
        /// Strings start as "" and every string setter rejects null, so the Length checks in
        /// GetHashCode, InternalWriteTo, CalculateSize and MergeFrom run without null tests. An
        /// empty string is treated as unset and is not written.
        /// </summary>
        private string uid_ = "";
        /// <summary>
        /// Bool fields count as set only when true. False is never written, so a false value and an
        /// absent one read back the same.
        /// </summary>
        private bool enabled_;
        private string name_ = "";
        private string description_ = "";
        private string homepage_ = "";
        private string version_ = "";
        /// <summary>
        /// No initializer here: null means the timestamp is absent. InternalWriteTo, CalculateSize
        /// and GetHashCode include it whenever it is non-null, so a Timestamp object holding
        /// default values is still written, unlike the scalar fields.
        /// </summary>
        private global::Google.Protobuf.WellKnownTypes.Timestamp lastUpdateTime_;
        private string downloadUrl_ = "";
        private bool unsafeCspRequired_;
        /// <summary>
        /// Serialization treats ExtensionType.Unknown as unset and skips it; any other value,
        /// including one with no named member, is written as its integer.
        /// </summary>
        private global::Sollenix.Service.Models.ExtensionType extensionType_;
        /// <summary>
        /// The one scalar with presence tracking. Null means unset, which is distinct from an empty
        /// string, and the getter hides the null behind ContentDefaultValue.
        /// </summary>
        private string content_;
        private string lastUpdateCheckTime_ = "";
        private bool isNoFrames_;
        private bool isCustom_;
        private string scriptNamespace_ = "";
        private string runAt_ = "";
        private string updateUrl_ = "";
        private string icon_ = "";
        /// <summary>
        /// The lists are created here and replaced by clones in the copy constructor. The getters
        /// hand out these same instances, so callers edit them in place.
        /// </summary>
        private pbc::RepeatedField<string> match_ = new pbc::RepeatedField<string>();
        private pbc::RepeatedField<string> include_ = new pbc::RepeatedField<string>();
        private pbc::RepeatedField<string> exclude_ = new pbc::RepeatedField<string>();
        private pbc::RepeatedField<string> grant_ = new pbc::RepeatedField<string>();
        private pbc::RepeatedField<string> connect_ = new pbc::RepeatedField<string>();
        /// <summary>
        /// The require, resource and localization lists hold nested messages; each element is
        /// written as a separate length-delimited entry under its list's tag.
        /// </summary>
        private pbc::RepeatedField<global::Sollenix.Service.Models.UserscriptRequireItem> require_ = new pbc::RepeatedField<global::Sollenix.Service.Models.UserscriptRequireItem>();
        private pbc::RepeatedField<global::Sollenix.Service.Models.UserscriptResourceItem> resource_ = new pbc::RepeatedField<global::Sollenix.Service.Models.UserscriptResourceItem>();
        private pbc::RepeatedField<global::Sollenix.Service.Models.UserscriptLocalizationItem> localizedNames_ = new pbc::RepeatedField<global::Sollenix.Service.Models.UserscriptLocalizationItem>();
        private pbc::RepeatedField<global::Sollenix.Service.Models.UserscriptLocalizationItem> localizedDescriptions_ = new pbc::RepeatedField<global::Sollenix.Service.Models.UserscriptLocalizationItem>();

        #endregion

        #region Static properties

        /// <summary>
        /// Gets the parser.
        /// </summary>
        [DebuggerNonUserCode]
        public static pb::MessageParser<ExtensionMeta> Parser { get { return _parser; } }

        /// <summary>
        /// Gets the ExtensionMeta descriptor.
        /// </summary>
        [DebuggerNonUserCode]
        public static pbr::MessageDescriptor Descriptor
        {
            // Index 2 picks the third message type declared in the ExtensionsSettingsReflection
            // file descriptor. The index has to follow the declaration order there, or the
            // descriptor returned would belong to a different message.
            get { return global::Sollenix.Service.Models.ExtensionsSettingsReflection.Descriptor.MessageTypes[2]; }
        }

        /// <summary>
        /// Explicit IMessage implementation returning the same static descriptor, so code holding
        /// only an IMessage reaches it too.
        /// </summary>
        [DebuggerNonUserCode]
        pbr::MessageDescriptor pb::IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        [DebuggerNonUserCode]
        public ExtensionMeta() {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="other"></param>
        [DebuggerNonUserCode]
        public ExtensionMeta(ExtensionMeta other) : this() {
          // Strings, bools and the enum are assigned directly. .NET strings are immutable, so
          // assigning them is enough to keep the copy independent of later changes to the source.
          uid_ = other.uid_;
          enabled_ = other.enabled_;
          name_ = other.name_;
          description_ = other.description_;
          homepage_ = other.homepage_;
          version_ = other.version_;
          // When present, the timestamp goes through Clone so the copy owns a separate Timestamp
          // object; otherwise the copy keeps null and stays absent.
          LastUpdateTime = other.lastUpdateTime_ != null ? other.LastUpdateTime.Clone() : null;
          downloadUrl_ = other.downloadUrl_;
          unsafeCspRequired_ = other.unsafeCspRequired_;
          extensionType_ = other.extensionType_;
          // The raw field is copied rather than the Content getter's result, so an unset value
          // stays null and HasContent reports the same on the copy.
          content_ = other.content_;
          lastUpdateCheckTime_ = other.lastUpdateCheckTime_;
          isNoFrames_ = other.isNoFrames_;
          isCustom_ = other.isCustom_;
          scriptNamespace_ = other.scriptNamespace_;
          runAt_ = other.runAt_;
          updateUrl_ = other.updateUrl_;
          icon_ = other.icon_;
          // Each list is replaced by its Clone, a new RepeatedField, so adding to or removing from
          // the copy's lists leaves the source's lists unchanged.
          match_ = other.match_.Clone();
          include_ = other.include_.Clone();
          exclude_ = other.exclude_.Clone();
          grant_ = other.grant_.Clone();
          connect_ = other.connect_.Clone();
          require_ = other.require_.Clone();
          resource_ = other.resource_.Clone();
          localizedNames_ = other.localizedNames_.Clone();
          localizedDescriptions_ = other.localizedDescriptions_.Clone();
          // Unknown fields are carried over too, so a copy writes back the same unrecognized data
          // as its source.
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        /// <summary>
        /// Clone method.
        /// </summary>
        /// <returns></returns>
        [DebuggerNonUserCode]
        public ExtensionMeta Clone() {
          // Builds the copy through the copy constructor above, so Clone() and new
          // ExtensionMeta(other) give the same result.
          return new ExtensionMeta(this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Field uid.
        /// </summary>
        [DebuggerNonUserCode]
        [DataMember]
        public string Uid {
          get { return uid_; }
          set {
            // ProtoPreconditions.CheckNotNull throws ArgumentNullException for null and otherwise
            // returns the value, which keeps uid_ non-null. Every other string setter below
            // follows the same rule.
            uid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>
        /// Field enabled.
        /// </summary>
        [DebuggerNonUserCode]
        [DataMember]
        public bool Enabled {
          get { return enabled_; }
          set {
            // A bool needs no check. Assigning false here makes the field count as unset when
            // writing, hashing and merging.
            enabled_ = value;
          }
        }

        /// <summary>
        /// Field name.
        /// </summary>
        [DebuggerNonUserCode]
        [DataMember]
        public string Name {
          get { return name_; }
          set {
            name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>
        /// Field description.
        /// </summary>
        [DebuggerNonUserCode]
        [DataMember]
        public string Description {
          get { return description_; }
          set {
            description_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>
        /// Field homepage.
        /// </summary>
        [DebuggerNonUserCode]
        [DataMember]
        public string Homepage {
          get { return homepage_; }
          set {
            homepage_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>
        /// Field version.
        /// </summary>
        [DebuggerNonUserCode]
        [DataMember]
        public string Version {
          get { return version_; }
          set {
            version_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>
        /// Field last_update_time.
        /// </summary>
        [DebuggerNonUserCode]
        [DataMember]
        public global::Google.Protobuf.WellKnownTypes.Timestamp LastUpdateTime {
          get { return lastUpdateTime_; }
          set {
            // Accepts null, which marks the timestamp absent. Readers of LastUpdateTime must
            // therefore expect null, unlike the string properties.
            lastUpdateTime_ = value;
          }
        }

        /// <summary>
        /// Field download_url.
        /// </summary>
        [DebuggerNonUserCode]
        [DataMember]
        public string DownloadUrl {
          get { return downloadUrl_; }
          set {
            downloadUrl_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>
        /// Field unsafe_csp_required.
        /// </summary>
        [DebuggerNonUserCode]
        [DataMember]
        public bool UnsafeCspRequired {
          get { return unsafeCspRequired_; }
          set {
            unsafeCspRequired_ = value;
          }
        }

        /// <summary>
        /// Field extension_type.
        /// </summary>
        [DebuggerNonUserCode]
        [DataMember]
        public global::Sollenix.Service.Models.ExtensionType ExtensionType {
          get { return extensionType_; }
          set {
            // The value is stored as given, with no check that it names a declared member.
            extensionType_ = value;
          }
        }

        /// <summary>
        /// Field content.
        /// </summary>
        [DebuggerNonUserCode]
        [DataMember]
        public string Content {
          // Falls back to ContentDefaultValue while unset, so reading never yields null even
          // though content_ can be null.
          get { return content_ ?? ContentDefaultValue; }
          set {
            // Assigning any non-null string, even "", makes HasContent true; only ClearContent
            // returns it to unset.
            content_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }
        /// <summary>Gets whether the "content" field is set</summary>
        [DebuggerNonUserCode]
        public bool HasContent {
          // Tests the raw field rather than the getter, because the getter turns unset into "" and
          // would hide the difference.
          get { return content_ != null; }
        }
        /// <summary>Clears the value of the "content" field</summary>
        [DebuggerNonUserCode]
        public void ClearContent() {
          // Resets Content to unset. Afterwards Content reads as ContentDefaultValue, and
          // InternalWriteTo, CalculateSize and GetHashCode skip it.
          content_ = null;
        }

        /// <summary>
        /// Field last_update_check_time.
        /// </summary>
        [DebuggerNonUserCode]
        [DataMember]
        public string LastUpdateCheckTime {
          get { return lastUpdateCheckTime_; }
          set {
            // Kept as a plain string with only the null check. No date format is enforced here,
            // unlike LastUpdateTime, which is a Timestamp.
            lastUpdateCheckTime_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>
        /// Field is_no_frames.
        /// </summary>
        [DebuggerNonUserCode]
        [DataMember]
        public bool IsNoFrames {
          get { return isNoFrames_; }
          set {
            isNoFrames_ = value;
          }
        }

        /// <summary>
        /// Field is_custom.
        /// </summary>
        [DebuggerNonUserCode]
        [DataMember]
        public bool IsCustom {
          get { return isCustom_; }
          set {
            isCustom_ = value;
          }
        }

        /// <summary>
        /// Field script_namespace.
        /// </summary>
        [DebuggerNonUserCode]
        [DataMember]
        public string ScriptNamespace {
          get { return scriptNamespace_; }
          set {
            scriptNamespace_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>
        /// Field runAt.
        /// </summary>
        [DebuggerNonUserCode]
        [DataMember]
        public string RunAt {
          get { return runAt_; }
          set {
            runAt_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        [DebuggerNonUserCode]
        private void MaybeInitMatch()
        {
            // Creates an empty list only when the field is null, so the proxy accessors never
            // dereference null; an existing list and its entries are left alone.
            if (match_ != null)
            {
                return;
            }
            match_ = new pbc::RepeatedField<string>();
        }
        
        /// <summary>
        /// List-typed view of match_. Because the class is a DataContract, this DataMember is what
        /// a data-contract serializer sees, while JsonIgnore keeps Json.NET on the Match property
        /// so the values are not emitted through both.
        /// </summary>
        [DataMember]
        [JsonIgnore]
        public List<string> MatchProxy
        {
            get
            {
                MaybeInitMatch();
                // ToList returns a new List on each call, so adding to the returned list does not
                // change match_. Changes go through the setter or through Match.
                return match_.ToList();
            }
            set
            {
                MaybeInitMatch();
                // The setter replaces the contents, not the list object, so a reference already
                // taken from Match sees the new entries. Example: match_ holds ["a", "b"]; after
                // MatchProxy = ["c"], the same instance holds ["c"].
                match_.Clear();
                match_.AddRange(value);
            }
        }

        /// <summary>
        /// Field match.
        /// </summary>
        [DebuggerNonUserCode]
        [JsonProperty]
        public pbc::RepeatedField<string> Match {
          // Get-only, so the list object cannot be swapped from outside; callers add or remove
          // entries on the returned instance.
          get { return match_; }
        }

        /// <summary>
        /// Update url field.
        /// </summary>
        [DebuggerNonUserCode]
        [DataMember]
        public string UpdateUrl
        {
            get { return updateUrl_; }
            set
            {
                updateUrl_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        [DebuggerNonUserCode]
        private void MaybeInitInclude()
        {
            if (include_ != null)
            {
                return;
            }
            include_ = new pbc::RepeatedField<string>();
        }

        /// <summary>
        /// Same proxy pattern as MatchProxy for include_: reads return a detached copy, and writes
        /// clear and refill the existing list.
        /// </summary>
        [DataMember]
        [JsonIgnore]
        public List<string> IncludeProxy
        {
            get
            {
                MaybeInitInclude();
                return include_.ToList();
            }
            set
            {
                MaybeInitInclude();
                include_.Clear();
                include_.AddRange(value);
            }
        }

        /// <summary>
        /// Field include.
        /// </summary>
        [DebuggerNonUserCode]
        [JsonProperty]
        public pbc::RepeatedField<string> Include {
          get { return include_; }
        }

        /// <summary>
        /// Icon url field.
        /// </summary>
        [DebuggerNonUserCode]
        [DataMember]
        public string Icon
        {
            get { return icon_; }
            set
            {
                icon_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        [DebuggerNonUserCode]
        private void MaybeInitExclude()
        {
            if (exclude_ != null)
            {
                return;
            }
            exclude_ = new pbc::RepeatedField<string>();
        }

        [DataMember]
        [JsonIgnore]
        public List<string> ExcludeProxy
        {
            get
            {
                MaybeInitExclude();
                return exclude_.ToList();
            }
            set
            {
                MaybeInitExclude();
                exclude_.Clear();
                exclude_.AddRange(value);
            }
        }

        /// <summary>
        /// Field exclude.
        /// </summary>
        [DebuggerNonUserCode]
        [JsonProperty]
        public pbc::RepeatedField<string> Exclude {
          get { return exclude_; }
        }

        [DebuggerNonUserCode]
        private void MaybeInitGrant()
        {
            if (grant_ != null)
            {
                return;
            }
            grant_ = new pbc::RepeatedField<string>();
        }

        [DataMember]
        [JsonIgnore]
        public List<string> GrantProxy
        {
            get
            {
                MaybeInitGrant();
                return grant_.ToList();
            }
            set
            {
                MaybeInitGrant();
                grant_.Clear();
                grant_.AddRange(value);
            }
        }

        /// <summary>
        /// Field grant.
        /// </summary>
        [DebuggerNonUserCode]
        [JsonProperty]
        public pbc::RepeatedField<string> Grant {
          get { return grant_; }
        }

        [DebuggerNonUserCode]
        private void MaybeInitConnect()
        {
            if (connect_ != null)
            {
                return;
            }
            connect_ = new pbc::RepeatedField<string>();
        }

        /// <summary>
        /// A value assigned through ConnectProxy is what Connect then returns, and entries added
        /// through Connect appear in the next ConnectProxy read, because both paths use the one
        /// connect_ list.
        /// </summary>
        [DataMember]
        [JsonIgnore]
        public List<string> ConnectProxy
        {
            get
            {
                MaybeInitConnect();
                return connect_.ToList();
            }
            set
            {
                MaybeInitConnect();
                connect_.Clear();
                connect_.AddRange(value);
            }
        }
        
        /// <summary>
        /// Field connect.
        /// </summary>
        [DebuggerNonUserCode]
        [JsonProperty]
        public pbc::RepeatedField<string> Connect {
          get { return connect_; }
        }

        [DebuggerNonUserCode]
        private void MaybeInitRequire()
        {
            if (require_ != null)
            {
                return;
            }
            require_ = new pbc::RepeatedField<global::Sollenix.Service.Models.UserscriptRequireItem>();
        }

        /// <summary>
        /// The require proxy copies the list but not its elements: the returned List holds the same
        /// UserscriptRequireItem objects as require_, so editing an element's fields changes this
        /// message.
        /// </summary>
        [DataMember]
        [JsonIgnore]
        public List<UserscriptRequireItem>RequireProxy
        {
            get
            {
                MaybeInitRequire();
                return require_.ToList();
            }
            set
            {
                MaybeInitRequire();
                require_.Clear();
                require_.AddRange(value);
            }
        }

        /// <summary>
        /// Field require.
        /// </summary>
        [DebuggerNonUserCode]
        [JsonProperty]
        public pbc::RepeatedField<global::Sollenix.Service.Models.UserscriptRequireItem> Require {
          get { return require_; }
        }

        [DebuggerNonUserCode]
        private void MaybeInitResource()
        {
            if (resource_ != null)
            {
                return;
            }
            resource_ = new pbc::RepeatedField<global::Sollenix.Service.Models.UserscriptResourceItem>();
        }

        [DataMember]
        [JsonIgnore]
        public List<UserscriptResourceItem> ResourceProxy
        {
            get
            {
                MaybeInitResource();  
                return resource_.ToList();
            }
            set
            {
                MaybeInitResource();
                resource_.Clear();
                resource_.AddRange(value);
            }
        }

        /// <summary>
        /// Field resource.
        /// </summary>
        [DebuggerNonUserCode]
        [JsonProperty]
        public pbc::RepeatedField<global::Sollenix.Service.Models.UserscriptResourceItem> Resource {
          get { return resource_; }
        }

        [DebuggerNonUserCode]
        private void MaybeInitLocalizedNames()
        {
            if (localizedNames_ != null)
            {
                return;
            }
            localizedNames_ = new pbc::RepeatedField<global::Sollenix.Service.Models.UserscriptLocalizationItem>();
        }

        /// <summary>
        /// Names and descriptions each get their own proxy and their own RepeatedField, even though
        /// they share an element type.
        /// </summary>
        [DataMember]
        [JsonIgnore]
        public List<UserscriptLocalizationItem> LocalizedNamesProxy
        {
            get
            {
                MaybeInitLocalizedNames();
                return localizedNames_.ToList();
            }
            set
            {
                MaybeInitLocalizedNames();
                localizedNames_.Clear();
                localizedNames_.AddRange(value);
            }
        }

        /// <summary>
        /// Field localized_names.
        /// </summary>
        [DebuggerNonUserCode]
        [JsonProperty]
        public pbc::RepeatedField<global::Sollenix.Service.Models.UserscriptLocalizationItem> LocalizedNames {
          get { return localizedNames_; }
        }

        [DebuggerNonUserCode]
        private void MaybeInitLocalizedDescriptions()
        {
            if (localizedDescriptions_ != null)
            {
                return;
            }
            localizedDescriptions_ = new pbc::RepeatedField<global::Sollenix.Service.Models.UserscriptLocalizationItem>();
        }

        [DataMember]
        [JsonIgnore]
        public List<UserscriptLocalizationItem> LocalizedDescriptionsProxy
        {
            get
            {
                MaybeInitLocalizedDescriptions();
                return localizedDescriptions_.ToList();
            }
            set
            {
                MaybeInitLocalizedDescriptions();
                localizedDescriptions_.Clear();
                localizedDescriptions_.AddRange(value);
            }
        }

        /// <summary>
        /// Field localized_descriptions.
        /// </summary>
        [DebuggerNonUserCode]
        [JsonProperty]
        public pbc::RepeatedField<global::Sollenix.Service.Models.UserscriptLocalizationItem> LocalizedDescriptions {
          get { return localizedDescriptions_; }
        }

        #endregion

        #region Equality
        /// <summary>
        /// Equals method.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        [DebuggerNonUserCode]
        public override bool Equals(object other) {
          // The as cast yields null for any object that is not an ExtensionMeta, and the typed
          // Equals returns false for null.
          return Equals(other as ExtensionMeta);
        }

        /// <summary>
        /// Equals for current type.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        [DebuggerNonUserCode]
        public bool Equals(ExtensionMeta other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          // The same instance is equal without comparing any field.
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // Strings compare with ==, an ordinal, case-sensitive comparison, so "ABC" and "abc"
          // differ.
          if (Uid != other.Uid) return false;
          if (Enabled != other.Enabled) return false;
          if (Name != other.Name) return false;
          if (Description != other.Description) return false;
          if (Homepage != other.Homepage) return false;
          if (Version != other.Version) return false;
          // object.Equals covers null on either side: two absent timestamps are equal, and absent
          // versus present is not.
          if (!object.Equals(LastUpdateTime, other.LastUpdateTime)) return false;
          if (DownloadUrl != other.DownloadUrl) return false;
          if (UnsafeCspRequired != other.UnsafeCspRequired) return false;
          if (ExtensionType != other.ExtensionType) return false;
          // Compared through the Content getter, so an unset Content and one set to "" compare as
          // equal here.
          if (Content != other.Content) return false;
          if (LastUpdateCheckTime != other.LastUpdateCheckTime) return false;
          if (IsNoFrames != other.IsNoFrames) return false;
          if (IsCustom != other.IsCustom) return false;
          if (ScriptNamespace != other.ScriptNamespace) return false;
          if (RunAt != other.RunAt) return false;
          if (UpdateUrl != other.UpdateUrl) return false;
          if (Icon != other.Icon) return false;
          // Lists are compared with RepeatedField.Equals, element by element in order, not by
          // reference.
          if(!match_.Equals(other.match_)) return false;
          if(!include_.Equals(other.include_)) return false;
          if(!exclude_.Equals(other.exclude_)) return false;
          if(!grant_.Equals(other.grant_)) return false;
          if(!connect_.Equals(other.connect_)) return false;
          if(!require_.Equals(other.require_)) return false;
          if(!resource_.Equals(other.resource_)) return false;
          if(!localizedNames_.Equals(other.localizedNames_)) return false;
          if(!localizedDescriptions_.Equals(other.localizedDescriptions_)) return false;
          // Unknown fields take part too, so two messages with identical known fields still differ
          // if only one carried unrecognized data from parsing.
          return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// Hashing.
        /// </summary>
        /// <returns></returns>
        [DebuggerNonUserCode]
        public override int GetHashCode() {
          // Starts at 1 and XORs in each scalar's hash only when it holds a non-default value, the
          // same test InternalWriteTo uses to decide what to write.
          int hash = 1;
          if (Uid.Length != 0) hash ^= Uid.GetHashCode();
          // Example: with Enabled true and every other scalar at its default, this step gives 1 ^
          // true.GetHashCode() = 1 ^ 1 = 0, before the list hashes are mixed in.
          if (Enabled != false) hash ^= Enabled.GetHashCode();
          if (Name.Length != 0) hash ^= Name.GetHashCode();
          if (Description.Length != 0) hash ^= Description.GetHashCode();
          if (Homepage.Length != 0) hash ^= Homepage.GetHashCode();
          if (Version.Length != 0) hash ^= Version.GetHashCode();
          // Checks the raw field, so an absent timestamp adds nothing.
          if (lastUpdateTime_ != null) hash ^= LastUpdateTime.GetHashCode();
          if (DownloadUrl.Length != 0) hash ^= DownloadUrl.GetHashCode();
          if (UnsafeCspRequired != false) hash ^= UnsafeCspRequired.GetHashCode();
          if (ExtensionType != global::Sollenix.Service.Models.ExtensionType.Unknown) hash ^= ExtensionType.GetHashCode();
          // Only a set Content is hashed; an unset one adds nothing.
          if (HasContent) hash ^= Content.GetHashCode();
          if (LastUpdateCheckTime.Length != 0) hash ^= LastUpdateCheckTime.GetHashCode();
          if (IsNoFrames != false) hash ^= IsNoFrames.GetHashCode();
          if (IsCustom != false) hash ^= IsCustom.GetHashCode();
          if (ScriptNamespace.Length != 0) hash ^= ScriptNamespace.GetHashCode();
          if (RunAt.Length != 0) hash ^= RunAt.GetHashCode();
          if (UpdateUrl.Length != 0) hash ^= UpdateUrl.GetHashCode();
          if (Icon.Length != 0) hash ^= Icon.GetHashCode();
          // Lists are mixed in unconditionally, each through RepeatedField.GetHashCode over its
          // contents.
          hash ^= match_.GetHashCode();
          hash ^= include_.GetHashCode();
          hash ^= exclude_.GetHashCode();
          hash ^= grant_.GetHashCode();
          hash ^= connect_.GetHashCode();
          hash ^= require_.GetHashCode();
          hash ^= resource_.GetHashCode();
          hash ^= localizedNames_.GetHashCode();
          hash ^= localizedDescriptions_.GetHashCode();
          // The null check is needed because _unknownFields stays null until unknown data appears.
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }
        #endregion

        #region ToString
        /// <summary>
        /// Prints the fields of this message in JSON format, for use in debugging.
        /// </summary>
        /// <returns></returns>
        [DebuggerNonUserCode]
        public override string ToString() {
          // ToDiagnosticString renders the message as JSON; the DebuggerDisplay attribute on the
          // class shows this string in the debugger.
          return pb::JsonFormatter.ToDiagnosticString(this);
        }
        #endregion

        #region ReadWrite
        /// <summary>
        /// Serialize to output stream.
        /// </summary>
        /// <param name="output"></param>
        [DebuggerNonUserCode]
        public void WriteTo(pb::CodedOutputStream output) {
          // WriteRawMessage calls back into InternalWriteTo below through IBufferMessage, so all
          // field writing lives in that one method.
          output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // Writes fields in ascending field-number order and skips every scalar at its default:
          // empty string, false, Unknown enum, null timestamp or unset Content. Each condition
          // here has a matching one in CalculateSize, and changing one without the other makes the
          // computed size disagree with the bytes written.
          if (Uid.Length != 0) {
            // Tag 10 is field 1 with wire type 2 (1 × 8 + 2 = 10), followed by the string's length
            // and its UTF-8 bytes.
            output.WriteRawTag(10);
            output.WriteString(Uid);
          }
          if (Enabled != false) {
            // Bools use wire type 0 (varint): field 2 gives 2 × 8 + 0 = 16, and the value takes
            // one byte.
            output.WriteRawTag(16);
            output.WriteBool(Enabled);
          }
          if (Name.Length != 0) {
            output.WriteRawTag(26);
            output.WriteString(Name);
          }
          if (Description.Length != 0) {
            output.WriteRawTag(34);
            output.WriteString(Description);
          }
          if (Homepage.Length != 0) {
            output.WriteRawTag(42);
            output.WriteString(Homepage);
          }
          if (Version.Length != 0) {
            output.WriteRawTag(50);
            output.WriteString(Version);
          }
          if (lastUpdateTime_ != null) {
            // The timestamp is a nested message written under tag 58 (7 × 8 + 2), followed by its
            // length and bytes.
            output.WriteRawTag(58);
            output.WriteMessage(LastUpdateTime);
          }
          if (DownloadUrl.Length != 0) {
            output.WriteRawTag(66);
            output.WriteString(DownloadUrl);
          }
          if (UnsafeCspRequired != false) {
            output.WriteRawTag(72);
            output.WriteBool(UnsafeCspRequired);
          }
          if (ExtensionType != global::Sollenix.Service.Models.ExtensionType.Unknown) {
            // The enum is written as a varint of its integer value under tag 80 (10 × 8 + 0).
            output.WriteRawTag(80);
            output.WriteEnum((int) ExtensionType);
          }
          if (HasContent) {
            // Unlike the other strings, a set Content is written even when empty: Content = ""
            // produces tag 90 and a zero length byte, two bytes in total.
            output.WriteRawTag(90);
            output.WriteString(Content);
          }
          if (LastUpdateCheckTime.Length != 0) {
            output.WriteRawTag(98);
            output.WriteString(LastUpdateCheckTime);
          }
          if (IsNoFrames != false) {
            output.WriteRawTag(104);
            output.WriteBool(IsNoFrames);
          }
          if (IsCustom != false) {
            output.WriteRawTag(112);
            output.WriteBool(IsCustom);
          }
          if (ScriptNamespace.Length != 0) {
            output.WriteRawTag(122);
            output.WriteString(ScriptNamespace);
          }
          if (RunAt.Length != 0) {
            // From field 16 on, the tag no longer fits in one varint byte. 16 × 8 + 2 = 130 is
            // encoded as the bytes 130 and 1: the low seven bits with the continuation bit set,
            // then the remaining high bit. RunAt, UpdateUrl and Icon each take two tag bytes.
            output.WriteRawTag(130, 1);
            output.WriteString(RunAt);
          }
          if (UpdateUrl.Length != 0) {
            output.WriteRawTag(138, 1);
            output.WriteString(UpdateUrl);
          }
          if (Icon.Length != 0) {
            output.WriteRawTag(146, 1);
            output.WriteString(Icon);
          }
          // Each list writes one tag and one value per element through its codec, and an empty
          // list writes nothing. The lists come after the scalars, in field order 19 to 27.
          match_.WriteTo(ref output, _repeated_match_codec);
          include_.WriteTo(ref output, _repeated_include_codec);
          exclude_.WriteTo(ref output, _repeated_exclude_codec);
          grant_.WriteTo(ref output, _repeated_grant_codec);
          connect_.WriteTo(ref output, _repeated_connect_codec);
          require_.WriteTo(ref output, _repeated_require_codec);
          resource_.WriteTo(ref output, _repeated_resource_codec);
          localizedNames_.WriteTo(ref output, _repeated_localizedNames_codec);
          localizedDescriptions_.WriteTo(ref output, _repeated_localizedDescriptions_codec);
          // Unknown fields go last, so unrecognized data read by InternalMergeFrom is written out
          // again.
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        /// <summary>
        /// Calculates the size of this message for Protocol Buffers.
        /// </summary>
        /// <returns></returns>
        [DebuggerNonUserCode]
        public int CalculateSize() {
          // Sums tag bytes plus value bytes for exactly the fields InternalWriteTo writes, so the
          // two methods must stay in step whenever a field is added or its skip condition changes.
          int size = 0;
          if (Uid.Length != 0) {
            // Example: Uid = "abc" costs 1 tag byte + ComputeStringSize("abc") = 1 + (1 length
            // byte + 3 bytes) = 5.
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Uid);
          }
          if (Enabled != false) {
            // One tag byte plus one byte for the bool value.
            size += 1 + 1;
          }
          if (Name.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
          }
          if (Description.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Description);
          }
          if (Homepage.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Homepage);
          }
          if (Version.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Version);
          }
          if (lastUpdateTime_ != null) {
            // ComputeMessageSize includes the nested message's length prefix as well as its body.
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(LastUpdateTime);
          }
          if (DownloadUrl.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(DownloadUrl);
          }
          if (UnsafeCspRequired != false) {
            size += 1 + 1;
          }
          if (ExtensionType != global::Sollenix.Service.Models.ExtensionType.Unknown) {
            // The enum's size depends on the varint length of its integer value.
            size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ExtensionType);
          }
          if (HasContent) {
            // Uses HasContent to mirror InternalWriteTo, so a set but empty Content still counts 1
            // + 1 = 2 bytes.
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Content);
          }
          if (LastUpdateCheckTime.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(LastUpdateCheckTime);
          }
          if (IsNoFrames != false) {
            size += 1 + 1;
          }
          if (IsCustom != false) {
            size += 1 + 1;
          }
          if (ScriptNamespace.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(ScriptNamespace);
          }
          if (RunAt.Length != 0) {
            // Fields 16 to 18 take two tag bytes, matching the two-byte tags written above; RunAt
            // = "x" costs 2 + 1 + 1 = 4.
            size += 2 + pb::CodedOutputStream.ComputeStringSize(RunAt);
          }
          if (UpdateUrl.Length != 0) {
            size += 2 + pb::CodedOutputStream.ComputeStringSize(UpdateUrl);
          }
          if (Icon.Length != 0) {
            size += 2 + pb::CodedOutputStream.ComputeStringSize(Icon);
          }
          // Each list's codec counts a tag and a value for every element.
          size += match_.CalculateSize(_repeated_match_codec);
          size += include_.CalculateSize(_repeated_include_codec);
          size += exclude_.CalculateSize(_repeated_exclude_codec);
          size += grant_.CalculateSize(_repeated_grant_codec);
          size += connect_.CalculateSize(_repeated_connect_codec);
          size += require_.CalculateSize(_repeated_require_codec);
          size += resource_.CalculateSize(_repeated_resource_codec);
          size += localizedNames_.CalculateSize(_repeated_localizedNames_codec);
          size += localizedDescriptions_.CalculateSize(_repeated_localizedDescriptions_codec);
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        /// <summary>
        /// Merge from current object.
        /// </summary>
        /// <param name="other"></param>
        [DebuggerNonUserCode]
        public void MergeFrom(ExtensionMeta other) {
          // A null source is ignored and this message is left unchanged.
          if (other == null) {
            return;
          }
          // A scalar from other overwrites this message's value only when it is non-default, so
          // merging cannot clear a field. If this has Name "a" and other has Name "", Name stays
          // "a"; if other has Name "b", it becomes "b".
          if (other.Uid.Length != 0) {
            Uid = other.Uid;
          }
          // Likewise, a false in other leaves a true here unchanged.
          if (other.Enabled != false) {
            Enabled = other.Enabled;
          }
          if (other.Name.Length != 0) {
            Name = other.Name;
          }
          if (other.Description.Length != 0) {
            Description = other.Description;
          }
          if (other.Homepage.Length != 0) {
            Homepage = other.Homepage;
          }
          if (other.Version.Length != 0) {
            Version = other.Version;
          }
          if (other.lastUpdateTime_ != null) {
            // Creates the timestamp first if it is absent, then merges other's values into it
            // instead of taking other's object, so the two messages do not share a Timestamp.
            if (lastUpdateTime_ == null) {
              LastUpdateTime = new global::Google.Protobuf.WellKnownTypes.Timestamp();
            }
            LastUpdateTime.MergeFrom(other.LastUpdateTime);
          }
          if (other.DownloadUrl.Length != 0) {
            DownloadUrl = other.DownloadUrl;
          }
          if (other.UnsafeCspRequired != false) {
            UnsafeCspRequired = other.UnsafeCspRequired;
          }
          if (other.ExtensionType != global::Sollenix.Service.Models.ExtensionType.Unknown) {
            ExtensionType = other.ExtensionType;
          }
          // Content merges on presence: other's Content set to "" still overwrites the value here.
          if (other.HasContent) {
            Content = other.Content;
          }
          if (other.LastUpdateCheckTime.Length != 0) {
            LastUpdateCheckTime = other.LastUpdateCheckTime;
          }
          if (other.IsNoFrames != false) {
            IsNoFrames = other.IsNoFrames;
          }
          if (other.IsCustom != false) {
            IsCustom = other.IsCustom;
          }
          if (other.ScriptNamespace.Length != 0) {
            ScriptNamespace = other.ScriptNamespace;
          }
          if (other.RunAt.Length != 0) {
            RunAt = other.RunAt;
          }
          if (other.UpdateUrl.Length != 0) {
            UpdateUrl = other.UpdateUrl;
          }
          if (other.Icon.Length != 0) {
            Icon = other.Icon;
          }
          // Lists are appended, not replaced: match ["a"] merged with another message's match
          // ["b"] becomes ["a", "b"], and duplicates are kept.
          match_.Add(other.match_);
          include_.Add(other.include_);
          exclude_.Add(other.exclude_);
          grant_.Add(other.grant_);
          connect_.Add(other.connect_);
          require_.Add(other.require_);
          resource_.Add(other.resource_);
          localizedNames_.Add(other.localizedNames_);
          localizedDescriptions_.Add(other.localizedDescriptions_);
          // Unknown fields from both messages are combined.
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// Merge from input stream.
        /// </summary>
        /// <param name="input"></param>
        [DebuggerNonUserCode]
        public void MergeFrom(pb::CodedInputStream input) {
          // ReadRawMessage calls back into InternalMergeFrom through IBufferMessage. Because that
          // method merges, reading into a message that already holds data adds to it instead of
          // replacing it.
          input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          // ReadTag returns 0 at the end of the input, which ends the loop.
          while ((tag= input.ReadTag()) != 0) {
            // The low three bits of a tag are its wire type; 4 marks the end of a group, so this
            // message's data ends there and control returns to the caller.
            if ((tag & 7) == 4) {
              // Abort on any end group tag.
              return;
            }
            switch(tag) {
              default:
                // A tag with no case, including a known field number arriving with an unexpected
                // wire type, is stored in _unknownFields rather than dropped, so it is written
                // back out later.
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10: {
                // Scalar cases go through the property setters, so a field that occurs more than
                // once in the input keeps its last occurrence.
                Uid = input.ReadString();
                break;
              }
              case 16: {
                Enabled = input.ReadBool();
                break;
              }
              case 26: {
                Name = input.ReadString();
                break;
              }
              case 34: {
                Description = input.ReadString();
                break;
              }
              case 42: {
                Homepage = input.ReadString();
                break;
              }
              case 50: {
                Version = input.ReadString();
                break;
              }
              case 58: {
                // Creates the timestamp only if it is absent, then merges the nested message into
                // it, so repeated occurrences of field 7 are combined rather than replaced.
                if (lastUpdateTime_ == null) {
                  LastUpdateTime = new global::Google.Protobuf.WellKnownTypes.Timestamp();
                }
                input.ReadMessage(LastUpdateTime);
                break;
              }
              case 66: {
                DownloadUrl = input.ReadString();
                break;
              }
              case 72: {
                UnsafeCspRequired = input.ReadBool();
                break;
              }
              case 80: {
                // The integer read is cast to the enum without validation, so a value with no
                // named member is kept and written back unchanged.
                ExtensionType = (global::Sollenix.Service.Models.ExtensionType) input.ReadEnum();
                break;
              }
              case 90: {
                // Presence comes from the tag appearing: a zero-length string here still makes
                // HasContent true.
                Content = input.ReadString();
                break;
              }
              case 98: {
                LastUpdateCheckTime = input.ReadString();
                break;
              }
              case 104: {
                IsNoFrames = input.ReadBool();
                break;
              }
              case 112: {
                IsCustom = input.ReadBool();
                break;
              }
              case 122: {
                ScriptNamespace = input.ReadString();
                break;
              }
              case 130: {
                // ReadTag has already decoded the two tag bytes 130, 1 into the value 130, so a
                // single case label covers field 16.
                RunAt = input.ReadString();
                break;
              }
              case 138: {
                UpdateUrl = input.ReadString();
                break;
              }
              case 146: {
                Icon = input.ReadString();
                break;
              }
              case 154: {
                // AddEntriesFrom appends the entries carried by this occurrence of the tag, so a
                // list spread over several occurrences in the input is collected in order.
                match_.AddEntriesFrom(ref input, _repeated_match_codec);
                break;
              }
              case 162: {
                include_.AddEntriesFrom(ref input, _repeated_include_codec);
                break;
              }
              case 170: {
                exclude_.AddEntriesFrom(ref input, _repeated_exclude_codec);
                break;
              }
              case 178: {
                grant_.AddEntriesFrom(ref input, _repeated_grant_codec);
                break;
              }
              case 186: {
                connect_.AddEntriesFrom(ref input, _repeated_connect_codec);
                break;
              }
              case 194: {
                // Each require entry is parsed as a nested message with the UserscriptRequireItem
                // parser held by the codec, then appended.
                require_.AddEntriesFrom(ref input, _repeated_require_codec);
                break;
              }
              case 202: {
                resource_.AddEntriesFrom(ref input, _repeated_resource_codec);
                break;
              }
              case 210: {
                localizedNames_.AddEntriesFrom(ref input, _repeated_localizedNames_codec);
                break;
              }
              case 218: {
                localizedDescriptions_.AddEntriesFrom(ref input, _repeated_localizedDescriptions_codec);
                break;
              }
            }
          }
        }
        #endregion
    }
}
