/*
 * Features a DNS server can have; each EnumMember Value gives the lowercase snake_case name used
 * on the wire instead of the C# member name.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
namespace Sollenix.Global.Model.Enums
{
    [Serializable]
    public enum DnsServerFeatureType
    {
        /// <summary>
        /// None is the zero value, so an unset field reads as None.
        /// </summary>
        [EnumMember(Value = "none")]
        None,

        [EnumMember(Value = "encryption")]
        Encryption,

        [EnumMember(Value = "secure")]
        Secure,

        [EnumMember(Value = "safe_search")]
        SafeSearch,

        [EnumMember(Value = "ad_blocking")]
        AdBlocking,

        [EnumMember(Value = "no_logs")]
        NoLogs,

        [EnumMember(Value = "adult_content_blocking")]
        AdultContentBlocking
    }
}
