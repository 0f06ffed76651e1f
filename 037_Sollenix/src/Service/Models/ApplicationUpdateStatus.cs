namespace Sollenix.Service.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enum for ApplicationUpdateStatus
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public enum ApplicationUpdateStatus
    {
        /// <summary>
        /// 0 - unknown
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ApplicationUpdateStatus_unknown")]
        [global::System.Runtime.Serialization.EnumMember]
        Unknown = 0,

        /// <summary>
        /// 1 - up to date
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ApplicationUpdateStatus_up_to_date")]
        [global::System.Runtime.Serialization.EnumMember]
        UpToDate = 1,

        /// <summary>
        /// 2 - available
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ApplicationUpdateStatus_available")]
        [global::System.Runtime.Serialization.EnumMember]
        Available = 2,

        /// <summary>
        /// 3 - downloaded
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ApplicationUpdateStatus_downloaded")]
        [global::System.Runtime.Serialization.EnumMember]
        Downloaded = 3,
    }
}
