/*
 * Pairs a main filter subscription's metadata with an optional required one for data-contract
 * serialization, and renders both as tag-like text.
 */
using System.Runtime.Serialization;
using System.Text;

namespace Sollenix.Service.Models.Model.AdBlocker
{
    [DataContract]
    public class FilterSubscriptionMetaSet
    {
        [DataMember]
        public FilterSubscriptionMeta Main { get; set; }

        [DataMember]
        public FilterSubscriptionMeta Required { get; set; }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Main is written even when null, in which case formatting leaves the quotes empty;
            // each meta renders as JSON through its own ToString.
            sb.AppendFormat("<FilterSubscriptionMetaSet Main=\"{0}\"", Main);

            // Required is left out of the text entirely when null.
            if (Required != null)
                sb.AppendFormat(" Required=\"{0}\"", Required);

            return sb.ToString();
        }
    }
}
