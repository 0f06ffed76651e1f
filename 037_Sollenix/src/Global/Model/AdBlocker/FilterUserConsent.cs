/*
 * Records whether a user agreed to one filter, identified by filter id and subscription type, with
 * value equality and a one-line text form. Equals compares all three properties, but GetHashCode
 * mixes only IsUserAgreed and FilterId. So consents that differ only in subscription type share a
 * hash yet still compare unequal.
 */
using JetBrains.Annotations;
using System.Runtime.Serialization;
using System.Text;
using Sollenix.Commons.Model.AdBlocker;

namespace Sollenix.Global.Model.AdBlocker
{
    public class FilterUserConsent
    {
        [DataMember]
        public bool IsUserAgreed { get; set; }

        [DataMember]
        public int FilterId { get; set; }

        [DataMember]
        public FilterSubscriptionType FilterSubscriptionType { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendFormat("IsUserAgreed: {0} ", IsUserAgreed);
            sb.AppendFormat("Id: {0} ", FilterId);
            sb.AppendFormat("FilterSubscriptionType: {0} ", FilterSubscriptionType);
            return sb.ToString();
        }

        protected bool Equals(FilterUserConsent other)
        {
            return IsUserAgreed == other.IsUserAgreed &&
                   FilterId == other.FilterId &&
                   FilterSubscriptionType == other.FilterSubscriptionType;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact same runtime type, so a subclass instance never equals a
            // base-class instance even when every field matches.
            if (obj.GetType() != GetType()) return false;
            return Equals((FilterUserConsent) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = IsUserAgreed.GetHashCode();
                // Multiplying by 397 before the XOR makes field order matter, and unchecked lets
                // the product wrap instead of throwing; for example, an agreed consent for id 5
                // gives 1*397 ^ 5 = 392.
                hashCode = (hashCode*397) ^ FilterId;
                return hashCode;
            }
        }

    }
}
