namespace Sollenix.Service.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enum restart reason
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public enum RestartReason
    {
        /// <summary>
        /// 0 - unknown
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("RestartReason_unknown")]
        [global::System.Runtime.Serialization.EnumMember]
        Unknown = 0,

        /// <summary>
        /// 1 - settings changed
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("RestartReason_settingsChanged")]
        [global::System.Runtime.Serialization.EnumMember]
        SettingsChanged = 1,

        /// <summary>
        /// 2 - dns protection enabled
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("RestartReason_dnsProtectionEnabled")]
        [global::System.Runtime.Serialization.EnumMember]
        DnsProtectionEnabled = 2,

        /// <summary>
        /// 3 - dns protection disabled
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("RestartReason_dnsProtectionDisabled")]
        [global::System.Runtime.Serialization.EnumMember]
        DnsProtectionDisabled = 3,

        /// <summary>
        /// 4 - adblocking enabled
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("RestartReason_adblockingEnabled")]
        [global::System.Runtime.Serialization.EnumMember]
        AdblockingEnabled = 4,

        /// <summary>
        /// 5 - tracking protection enabled
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("RestartReason_trackingProtectionEnabled")]
        [global::System.Runtime.Serialization.EnumMember]
        TrackingProtectionEnabled = 5,

        /// <summary>
        /// 6 - annoyances blocking enabled
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("RestartReason_annoyancesBlockingEnabled")]
        [global::System.Runtime.Serialization.EnumMember]
        AnnoyancesBlockingEnabled = 6,

        /// <summary>
        /// 7 - adblocking disabled
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("RestartReason_adblockingDisabled")]
        [global::System.Runtime.Serialization.EnumMember]
        AdblockingDisabled = 7,

        /// <summary>
        /// 8 - tracking protection disabled
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("RestartReason_trackingProtectionDisabled")]
        [global::System.Runtime.Serialization.EnumMember]
        TrackingProtectionDisabled = 8,

        /// <summary>
        /// 9 - annoyances disabled
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("RestartReason_annoyancesBlockingDisabled")]
        [global::System.Runtime.Serialization.EnumMember]
        AnnoyancesBlockingDisabled = 9,

        [global::Google.Protobuf.Reflection.OriginalName("RestartReason_something_went_wrong_after_applying_settings")]
        [global::System.Runtime.Serialization.EnumMember]
        SomethingWentWrongAfterApplyingSettings = 10,

        [global::Google.Protobuf.Reflection.OriginalName("RestartReason_adapter_name_was_not_found")]
        [global::System.Runtime.Serialization.EnumMember]
        AdapterNameWasNotFound = 11,

        [global::Google.Protobuf.Reflection.OriginalName("RestartReason_filtering_needs_to_be_restarted")]
        [global::System.Runtime.Serialization.EnumMember]
        FilteringNeedsToBeRestarted = 12,

        [global::Google.Protobuf.Reflection.OriginalName("RestartReason_filtering_was_stopped_automatically")]
        [global::System.Runtime.Serialization.EnumMember]
        FilteringWasStoppedAutomatically = 13,

        [global::Google.Protobuf.Reflection.OriginalName("RestartReason_filtering_didnt_start")]
        [global::System.Runtime.Serialization.EnumMember]
        FilteringDidntStart = 14,

        [global::Google.Protobuf.Reflection.OriginalName("RestartReason_filtering_didnt_stop")]
        [global::System.Runtime.Serialization.EnumMember]
        FilteringDidntStop = 15,

        [global::Google.Protobuf.Reflection.OriginalName("RestartReason_adapter_became_not_available")]
        [global::System.Runtime.Serialization.EnumMember]
        AdapterBecameNotAvailable = 16,

        [global::Google.Protobuf.Reflection.OriginalName("RestartReason_filtering_shutting_down")]
        [global::System.Runtime.Serialization.EnumMember]
        FilteringShuttingDown = 17,
    }
}
