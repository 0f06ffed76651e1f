namespace Sollenix.Service.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enum for ProxyType
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public enum ProxyType
    {
        /// <summary>
        /// 0 - http
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ProxyType_http")]
        [global::System.Runtime.Serialization.EnumMember]
        Http = 0,

        /// <summary>
        /// 1 - https
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ProxyType_https")]
        [global::System.Runtime.Serialization.EnumMember]
        Https = 1,

        /// <summary>
        /// 2 - socks5
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ProxyType_socks5")]
        [global::System.Runtime.Serialization.EnumMember]
        Socks5 = 2,

        [global::Google.Protobuf.Reflection.OriginalName("ProxyType_socks4")]
        [global::System.Runtime.Serialization.EnumMember]
        Socks4 = 3,
    }
}
