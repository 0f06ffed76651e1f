namespace Sollenix.Service.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// DnsFallbackMode enum
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public enum DnsFallbackMode
    {
        /// <summary>
        /// 0 - unknown (must not be encountered)
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("DnsFallbackMode_unknown")]
        [global::System.Runtime.Serialization.EnumMember]
        Unknown = 0,

        /// <summary>
        /// 1 - none
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("DnsFallbackMode_none")]
        [global::System.Runtime.Serialization.EnumMember]
        None = 1,

        /// <summary>
        /// 2 - system
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("DnsFallbackMode_system")]
        [global::System.Runtime.Serialization.EnumMember]
        System = 2,

        /// <summary>
        /// 3 - custom
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("DnsFallbackMode_custom")]
        [global::System.Runtime.Serialization.EnumMember]
        Custom = 3,

        [global::Google.Protobuf.Reflection.OriginalName("DnsFallbackMode_enabled")]
        [global::System.Runtime.Serialization.EnumMember]
        Enabled = 4,

        [global::Google.Protobuf.Reflection.OriginalName("DnsFallbackMode_disabled")]
        [global::System.Runtime.Serialization.EnumMember]
        Disabled = 5,

        [global::Google.Protobuf.Reflection.OriginalName("DnsFallbackMode_failsafe")]
        [global::System.Runtime.Serialization.EnumMember]
        Failsafe = 6,
    }
}
