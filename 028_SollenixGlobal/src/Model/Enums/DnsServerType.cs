/*
 * Each EnumMember Value gives the short lowercase name a protocol has on the wire, such as doh for
 * DnsOverHttps.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
namespace Sollenix.Global.Model.Enums
{
    /// <summary>
    /// Dns server protocol.
    /// </summary>
    [Serializable]
    public enum DnsServerType
    {
        /// <summary>
        /// Regular is the zero default and maps to plain dns.
        /// </summary>
        [EnumMember(Value = "dns")]
        Regular,

        [EnumMember(Value = "dnscrypt")]
        DnsCrypt,

        [EnumMember(Value = "doh")]
        DnsOverHttps,

        [EnumMember(Value = "dot")]
        DnsOverTls,

        [EnumMember(Value = "doq")]
        DnsOverQuic,

        [EnumMember(Value = "multi")]
        Multi
    }
}
