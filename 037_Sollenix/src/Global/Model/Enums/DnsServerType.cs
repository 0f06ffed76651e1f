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
        Multi,

        // The protocol kinds the service's DnsServerHelper sorts a server's upstreams into (appended).

        /// <summary>
        /// Protocol not recognised from the upstream's prefix
        /// </summary>
        Unknown,

        /// <summary>
        /// Plain TCP or TLS upstream
        /// </summary>
        UnencryptedOrEncrypted,

        /// <summary>
        /// DNS-over-TLS upstream
        /// </summary>
        Tls,

        /// <summary>
        /// DNS-over-QUIC upstream
        /// </summary>
        Quic,

        /// <summary>
        /// Upstreams of several protocols
        /// </summary>
        Mixed
    }
}
