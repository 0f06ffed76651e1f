namespace Sollenix.Global.Model.Enums
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enum for dns server types
    /// </summary>
    public enum DnsServerType
    {
        /// <summary>
        /// Regular DNS-server
        /// </summary>
        [EnumMember(Value = "dns")]
        Regular,

        /// <summary>
        /// DNSCrypt server
        /// </summary>
        [EnumMember(Value = "dnscrypt")]
        DnsCrypt,

        /// <summary>
        /// DNS-over-HTTPS server
        /// </summary>
        [EnumMember(Value = "doh")]
        DnsOverHttps,

        /// <summary>
        /// DNS-over-TLS server
        /// </summary>
        [EnumMember(Value = "dot")]
        DnsOverTls,

        /// <summary>
        /// DNS-over-QUIC server
        /// </summary>
        [EnumMember(Value = "doq")]
        DnsOverQuic,

        /// <summary>
        /// Multi-protocol server
        /// </summary>
        [EnumMember(Value = "multi")]
        Multi
    }
}
