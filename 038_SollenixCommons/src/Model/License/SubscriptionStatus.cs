/*
 * Subscription states numbered 1 to 6 with matching XmlEnum strings; no member is 0, so an
 * unassigned value matches none of them.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Sollenix.Commons.Model.License
{
    [DataContract]
    public enum SubscriptionStatus
    {
        [XmlEnum("1")]
        [EnumMember]
        Active = 1,

        [XmlEnum("2")]
        [EnumMember]
        PastDue = 2,

        [XmlEnum("3")]
        [EnumMember]
        Paused = 3,

        [XmlEnum("4")]
        [EnumMember]
        Deleted = 4,

        [XmlEnum("5")]
        [EnumMember]
        NotPurchased = 5,

        [XmlEnum("6")]
        [EnumMember]
        Expired = 6,
    }
}
