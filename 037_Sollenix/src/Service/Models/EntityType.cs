namespace Sollenix.Service.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enum for entity.
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public enum EntityType
    {
        /// <summary>
        /// 0 - unknown
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("EntityType_unknown")]
        [global::System.Runtime.Serialization.EnumMember]
        Unknown = 0,

        /// <summary>
        /// 1 - filter
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("EntityType_filter")]
        [global::System.Runtime.Serialization.EnumMember]
        Filter = 1,

        /// <summary>
        /// 2 - extension
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("EntityType_extension")]
        [global::System.Runtime.Serialization.EnumMember]
        Extension = 2,

        /// <summary>
        /// 3 - browsing_security_database
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("EntityType_browsing_security_database")]
        [global::System.Runtime.Serialization.EnumMember]
        BrowsingSecurityDatabase = 3,

        [global::Google.Protobuf.Reflection.OriginalName("EntityType_application")]
        [global::System.Runtime.Serialization.EnumMember]
        Application = 6,
    }
}
