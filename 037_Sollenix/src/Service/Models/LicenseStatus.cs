namespace Sollenix.Service.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enum for LicenseStatus.
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public enum LicenseStatus
    {
        /// <summary>
        /// 0 - unknown
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("LicenseStatus_unknown")]
        [global::System.Runtime.Serialization.EnumMember]
        Unknown = 0,

        /// <summary>
        /// 1 - active
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("LicenseStatus_active")]
        [global::System.Runtime.Serialization.EnumMember]
        Active = 1,

        /// <summary>
        /// 2 - expired
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("LicenseStatus_expired")]
        [global::System.Runtime.Serialization.EnumMember]
        Expired = 2,

        /// <summary>
        /// 4 - wrongKey
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("LicenseStatus_wrongKey")]
        [global::System.Runtime.Serialization.EnumMember]
        WrongKey = 4,

        /// <summary>
        /// 5 - alreadyActivated
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("LicenseStatus_alreadyActivated")]
        [global::System.Runtime.Serialization.EnumMember]
        AlreadyActivated = 5,

        /// <summary>
        /// 6 - blocked
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("LicenseStatus_blocked")]
        [global::System.Runtime.Serialization.EnumMember]
        Blocked = 6,

        /// <summary>
        /// 7 - blockedAppId
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("LicenseStatus_blockedAppId")]
        [global::System.Runtime.Serialization.EnumMember]
        BlockedAppId = 7,

        /// <summary>
        /// 8 - notExist
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("LicenseStatus_notExist")]
        [global::System.Runtime.Serialization.EnumMember]
        NotExist = 8,

        [global::Google.Protobuf.Reflection.OriginalName("LicenseStatus_free")]
        [global::System.Runtime.Serialization.EnumMember]
        Free = 9,

        [global::Google.Protobuf.Reflection.OriginalName("LicenseStatus_tampered")]
        [global::System.Runtime.Serialization.EnumMember]
        Tampered = 10,

        [global::Google.Protobuf.Reflection.OriginalName("LicenseStatus_verify_required")]
        [global::System.Runtime.Serialization.EnumMember]
        VerifyRequired = 11,

        [global::Google.Protobuf.Reflection.OriginalName("LicenseStatus_reset_required")]
        [global::System.Runtime.Serialization.EnumMember]
        ResetRequired = 12,

        [global::Google.Protobuf.Reflection.OriginalName("LicenseStatus_application_refresh_required")]
        [global::System.Runtime.Serialization.EnumMember]
        ApplicationRefreshRequired = 13,
    }
}
