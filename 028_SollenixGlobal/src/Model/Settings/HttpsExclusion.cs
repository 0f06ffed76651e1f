/*
 * Holds one domain that is excluded from HTTPS handling, plus a deletion flag, as a serializable
 * object. Equality and hashing use only the domain, without regard to case under the invariant
 * culture, so two entries for the same domain match whether or not one is marked deleted.
 */
using System;
using System.Runtime.Serialization;

namespace Sollenix.Global.Model.Settings
{
    [DataContract]
    public class HttpsExclusion
    {

        private string domain;

        private bool isDeleted;

        /// <summary>
        /// Leaves Domain null and IsDeleted false.
        /// </summary>
        public HttpsExclusion()
        {
        }

        public HttpsExclusion(string domain)
        {
            Domain = domain;
            isDeleted = false;
        }


        [DataMember]
        public string Domain
        {
            get { return domain; }
            set { domain = value; }
        }

        [DataMember]
        public bool IsDeleted
        {
            get { return isDeleted; }
            set { isDeleted = value; }
        }


        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact same runtime type before it compares domains.
            return obj.GetType() == GetType() && Equals((HttpsExclusion)obj);
        }

        protected bool Equals(HttpsExclusion other)
        {
            // IsDeleted is not compared, so "Example.com" marked deleted equals "example.com" that
            // is not.
            return string.Equals(Domain, other.Domain, StringComparison.InvariantCultureIgnoreCase);
        }

        public override int GetHashCode()
        {
            // Uses the same comparer as Equals so case-only differences hash alike; a null domain
            // hashes to 0.
            return (Domain != null ? StringComparer.InvariantCultureIgnoreCase.GetHashCode(Domain) : 0);
        }
    }
}
