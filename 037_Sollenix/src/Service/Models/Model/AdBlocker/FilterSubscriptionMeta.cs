using System;
using System.Runtime.Serialization;
using SolleNix.Utils.Json;

namespace Sollenix.Service.Models.Model.AdBlocker
{
    /// <summary>
    /// Two instances are equal when their SubscriptionUrl matches, whatever the other fields hold,
    /// so this type works as a key by URL in sets and dictionaries.
    /// </summary>
    public class FilterSubscriptionMeta
    {
        /// <summary>
        /// Gets or sets filter name
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets filter description
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets filter homepage url
        /// </summary>
        [DataMember]
        public string Homepage { get; set; }

        /// <summary>
        /// Gets or sets filter version
        /// </summary>
        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets filter expires time
        /// </summary>
        [DataMember]
        public long Expires { get; set; }

        /// <summary>
        /// Gets or sets filter last update time
        /// </summary>
        [DataMember]
        public DateTime LastUpdateTime { get; set; }

        /// <summary>
        /// Gets or sets value, which defines if filter content is trusted or not.
        /// </summary>
        [DataMember]
        public bool IsTrusted { get; set; }

        /// <summary>
        /// Gets or sets filter url
        /// </summary>
        [DataMember]
        public string SubscriptionUrl { get; set; }

        public override string ToString()
        {
            return this.JsonStringify();
        }

        /// <summary>
        /// Called only from Equals, after the null and type checks, so other is never null here.
        /// </summary>
        private bool IsEquals(FilterSubscriptionMeta other)
        {
            return SubscriptionUrl == other.SubscriptionUrl;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact type match is required, so an instance of a derived type is never equal to
            // a base instance.
            if (obj.GetType() != GetType()) return false;
            return IsEquals((FilterSubscriptionMeta)obj);
        }

        /// <summary>
        /// Hashes only SubscriptionUrl to stay consistent with Equals. A null URL hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return SubscriptionUrl != null ? SubscriptionUrl.GetHashCode() : 0;
        }

        /// <summary>
        /// Copies the descriptive fields one by one. A null argument throws NullReferenceException.
        /// </summary>
        public static FilterSubscriptionMeta ExtractFromFilterSubscription(Sollenix.Commons.Model.AdBlocker.FilterSubscription filterSubscription)
        {
            return new FilterSubscriptionMeta
            {
                Name = filterSubscription.Name,
                Description = filterSubscription.Description,
                Homepage = filterSubscription.Homepage,
                SubscriptionUrl = filterSubscription.SubscriptionUrl,
                Version = filterSubscription.Version,
                Expires = filterSubscription.Expires,
                LastUpdateTime = filterSubscription.LastUpdateTime,
                IsTrusted = filterSubscription.IsTrusted
            };
        }
    }
}
