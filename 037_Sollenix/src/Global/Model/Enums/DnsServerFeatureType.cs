namespace Sollenix.Global.Model.Enums
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enum for dns server feature types
    /// </summary>
    public enum DnsServerFeatureType
    {
        /// <summary>
        /// No feature
        /// </summary>
        [EnumMember(Value = "none")]
        None,

        /// <summary>
        /// Supports encryption
        /// </summary>
        [EnumMember(Value = "encryption")]
        Encryption,

        /// <summary>
        /// Supports security
        /// </summary>
        [EnumMember(Value = "secure")]
        Secure,

        /// <summary>
        /// Supports safe search
        /// </summary>
        [EnumMember(Value = "safe_search")]
        SafeSearch,

        /// <summary>
        /// Supports ad-blocking
        /// </summary>
        [EnumMember(Value = "ad_blocking")]
        AdBlocking,

        /// <summary>
        /// No logs preserved
        /// </summary>
        [EnumMember(Value = "no_logs")]
        NoLogs,

        /// <summary>
        /// Supports adult content blocking
        /// </summary>
        [EnumMember(Value = "adult_content_blocking")]
        AdultContentBlocking,

        /// <summary>
        /// Uses unencrypted DNS
        /// </summary>
        [EnumMember(Value = "unencrypted_dns")]
        UnencryptedDns
    }
}
