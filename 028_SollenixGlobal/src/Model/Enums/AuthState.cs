using System.Runtime.Serialization;
using System.Xml.Serialization;
namespace Sollenix.Global.Model.Enums
{
    /// <summary>
    /// XML text is "1" to "4" while the numeric values start at 0, so XML and numeric forms differ
    /// by one.
    /// </summary>
    public enum AuthState
    {
        /// <summary>
        /// Success
        /// </summary>
        [EnumMember, XmlEnum("1")]
        Success,

        /// <summary>
        /// TwoFactorCodeRequired
        /// </summary>
        [EnumMember, XmlEnum("2")]
        TwoFactorCodeRequired,

        /// <summary>
        /// UserIsBlocked
        /// </summary>
        [EnumMember, XmlEnum("3")]
        UserIsBlocked,

        /// <summary>
        /// NoKeys
        /// </summary>
        [EnumMember, XmlEnum("4")]
        NoKeys
    }
}
