namespace Sollenix.Service.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enum for DriverType
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public enum DriverType
    {
        /// <summary>
        /// 0 - unknown
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("DriverType_unknown")]
        [global::System.Runtime.Serialization.EnumMember]
        Unknown = 0,

        /// <summary>
        /// 1 - tdi
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("DriverType_tdi")]
        [global::System.Runtime.Serialization.EnumMember]
        Tdi = 1,

        /// <summary>
        /// 2 - wfp
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("DriverType_wfp")]
        [global::System.Runtime.Serialization.EnumMember]
        Wfp = 2,

        /// <summary>
        /// 3 - sockfilter
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("DriverType_sockfilter")]
        [global::System.Runtime.Serialization.EnumMember]
        Sockfilter = 3,

        /// <summary>
        /// 4 - transparent mode
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("DriverType_transparent_mode")]
        [global::System.Runtime.Serialization.EnumMember]
        TransparentMode = 4,

        /// <summary>
        /// 5 - kernel
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("DriverType_kernel")]
        [global::System.Runtime.Serialization.EnumMember]
        Kernel = 5,

        [global::Google.Protobuf.Reflection.OriginalName("DriverType_auto")]
        [global::System.Runtime.Serialization.EnumMember]
        Auto = 6,

        [global::Google.Protobuf.Reflection.OriginalName("DriverType_ndis")]
        [global::System.Runtime.Serialization.EnumMember]
        Ndis = 7,
    }
}
