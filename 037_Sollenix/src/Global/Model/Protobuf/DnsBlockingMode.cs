namespace Sollenix.Global.Model.Protobuf
{
    /// <summary>
    /// DnsBlockingMode enum
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public enum DnsBlockingMode
    {
        /// <summary>
        /// 0 - unknown
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("DnsBlockingMode_unknown")]
        [global::System.Runtime.Serialization.EnumMember]
        Unknown = 0,

        /// <summary>
        /// 1 - refused
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("DnsBlockingMode_refused")]
        [global::System.Runtime.Serialization.EnumMember]
        Refused = 1,

        /// <summary>
        /// 2 - nxdomain
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("DnsBlockingMode_nxdomain")]
        [global::System.Runtime.Serialization.EnumMember]
        Nxdomain = 2,

        /// <summary>
        /// 3 - address
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("DnsBlockingMode_address")]
        [global::System.Runtime.Serialization.EnumMember]
        Address = 3,

        /// <summary>
        /// 4 - unspecifiedAddress
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("DnsBlockingMode_unspecifiedAddress")]
        [global::System.Runtime.Serialization.EnumMember]
        UnspecifiedAddress = 4,

        [global::Google.Protobuf.Reflection.OriginalName("DnsBlockingMode_ipv4_address")]
        [global::System.Runtime.Serialization.EnumMember]
        Ipv4Address = 5,

        [global::Google.Protobuf.Reflection.OriginalName("DnsBlockingMode_send_http403_error")]
        [global::System.Runtime.Serialization.EnumMember]
        SendHttp403Error = 7,

        [global::Google.Protobuf.Reflection.OriginalName("DnsBlockingMode_ipv6_address")]
        [global::System.Runtime.Serialization.EnumMember]
        Ipv6Address = 8,

        /// <summary>Appended: named by MigrationFixSecureDnsFilteringMethod (value unknown).</summary>
        [global::Google.Protobuf.Reflection.OriginalName("DnsBlockingMode_custom_ip")]
        [global::System.Runtime.Serialization.EnumMember]
        CustomIp = 9,

        /// <summary>Appended: named by MigrationAdvancedSettingsToWindowsAdvancedSettings2 (value unknown).</summary>
        [global::Google.Protobuf.Reflection.OriginalName("DnsBlockingMode_machine_name")]
        [global::System.Runtime.Serialization.EnumMember]
        MachineName = 10,

        /// <summary>Appended: named by MigrationAdvancedSettingsToWindowsAdvancedSettings2 (value unknown).</summary>
        [global::Google.Protobuf.Reflection.OriginalName("DnsBlockingMode_default_ip")]
        [global::System.Runtime.Serialization.EnumMember]
        DefaultIp = 11,
    }
}
