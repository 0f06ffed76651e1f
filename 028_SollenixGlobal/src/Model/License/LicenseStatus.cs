using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;
namespace Sollenix.Global.Model.License
{
    [Serializable, DataContract]
    public enum LicenseStatus
    {
        /// <summary>
        /// Numbering starts at 1 and each XML text equals its number, so 0 matches no status.
        /// </summary>
        [EnumMember, XmlEnum("1")]
        Active = 1,

        [EnumMember, XmlEnum("2")]
        Expired = 2,

        [XmlEnum("3"), EnumMember]
        Trial = 3,

        [EnumMember, XmlEnum("4")]
        WrongKey = 4,

        [XmlEnum("5"), EnumMember]
        AlreadyActivated = 5,

        [EnumMember, XmlEnum("6")]
        Blocked = 6,

        [EnumMember, XmlEnum("7")]
        BlockedAppId = 7,

        /// <summary>
        /// The trailing comma is allowed and lets new members be appended without touching this
        /// line.
        /// </summary>
        [EnumMember, XmlEnum("8")]
        NotExist = 8,

        // Appended with an unknown value: the older LicenseService's status of a licence the server has not settled.
        [EnumMember, XmlEnum("9")]
        Pending = 9,
    }
}
