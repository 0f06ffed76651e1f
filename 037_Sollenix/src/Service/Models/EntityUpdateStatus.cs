namespace Sollenix.Service.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enum for EntityUpdateStatus.
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public enum EntityUpdateStatus
    {
        /// <summary>
        /// 0 - unknown
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("EntityUpdateStatus_unknown")]
        [global::System.Runtime.Serialization.EnumMember]
        Unknown = 0,

        /// <summary>
        /// 1 - up to date
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("EntityUpdateStatus_up_to_date")]
        [global::System.Runtime.Serialization.EnumMember]
        UpToDate = 1,

        /// <summary>
        /// 2 - disabled
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("EntityUpdateStatus_disabled")]
        [global::System.Runtime.Serialization.EnumMember]
        Disabled = 2,

        /// <summary>
        /// 3 - successfully updated
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("EntityUpdateStatus_successfully_updated")]
        [global::System.Runtime.Serialization.EnumMember]
        SuccessfullyUpdated = 3,

        /// <summary>
        /// 4 - failed
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("EntityUpdateStatus_failed")]
        [global::System.Runtime.Serialization.EnumMember]
        Failed = 4,

        /// <summary>
        /// 5 - failed to check
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("EntityUpdateStatus_failed_to_check")]
        [global::System.Runtime.Serialization.EnumMember]
        FailedToCheck = 5,

        [global::System.Runtime.Serialization.EnumMember]
        PolicyError = 6,

        [global::System.Runtime.Serialization.EnumMember]
        ServiceError = 7,

        [global::System.Runtime.Serialization.EnumMember]
        Deleted = 8,

        [global::System.Runtime.Serialization.EnumMember]
        InProgress = 10,

        // The outcomes of the UI's update check (017 ClientUpdateServiceLocal.GetUpdateWithStatus): no internet,
        // checked, failed (values unknown, appended)
        [global::System.Runtime.Serialization.EnumMember]
        NoOnlineConnection = 14,

        [global::System.Runtime.Serialization.EnumMember]
        Success = 15,

        [global::System.Runtime.Serialization.EnumMember]
        Error = 16,
    }
}
