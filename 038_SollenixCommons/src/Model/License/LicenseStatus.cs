/*
 * License key states; XmlSerializer writes each member as its XmlEnum number string, while
 * data-contract serialization writes its member name.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Sollenix.Commons.Model.License
{
    /// <summary>
    /// Status of sollenix application's license key.
    /// </summary>
    [DataContract]
    public enum LicenseStatus
    {
        /// <summary>
        /// Numbering starts at 1, so zero, the default of an unset value, names no member.
        /// </summary>
        [XmlEnum("1")]
        [EnumMember]
        Active = 1,

        [XmlEnum("2")]
        [EnumMember]
        Expired = 2,

        [XmlEnum("3")]
        [EnumMember]
        Trial = 3,

        [XmlEnum("4")]
        [EnumMember]
        WrongKey = 4,

        [XmlEnum("5")]
        [EnumMember]
        AlreadyActivated = 5,

        [XmlEnum("6")]
        [EnumMember]
        Blocked = 6,

        [XmlEnum("7")]
        [EnumMember]
        BlockedAppId = 7,

        [XmlEnum("8")]
        [EnumMember]
        NotExist = 8
    }
}
