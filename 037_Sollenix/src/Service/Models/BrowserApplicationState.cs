namespace Sollenix.Service.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enum for BrowserApplicationState.
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public enum BrowserApplicationState
    {
        /// <summary>
        /// 0 - unknown
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("BrowserApplicationState_unknown")]
        [global::System.Runtime.Serialization.EnumMember]
        Unknown = 0,

        /// <summary>
        /// 1 - not installed
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("BrowserApplicationState_not_installed")]
        [global::System.Runtime.Serialization.EnumMember]
        NotInstalled = 1,

        /// <summary>
        /// 2 - installed
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("BrowserApplicationState_installed")]
        [global::System.Runtime.Serialization.EnumMember]
        Installed = 2,

        /// <summary>
        /// 3 - not supported
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("BrowserApplicationState_not_supported")]
        [global::System.Runtime.Serialization.EnumMember]
        NotSupported = 3,

        /// <summary>
        /// 4 - enabled
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("BrowserApplicationState_enabled")]
        [global::System.Runtime.Serialization.EnumMember]
        Enabled = 4,

        [global::Google.Protobuf.Reflection.OriginalName("BrowserApplicationState_windows_store")]
        [global::System.Runtime.Serialization.EnumMember]
        WindowsStore = 5,

        [global::Google.Protobuf.Reflection.OriginalName("BrowserApplicationState_unknown_token")]
        [global::System.Runtime.Serialization.EnumMember]
        UnknownToken = 6,
    }
}
