namespace Sollenix.Global.Model.Protobuf
{
    /// <summary>
    /// TrackingSettingsLevel enum
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public enum TrackingSettingsLevel
    {
        /// <summary>
        /// 0 - unknown
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("TrackingSettingsLevel_unknown")]
        [global::System.Runtime.Serialization.EnumMember]
        Unknown = 0,

        /// <summary>
        /// 1 - standard
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("TrackingSettingsLevel_standard")]
        [global::System.Runtime.Serialization.EnumMember]
        Standard = 1,

        /// <summary>
        /// 2 - high
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("TrackingSettingsLevel_high")]
        [global::System.Runtime.Serialization.EnumMember]
        High = 2,

        /// <summary>
        /// 3 - custom
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("TrackingSettingsLevel_custom")]
        [global::System.Runtime.Serialization.EnumMember]
        Custom = 3,

        /// <summary>
        /// 4 - extreme
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("TrackingSettingsLevel_extreme")]
        [global::System.Runtime.Serialization.EnumMember]
        Extreme = 4,

        [global::Google.Protobuf.Reflection.OriginalName("TrackingSettingsLevel_basic")]
        [global::System.Runtime.Serialization.EnumMember]
        Basic = 5,

        [global::Google.Protobuf.Reflection.OriginalName("TrackingSettingsLevel_medium")]
        [global::System.Runtime.Serialization.EnumMember]
        Medium = 6,

        [global::Google.Protobuf.Reflection.OriginalName("TrackingSettingsLevel_strict")]
        [global::System.Runtime.Serialization.EnumMember]
        Strict = 7,
    }
}
