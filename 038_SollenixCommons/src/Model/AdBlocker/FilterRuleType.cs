/*
 * Kinds of filter rule, serialized by member name, with explicit numbers 0 to 3.
 */
using System.Runtime.Serialization;

namespace Sollenix.Commons.Model.AdBlocker
{
    [DataContract]
    public enum FilterRuleType
    {
        [EnumMember]
        Custom = 0,

        [EnumMember]
        Blocking = 1,

        [EnumMember]
        Unblocking = 2,

        [EnumMember]
        Comment = 3
    }
}
