/*
 * Whether a trial can be extended; Unknown is 0, so a field that is never set reads as Unknown.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Sollenix.Commons.Model.License
{
    [DataContract]
    public enum TrialExtensionAvailability
    {
        [XmlEnum("0")]
        [EnumMember]
        Unknown = 0,
        
        [XmlEnum("1")]
        [EnumMember]
        Available = 1,

        [XmlEnum("2")]
        [EnumMember]
        Unavailable = 2
    }
}
