using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace Sollenix.Commons.Model.AdBlocker
{
    /// <summary>
    /// Serialized through DataContract, so only members marked DataMember are written; the lists
    /// may be null unless set.
    /// </summary>
    [DataContract]
    public class FilterSubscriptionRules
    {
        /// <summary>
        /// Gets or sets the filter Id
        /// </summary>
        [DataMember]
        public int FilterId { get; set; }

        /// <summary>
        /// Gets or sets the filter type
        /// </summary>
        [DataMember]
        public FilterSubscriptionType FilterType { get; set; }

        /// <summary>
        /// Gets or sets subscription rules
        /// </summary>
        [DataMember]
        public List<string> Rules { get; set; }

        /// <summary>
        /// Gets or sets disabled rules
        /// </summary>
        [DataMember]
        public List<string> DisabledRules { get; set; }
    }
}
