using System;
using System.Runtime.Serialization;

namespace Sollenix.Global.Model.Settings
{
    /// <summary>
    /// HttpsExclusion class
    /// </summary>
    [DataContract]
    [Obsolete("Use SolleNix.Sciter.Types.Domain")]
    public class HttpsExclusion : ICloneable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HttpsExclusion"/> class.
        /// </summary>
        public HttpsExclusion()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HttpsExclusion"/> class.
        /// </summary>
        /// <param name="domain">Exclusion domain</param>
        public HttpsExclusion(string domain)
        {
            this.Domain = domain;
        }

        /// <summary>
        /// Gets or sets the domain for which exceptions are specified
        /// </summary>
        [DataMember]
        public string Domain { get; set; }

        /// <summary>
        /// Gets or sets the deletion flag
        /// </summary>
        [DataMember]
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the exclusion was added
        /// </summary>
        [DataMember]
        public bool IsAdded { get; set; }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Any non-HttpsExclusion argument, including null, yields false.
            var exclusion = obj as HttpsExclusion;
            if (exclusion == null)
            {
                return false;
            }

            return this.Equals(exclusion);
        }

        private bool Equals(HttpsExclusion other)
        {
            // Only Domain decides equality, ordinally and case-sensitively; entries with different
            // IsDeleted or IsAdded flags still compare equal.
            return string.Equals(this.Domain, other.Domain);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // A null Domain hashes to 0 so that two exclusions without a domain, which are equal,
            // share a hash.
            if (this.Domain == null)
            {
                return 0;
            }

            return this.Domain.GetHashCode();
        }

        /// <inheritdoc />
        public object Clone()
        {
            // A shallow copy is enough here because every member is a string or a bool.
            return this.MemberwiseClone();
        }
    }
}
