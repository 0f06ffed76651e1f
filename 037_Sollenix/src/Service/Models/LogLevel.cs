namespace Sollenix.Service.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enum for LogLevel
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public enum LogLevel
    {
        /// <summary>
        /// 0 - unknown
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("LogLevel_unknown")]
        [global::System.Runtime.Serialization.EnumMember]
        Unknown = 0,

        /// <summary>
        /// 1 - debug
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("LogLevel_debug")]
        [global::System.Runtime.Serialization.EnumMember]
        Debug = 1,

        /// <summary>
        /// 2 - info
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("LogLevel_info")]
        [global::System.Runtime.Serialization.EnumMember]
        Info = 2,

        [global::Google.Protobuf.Reflection.OriginalName("LogLevel_error")]
        [global::System.Runtime.Serialization.EnumMember]
        Error = 3,

        [global::Google.Protobuf.Reflection.OriginalName("LogLevel_trace")]
        [global::System.Runtime.Serialization.EnumMember]
        Trace = 4,
    }
}
