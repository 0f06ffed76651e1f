namespace Sollenix.Service.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enum for condition type
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public enum ConditionType
    {
        /// <summary>
        /// 0 - registry_key
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ConditionType_registry_key")]
        [global::System.Runtime.Serialization.EnumMember]
        RegistryKey = 0,

        /// <summary>
        /// 1 - file_path key
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ConditionType_file_path")]
        [global::System.Runtime.Serialization.EnumMember]
        FilePath = 1,
    }
}
