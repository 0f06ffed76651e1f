using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Sollenix.Commons.Model.Enums
{
    /// <summary>
    /// Registration state
    /// </summary>
    public enum RegState
    {
        /// <summary>
        /// Default state.
        /// </summary>
        [XmlEnum("0")]
        [EnumMember]
        Default = 0,

        /// <summary>
        /// Success  state
        /// </summary>
        [XmlEnum("1")]
        [EnumMember]
        Success = 1,

        /// <summary>
        /// Invalid email address error code.
        /// </summary>
        [XmlEnum("2")]
        [EnumMember]
        InvalidEmail = 2,

        /// <summary>
        /// Email in use error code.
        /// </summary>
        [XmlEnum("3")]
        [EnumMember]
        EmailInUse = 3
    }
}
