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
        Privacy = 3,

        /// <summary>
        /// Local and Remote: the two kinds of filter 017's support info lists (values unknown, appended)
        /// </summary>
        [EnumMember]
        Local = 4,

        [EnumMember]
        Remote = 5
    }
}
