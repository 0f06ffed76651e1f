using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Sollenix.Commons.Model.Enums
{
    /// <summary>
    /// Represents auth state.
    /// </summary>
    public enum AuthState
    {
        /// <summary>
        /// Success code.
        /// </summary>
        [XmlEnum("1")]
        [EnumMember]
        Success = 0,

        /// <summary>
        /// Two factor code required.
        /// </summary>
        [XmlEnum("2")]
        [EnumMember]
        TwoFactorCodeRequired = 1,

        /// <summary>
        /// User is blocked.
        /// </summary>
        [XmlEnum("3")]
        [EnumMember]
        UserIsBlocked = 2,

        /// <summary>
        /// No keys were found. 
        /// </summary>
        [XmlEnum("4")]
        [EnumMember]
        NoKeys = 3
    }
}
