/*
 * Holds a snapshot of a filter subscription's descriptive fields and gives it value equality.
 * ExtractFromFilterSubscription builds an instance by copying fields from a FilterSubscription,
 * and replaces the description with the joined language list when there is one. Equals compares
 * every property, strings ordinally. GetHashCode mixes only some of those properties, so equal
 * instances still hash alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Runtime.CompilerServices;

namespace Sollenix.Global.Model.AdBlocker
{
    /// <summary>
    /// Meta information about filter subscription
    /// </summary>
    public class FilterSubscriptionMeta
    {
        [DataMember]
        public string Name { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [DataMember]
        public string Description { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [DataMember]
        public string Homepage { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [DataMember]
        public string Version { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [DataMember]
        public long Expires { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [DataMember]
        public DateTime LastUpdateTime { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [DataMember]
        public bool IsTrusted { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [DataMember]
        public string SubscriptionUrl { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Returns the filter main information 
        /// </summary>
        public override string ToString()
        {
            // Interpolation writes null as empty, so an instance with null Version and Name gives
            // " - ".
            return $"{Version} - {Name}";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool Equals(FilterSubscriptionMeta other)
        {
            // Comparison is ordinal, so any difference in case makes instances unequal, while two
            // null strings count as equal.
            return other != null
                && StringComparer.Ordinal.Equals(Name, other.Name)
                && StringComparer.Ordinal.Equals(Description, other.Description)
                && Expires == other.Expires
                && StringComparer.Ordinal.Equals(Homepage, other.Homepage)
                && StringComparer.Ordinal.Equals(Version, other.Version)
                && LastUpdateTime == other.LastUpdateTime
                && IsTrusted == other.IsTrusted
                && StringComparer.Ordinal.Equals(SubscriptionUrl, other.SubscriptionUrl);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object obj)
        {
            // The is check turns away null and unrelated types before the cast; instances of
            // derived types pass it.
            return obj is FilterSubscriptionMeta && Equals((FilterSubscriptionMeta)obj);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            unchecked
            {
                // Expires is XORed with Version's ordinal hash, and a null Version adds 0.
                long hash = Expires ^ (Version == null ? 0 : StringComparer.Ordinal.GetHashCode(Version));
                // string.Concat treats null parts as empty and joins the four strings into one to
                // hash; LastUpdateTime and IsTrusted are left out, and equal instances still hash
                // equal because Equals checks every field used here.
                hash ^= StringComparer.Ordinal.GetHashCode(string.Concat(Name, Description, SubscriptionUrl, Homepage));
                // The cast keeps only the low 32 bits, and the unchecked block keeps it from
                // throwing when the long is outside int range.
                return (int)hash;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FilterSubscriptionMeta ExtractFromFilterSubscription(FilterSubscription filterSubscription)
        {
            if (filterSubscription == null)
            {
                throw new ArgumentNullException(nameof(filterSubscription));
            }

            // Expires is converted to long with an explicit cast; every other value is assigned
            // unchanged.
            FilterSubscriptionMeta subscriptionMeta = new FilterSubscriptionMeta
            {
                Name = filterSubscription.Name,
                Description = filterSubscription.Description,
                Expires = (long)filterSubscription.Expires,
                SubscriptionUrl = filterSubscription.SubscriptionUrl,
                Version = filterSubscription.Version,
                LastUpdateTime = filterSubscription.LastUpdateTime,
                Homepage = filterSubscription.Homepage,
                IsTrusted = filterSubscription.IsTrusted
            };

            IList<string> languages = filterSubscription.Languages;
            // Description is replaced only when the subscription lists at least one language;
            // otherwise the copied description stays.
            if (languages != null && languages.Any())
            {
                StringBuilder stringBuilder = new StringBuilder();
                string lastLanguage = languages.Last();
                foreach (string language in languages)
                {
                    // With languages ["en", "de", "fr"] the result is "en; de; fr": every entry
                    // but the last is followed by "; ".
                    stringBuilder.Append(language == lastLanguage ? language : language + "; ");
                }
                subscriptionMeta.Description = stringBuilder.ToString();
            }
            return subscriptionMeta;
        }
    }
}
