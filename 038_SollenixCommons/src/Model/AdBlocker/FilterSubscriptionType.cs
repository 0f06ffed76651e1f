using System.Runtime.Serialization;

namespace Sollenix.Commons.Model.AdBlocker
{
    /// <summary>
    /// Values are explicit, so reordering members never changes the stored numbers.
    /// </summary>
    [DataContract]
    public enum FilterSubscriptionType
    {
        [EnumMember]
        Standard = 0,

        [EnumMember]
        Dns = 1,

        [EnumMember]
        Ads = 2,

        [EnumMember]
        Privacy = 3
    }
}
