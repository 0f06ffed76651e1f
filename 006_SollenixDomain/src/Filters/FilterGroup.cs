using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using Sollenix.Commons.Orm;

namespace Sollenix.Domain.Filters
{
    /// <summary>
    /// Represents filters group
    /// </summary>
    [DataContract]
    [Table(TableName = "groups")]
    public class FilterGroup
    {
        /// <summary>
        /// Unique id
        /// </summary>
        [PrimaryKey(ColumnName = "group_id")]
        [DataMember]
        public int GroupId { get; set; }

        /// <summary>
        /// Group's name
        /// </summary>
        [DataMember]
        [Column(ColumnName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Ordinal number to display this group in filters list (before localization).
        /// </summary>
        [Column(ColumnName = "display_number")]
        [DataMember]
        public int DisplayNumber { get; set; }

        /// <summary>
        /// Names of this group in different languages
        /// </summary>
        [DataMember]
        [Column(ColumnName = "localizations", ColumnType = DbType.Xml)]
        public List<FilterGroupLocalization> Localizations { get; set; }

        /// <summary>
        /// Returns true if 2 filter groups are equals
        /// </summary>
        /// <param name="other">filter group that compares with</param>
        /// <returns>true if 2 filter groups are equals</returns>
        protected bool Equals(FilterGroup other)
        {
            // Identity is the group id alone, so two groups with different names, display numbers
            // or localizations still compare equal when their ids match.
            return GroupId == other.GroupId;
        }

        /// <summary>
        /// Returns true if 2 filter groups are equals
        /// </summary>
        /// <param name="obj">filter group that compares with</param>
        /// <returns>true if 2 filter groups are equals</returns>
        public override bool Equals(object obj)
        {
            // A null argument is never equal, which keeps the typed overload below from being
            // reached with null.
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact type match is required, so a derived group never equals a base group with
            // the same id, and equality stays symmetric.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((FilterGroup)obj);
        }

        /// <summary>
        /// Returns hash code for this filter
        /// </summary>
        /// <returns>hash code for this filter</returns>
        public override int GetHashCode()
        {
            // The hash is the id itself so it stays consistent with Equals; changing GroupId while
            // the group sits in a dictionary or set makes it unreachable there.
            return GroupId;
        }
    }
}
