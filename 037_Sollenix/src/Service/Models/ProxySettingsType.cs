namespace Sollenix.Service.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enum for ProxySettingsType
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public enum ProxySettingsType
    {
        /// <summary>
        /// 0 - unknown
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ProxySettingsType_unknown")]
        [global::System.Runtime.Serialization.EnumMember]
        Unknown = 0,

        /// <summary>
        /// 1 - no proxy
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ProxySettingsType_no_proxy")]
        [global::System.Runtime.Serialization.EnumMember]
        NoProxy = 1,

        /// <summary>
        /// 2 - system default (use windows settings)
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ProxySettingsType_system_default")]
        [global::System.Runtime.Serialization.EnumMember]
        SystemDefault = 2,

        /// <summary>
        /// 3 - manual
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ProxySettingsType_manual")]
        [global::System.Runtime.Serialization.EnumMember]
        Manual = 3,

        /// <summary>
        /// 4 - user defined
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ProxySettingsType_user_defined")]
        [global::System.Runtime.Serialization.EnumMember]
        UserDefined = 4,
    }
}
