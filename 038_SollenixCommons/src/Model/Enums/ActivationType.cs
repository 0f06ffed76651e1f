using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Sollenix.Commons.Model.Enums
{
    /// <summary>
    /// This enumeration shows what license type is associated with the current activation
    /// Used in the status request 
    /// </summary>
    public enum ActivationType
    {
        /// <summary>
        /// XML serialization writes these one higher than the numeric value: Account, value 0, is
        /// written as "1" and Key, value 2, as "3".
        /// </summary>
        [XmlEnum("1")]
        [EnumMember]
        Account = 0,

        [XmlEnum("2")]
        [EnumMember]
        Code = 1,

        [XmlEnum("3")]
        [EnumMember]
        Key = 2
    }
}
