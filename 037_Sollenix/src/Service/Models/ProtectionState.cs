namespace Sollenix.Service.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enum for ProtectionState.
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public enum ProtectionState
    {
        /// <summary>
        /// 0 - unknown
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ProtectionState_unknown")]
        [global::System.Runtime.Serialization.EnumMember]
        Unknown = 0,

        /// <summary>
        /// 1 - enabled
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ProtectionState_enabled")]
        [global::System.Runtime.Serialization.EnumMember]
        Enabled = 1,

        /// <summary>
        /// 2 - enabling
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ProtectionState_enabling")]
        [global::System.Runtime.Serialization.EnumMember]
        Enabling = 2,

        /// <summary>
        /// 3 - disabled
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ProtectionState_disabled")]
        [global::System.Runtime.Serialization.EnumMember]
        Disabled = 3,

        /// <summary>
        /// 4 - disabling
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ProtectionState_disabling")]
        [global::System.Runtime.Serialization.EnumMember]
        Disabling = 4,

        /// <summary>
        /// 5 - error
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ProtectionState_error")]
        [global::System.Runtime.Serialization.EnumMember]
        Error = 5,

        /// <summary>
        /// 6 - restarting
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ProtectionState_restarting")]
        [global::System.Runtime.Serialization.EnumMember]
        Restarting = 6,

        [global::Google.Protobuf.Reflection.OriginalName("ProtectionState_applying_settings")]
        [global::System.Runtime.Serialization.EnumMember]
        ApplyingSettings = 8,

        [global::Google.Protobuf.Reflection.OriginalName("ProtectionState_stop_protection_requested")]
        [global::System.Runtime.Serialization.EnumMember]
        StopProtectionRequested = 9,

        [global::Google.Protobuf.Reflection.OriginalName("ProtectionState_attempt_to_stop_protection")]
        [global::System.Runtime.Serialization.EnumMember]
        AttemptToStopProtection = 10,
    }
}
