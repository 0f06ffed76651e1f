/*
 * Defines the enumerations for client update, tracking-level, user-rule and trial state, each
 * annotated for two serializers at once. DataContract and EnumMember expose each member to
 * data-contract serialization under its C# name. The protobuf OriginalName attribute keeps the
 * proto-side name, so the same value appears as Release in one format and UpdateChannel_release in
 * the other. Every enum reserves zero for Unknown.
 */
using Newtonsoft.Json;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Sollenix.Service.Models
{
    /// <summary>
    /// Members carry explicit numbers because binary protobuf writes those integers, not the names;
    /// renumbering a member would make stored or exchanged values decode as a different channel.
    /// </summary>
    [DataContract]
    public enum UpdateChannel
    {
        /// <summary>
        /// Zero is the protobuf default, so a message that never set this field reads back as
        /// Unknown rather than as a real channel.
        /// </summary>
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("UpdateChannel_unknown")]
        Unknown = 0,
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("UpdateChannel_release")]
        Release = 1,
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("UpdateChannel_beta")]
        Beta = 2,
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("UpdateChannel_nightly")]
        Nightly = 3,
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("UpdateChannel_fast")]
        Fast = 4,
    }

    /// <summary>
    /// Numbers mark identity only: Available is 2 while Checking is 4, so compare states by
    /// equality rather than by numeric range.
    /// </summary>
    [DataContract]
    public enum UpdateState
    {
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("UpdateState_unknown")]
        Unknown = 0,
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("UpdateState_idle")]
        Idle = 1,
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("UpdateState_available")]
        Available = 2,
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("UpdateState_ready_to_update")]
        ReadyToUpdate = 3,
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("UpdateState_checking")]
        Checking = 4,
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("UpdateState_updating")]
        Updating = 5,
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("UpdateState_downloading")]
        Downloading = 6,
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("UpdateState_installer_run")]
        InstallerRun = 7,
        /// <summary>
        /// Error has its own value rather than sharing Unknown, so an unset field (0) can be told
        /// apart from a reported failure (8).
        /// </summary>
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("UpdateState_error")]
        Error = 8,
    }

    /// <summary>
    /// The numbers do not rank the levels: Basic is 5 and Medium 6, both above Extreme at 4, so
    /// treat members as distinct choices, not as a scale to compare numerically.
    /// </summary>
    [DataContract]
    public enum TrackingSettingsLevel
    {
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("TrackingSettingsLevel_unknown")]
        Unknown = 0,
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("TrackingSettingsLevel_standard")]
        Standard = 1,
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("TrackingSettingsLevel_high")]
        High = 2,
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("TrackingSettingsLevel_custom")]
        Custom = 3,
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("TrackingSettingsLevel_extreme")]
        Extreme = 4,
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("TrackingSettingsLevel_basic")]
        Basic = 5,
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("TrackingSettingsLevel_medium")]
        Medium = 6,
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("TrackingSettingsLevel_strict")]
        Strict = 7,
    }

    /// <summary>
    /// OriginalName values are the names protobuf JSON formatting writes and parses; for example,
    /// Dns becomes UserRulesType_dns, so changing them alters that text form.
    /// </summary>
    [DataContract]
    public enum UserRulesType
    {
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("UserRulesType_unknown")]
        Unknown = 0,
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("UserRulesType_adblocking")]
        Adblocking = 1,
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("UserRulesType_dns")]
        Dns = 2,
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("UserRulesType_manual")]
        Manual = 3,
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("UserRulesType_statistic")]
        Statistic = 4,
    }

    /// <summary>
    /// Unknown (0) differs from NotStarted (3): the first is what an unset field reads as, the
    /// second an explicit value that must be set.
    /// </summary>
    [DataContract]
    public enum TrialStatus
    {
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("TrialStatus_unknown")]
        Unknown = 0,
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("TrialStatus_started")]
        Started = 1,
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("TrialStatus_expired")]
        Expired = 2,
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("TrialStatus_not_started")]
        NotStarted = 3,
    }

    [DataContract]
    public enum TrialType
    {
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("TrialType_unknown")]
        Unknown = 0,
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("TrialType_short")]
        Short = 1,
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("TrialType_long")]
        Long = 2,
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("TrialType_not_used")]
        NotUsed = 3,
        [EnumMember]
        [Google.Protobuf.Reflection.OriginalName("TrialType_standard_trial")]
        StandardTrial = 4,
    }


}
