namespace Sollenix.Service.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enum for FilterType.
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public enum FilterType
    {
        /// <summary>
        /// 0 - unknown
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("FilterType_unknown")]
        [global::System.Runtime.Serialization.EnumMember]
        Unknown = 0,

        /// <summary>
        /// 1 - ad_blocker
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("FilterType_ad_blocker")]
        [global::System.Runtime.Serialization.EnumMember]
        AdBlocker = 1,

        /// <summary>
        /// 2 - dns
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("FilterType_dns")]
        [global::System.Runtime.Serialization.EnumMember]
        Dns = 2,

        [global::Google.Protobuf.Reflection.OriginalName("FilterType_custom")]
        [global::System.Runtime.Serialization.EnumMember]
        Custom = 3,

        [global::Google.Protobuf.Reflection.OriginalName("FilterType_standard")]
        [global::System.Runtime.Serialization.EnumMember]
        Standard = 4,
    }
}
