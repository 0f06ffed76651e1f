namespace Sollenix.Service.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enum for ApplicationCategory.
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public enum ApplicationCategory
    {
        /// <summary>
        /// 0 - unknown
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ApplicationCategory_unknown")]
        [global::System.Runtime.Serialization.EnumMember]
        Unknown = 0,

        /// <summary>
        /// 1 - my apps
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ApplicationCategory_my_apps")]
        [global::System.Runtime.Serialization.EnumMember]
        MyApps = 1,

        /// <summary>
        /// 2 - browsers
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ApplicationCategory_browsers")]
        [global::System.Runtime.Serialization.EnumMember]
        Browsers = 2,

        /// <summary>
        /// 3 - other
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ApplicationCategory_other")]
        [global::System.Runtime.Serialization.EnumMember]
        Other = 3,

        /// <summary>
        /// 4 - system apps
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ApplicationCategory_system_apps")]
        [global::System.Runtime.Serialization.EnumMember]
        SystemApps = 4,

        [global::Google.Protobuf.Reflection.OriginalName("ApplicationCategory_email")]
        [global::System.Runtime.Serialization.EnumMember]
        Email = 5,

        [global::Google.Protobuf.Reflection.OriginalName("ApplicationCategory_messengers")]
        [global::System.Runtime.Serialization.EnumMember]
        Messengers = 6,

        [global::Google.Protobuf.Reflection.OriginalName("ApplicationCategory_gaming")]
        [global::System.Runtime.Serialization.EnumMember]
        Gaming = 7,
    }
}
