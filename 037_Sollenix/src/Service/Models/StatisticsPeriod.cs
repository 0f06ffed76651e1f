namespace Sollenix.Service.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enum for StatisticsPeriod
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public enum StatisticsPeriod
    {
        /// <summary>
        /// 0 - unknown
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("StatisticsPeriod_unknown")]
        [global::System.Runtime.Serialization.EnumMember]
        Unknown = 0,

        /// <summary>
        /// 1 - 24 hours
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("StatisticsPeriod_24_hours")]
        [global::System.Runtime.Serialization.EnumMember]
        _24Hours = 1,

        /// <summary>
        /// 2 - 7 days
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("StatisticsPeriod_7_days")]
        [global::System.Runtime.Serialization.EnumMember]
        _7Days = 2,

        /// <summary>
        /// 3 - 14 days
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("StatisticsPeriod_14_days")]
        [global::System.Runtime.Serialization.EnumMember]
        _14Days = 3,

        /// <summary>
        /// 4 - all time
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("StatisticsPeriod_all_time")]
        [global::System.Runtime.Serialization.EnumMember]
        AllTime = 4,

        [global::Google.Protobuf.Reflection.OriginalName("StatisticsPeriod_today")]
        [global::System.Runtime.Serialization.EnumMember]
        Today = 5,

        [global::Google.Protobuf.Reflection.OriginalName("StatisticsPeriod_last_week")]
        [global::System.Runtime.Serialization.EnumMember]
        LastWeek = 6,

        [global::Google.Protobuf.Reflection.OriginalName("StatisticsPeriod_last_month")]
        [global::System.Runtime.Serialization.EnumMember]
        LastMonth = 7,
    }
}
