/*
 * Carries a filter's rules and disabled rules as raw strings, keyed by the filter's integer id,
 * for data-contract serialization.
 */
using System.Runtime.Serialization;

namespace Sollenix.Service.Models.Model.AdBlocker
{
    [DataContract]
    public class FilterSubscriptionRulesRaw
    {
        [DataMember]
        public int FilterId { get; set; }

        [DataMember]
        public string Rules { get; set; }

        [DataMember]
        public string DisabledRules { get; set; }
    }
}
