/*
 * License kinds whose XmlEnum strings equal their numbers 1 to 4, so XML carries the digit, not
 * the name.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Sollenix.Commons.Model.License
{
    /// <summary>
    /// Type of sollenix application's license.
    /// </summary>
    [DataContract]
    public enum LicenseType
    {
        [XmlEnum("1")]
        [EnumMember]
        Standard = 1,

        [XmlEnum("2")]
        [EnumMember]
        Premium = 2,

        [XmlEnum("3")]
        [EnumMember]
        Bonus = 3,

        [XmlEnum("4")]
        [EnumMember]
        Beta = 4
    }
}
