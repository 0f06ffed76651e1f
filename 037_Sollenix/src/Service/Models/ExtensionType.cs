namespace Sollenix.Service.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enum for ExtensionType.
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public enum ExtensionType
    {
        /// <summary>
        /// 0 - unknown
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ExtensionType_unknown")]
        [global::System.Runtime.Serialization.EnumMember]
        Unknown = 0,

        /// <summary>
        /// 1 - userscript
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ExtensionType_userscript")]
        [global::System.Runtime.Serialization.EnumMember]
        Userscript = 1,

        /// <summary>
        /// 2 - userstyle
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ExtensionType_userstyle")]
        [global::System.Runtime.Serialization.EnumMember]
        Userstyle = 2,

        [global::Google.Protobuf.Reflection.OriginalName("ExtensionType_sollenix_userscript")]
        [global::System.Runtime.Serialization.EnumMember]
        SollenixUserscript = 3,

        [global::Google.Protobuf.Reflection.OriginalName("ExtensionType_custom_userscript")]
        [global::System.Runtime.Serialization.EnumMember]
        CustomUserscript = 4,
    }
}
