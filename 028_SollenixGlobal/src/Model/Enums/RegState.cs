/*
 * Registration results; each XmlEnum sets the numeric string that XML serialization writes, which
 * matches the member's implicit value from 0 to 3.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
namespace Sollenix.Global.Model.Enums
{
    /// <summary>
    /// Регистрация
    /// </summary>
    public enum RegState
    {
        [EnumMember, XmlEnum("0")]
        Default,
        [XmlEnum("1"), EnumMember]
        Success,
        [XmlEnum("2"), EnumMember]
        InvalidEmail,
        [EnumMember, XmlEnum("3")]
        EmailInUse
    }
}
