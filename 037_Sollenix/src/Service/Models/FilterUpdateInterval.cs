namespace Sollenix.Service.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enum for FilterUpdateInterval.
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public enum FilterUpdateInterval
    {
        /// <summary>
        /// 0 - unknown
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("FilterUpdateInterval_unknown")]
        [global::System.Runtime.Serialization.EnumMember]
        Unknown = 0,

        /// <summary>
        /// 1 - default
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("FilterUpdateInterval_default")]
        [global::System.Runtime.Serialization.EnumMember]
        Default = 1,

        /// <summary>
        /// 2 - hour 1
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("FilterUpdateInterval_hour_1")]
        [global::System.Runtime.Serialization.EnumMember]
        Hour1 = 2,

        /// <summary>
        /// 3 - hour 3
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("FilterUpdateInterval_hour_3")]
        [global::System.Runtime.Serialization.EnumMember]
        Hour3 = 3,

        /// <summary>
        /// 4 - hour 6
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("FilterUpdateInterval_hour_6")]
        [global::System.Runtime.Serialization.EnumMember]
        Hour6 = 4,

        /// <summary>
        /// 5 - hour 12
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("FilterUpdateInterval_hour_12")]
        [global::System.Runtime.Serialization.EnumMember]
        Hour12 = 5,

        /// <summary>
        /// 6 - hour 24
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("FilterUpdateInterval_hour_24")]
        [global::System.Runtime.Serialization.EnumMember]
        Hour24 = 6,

        /// <summary>
        /// 7 - hour 48
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("FilterUpdateInterval_hour_48")]
        [global::System.Runtime.Serialization.EnumMember]
        Hour48 = 7,

        /// <summary>
        /// 8 - disabled
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("FilterUpdateInterval_disabled")]
        [global::System.Runtime.Serialization.EnumMember]
        Disabled = 8,

        /// <summary>
        /// 9 - only when app launches
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("FilterUpdateInterval_only_when_app_launches")]
        [global::System.Runtime.Serialization.EnumMember]
        OnlyWhenAppLaunches = 9,

        [global::Google.Protobuf.Reflection.OriginalName("FilterUpdateInterval_one_time_update")]
        [global::System.Runtime.Serialization.EnumMember]
        OneTimeUpdate = 10,

        [global::Google.Protobuf.Reflection.OriginalName("FilterUpdateInterval_five_days")]
        [global::System.Runtime.Serialization.EnumMember]
        FiveDays = 15,

        [global::Google.Protobuf.Reflection.OriginalName("FilterUpdateInterval_ten_days")]
        [global::System.Runtime.Serialization.EnumMember]
        TenDays = 16,

        [global::Google.Protobuf.Reflection.OriginalName("FilterUpdateInterval_thirty_days")]
        [global::System.Runtime.Serialization.EnumMember]
        ThirtyDays = 17,
    }
}
