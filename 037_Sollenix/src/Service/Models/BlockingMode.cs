namespace Sollenix.Service.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enum for BlockingMode.
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public enum BlockingMode
    {
        /// <summary>
        /// 0 - unknown
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("BlockingMode_unknown")]
        [global::System.Runtime.Serialization.EnumMember]
        Unknown = 0,

        /// <summary>
        /// 1 - refused
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("BlockingMode_refused")]
        [global::System.Runtime.Serialization.EnumMember]
        Refused = 1,

        /// <summary>
        /// 2 - nxdomain
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("BlockingMode_nxdomain")]
        [global::System.Runtime.Serialization.EnumMember]
        Nxdomain = 2,

        /// <summary>
        /// 3 - address
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("BlockingMode_address")]
        [global::System.Runtime.Serialization.EnumMember]
        Address = 3,

        /// <summary>
        /// 4 - unspecified address
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("BlockingMode_unspecified_address")]
        [global::System.Runtime.Serialization.EnumMember]
        UnspecifiedAddress = 4,

        [global::Google.Protobuf.Reflection.OriginalName("BlockingMode_send_http403_error")]
        [global::System.Runtime.Serialization.EnumMember]
        SendHttp403Error = 5,

        [global::Google.Protobuf.Reflection.OriginalName("BlockingMode_ipv4_address")]
        [global::System.Runtime.Serialization.EnumMember]
        Ipv4Address = 7,

        [global::Google.Protobuf.Reflection.OriginalName("BlockingMode_ipv6_address")]
        [global::System.Runtime.Serialization.EnumMember]
        Ipv6Address = 8,
    }
}
