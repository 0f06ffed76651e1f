namespace Sollenix.Commons.Model.AdBlocker
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using Sollenix.Commons.Localization;

    /// <summary>
    /// The filter group
    /// </summary>
    [DataContract]
    public class FilterSubscriptionGroup : ILocalizableModel
    {
        /// <summary>
        /// Id Group
        /// </summary>
        [DataMember]
        public int GroupId { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Порядок отображения групп
        /// </summary>
        [DataMember]
        public int DisplayNumber { get; set; }

        /// <summary>
        /// Type of filter
        /// </summary>
        [DataMember]
        public FilterSubscriptionType FilterType { get; set; }

        /// <summary>
        /// Localizations for this group
        /// </summary>
        [DataMember]
        public List<LocalizationItem> Localizations { get; set; }

        /// <summary>
        /// Determines whether the specified group has the same id and filter type.
        /// </summary>
        /// <param name="other">The other group.</param>
        /// <returns><c>true</c> if id and filter type are equal; otherwise, <c>false</c>.</returns>
        private bool Equals(FilterSubscriptionGroup other)
        {
            // A group is identified by the pair of GroupId and FilterType, so the same GroupId
            // under two filter types gives two distinct groups.
            return GroupId == other.GroupId && FilterType == other.FilterType;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return this.Equals((FilterSubscriptionGroup)obj);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // Hashes only GroupId, so groups with the same id but different FilterType share a
            // bucket. This agrees with Equals, because equal groups always share a GroupId.
            return this.GroupId;
        }
    }
}
