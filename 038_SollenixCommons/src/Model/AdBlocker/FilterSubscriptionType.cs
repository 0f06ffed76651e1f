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
        Remote = 5,

        /// <summary>
        /// Common, Custom and Experimental: the old-format filter settings' keys the settings pull and filter
        /// migrations read (values unknown, appended; not aliases, since preferences are keyed by the member name)
        /// </summary>
        [EnumMember]
        Common = 6,

        [EnumMember]
        Custom = 7,

        [EnumMember]
        Experimental = 8
    }
}
