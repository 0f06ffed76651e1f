using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Sollenix.Commons.Model.License
{
    /// <summary>
    /// Numbers start at 1, so the default 0 names no member; the XML text equals each number.
    /// </summary>
    [DataContract]
    public enum ApplicationKeyStatus
    {
        [XmlEnum("1")]
        [EnumMember]
        NotExists = 1,

        [XmlEnum("2")]
        [EnumMember]
        Expired = 2,

        [XmlEnum("3")]
        [EnumMember]
        MaxComputersExceed = 3,

        [XmlEnum("4")]
        [EnumMember]
        Blocked = 4,

        [XmlEnum("5")]
        [EnumMember]
        Valid = 5,

        // Appended with unknown values: LicenseService accepts a reset key (LicenseKeyResetted) and reports a
        // missing key status as Undefined.
        [XmlEnum("6")]
        [EnumMember]
        LicenseKeyResetted = 6,

        [XmlEnum("7")]
        [EnumMember]
        Undefined = 7
    }
}
