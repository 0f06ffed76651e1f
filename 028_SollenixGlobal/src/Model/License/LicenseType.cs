using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;
namespace Sollenix.Global.Model.License
{
    [Serializable, DataContract]
    public enum LicenseType
    {
        /// <summary>
        /// Starts at 1, so a default 0 matches no licence type.
        /// </summary>
        [XmlEnum("1"), EnumMember]
        Standard = 1,

        [XmlEnum("2"), EnumMember]
        Premium = 2,

        [EnumMember, XmlEnum("3")]
        Bonus = 3,

        [EnumMember, XmlEnum("4")]
        Beta = 4,

        // The server's type string that LicenseInfo's type map reads as Premium.
        [EnumMember, XmlEnum("5")]
        UnknownEnterprise = 5,
        // Appended with an unknown value: the type LicenseService gives a local trial licence.
        [EnumMember, XmlEnum("6")]
        TrialNew = 6,
    }
}
