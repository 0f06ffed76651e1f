namespace Sollenix.Service.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enum for LicenseType.
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public enum LicenseType
    {
        /// <summary>
        /// 0 - unknown
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("LicenseType_unknown")]
        [global::System.Runtime.Serialization.EnumMember]
        Unknown = 0,

        /// <summary>
        /// 1 - standard
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("LicenseType_standard")]
        [global::System.Runtime.Serialization.EnumMember]
        Standard = 1,

        /// <summary>
        /// 2 - personal
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("LicenseType_personal")]
        [global::System.Runtime.Serialization.EnumMember]
        Personal = 2,

        /// <summary>
        /// 3 - bonus
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("LicenseType_bonus")]
        [global::System.Runtime.Serialization.EnumMember]
        Bonus = 3,

        /// <summary>
        /// 4 - beta
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("LicenseType_beta")]
        [global::System.Runtime.Serialization.EnumMember]
        Beta = 4,

        /// <summary>
        /// 5 - family
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("LicenseType_family")]
        [global::System.Runtime.Serialization.EnumMember]
        Family = 5,

        [global::Google.Protobuf.Reflection.OriginalName("LicenseType_trial")]
        [global::System.Runtime.Serialization.EnumMember]
        Trial = 6,

        [global::Google.Protobuf.Reflection.OriginalName("LicenseType_premium")]
        [global::System.Runtime.Serialization.EnumMember]
        Premium = 7,
    }
}
