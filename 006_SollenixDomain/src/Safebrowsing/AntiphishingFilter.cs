/*
 * Maps one row of the antiphishing_filters table, keyed by filter name with an on/off flag, and
 * gives the entity value equality over both columns.
 */
using System.Runtime.Serialization;
using Sollenix.Commons.Orm;

namespace Sollenix.Domain.Safebrowsing
{
    /// <summary>
    /// Entity that describes one antiphishing filter:
    /// 1) filter name (уникальный идентификатор угроз, напр. "MoneyPhishing");
    /// 2) состояние (вкл/выкл)
    /// </summary>
    [DataContract]
    [Table(TableName = "antiphishing_filters")]
    public class AntiphishingFilter
    {
        [PrimaryKey(ColumnName = "name")]
        [DataMember]
        public string Name { get; set; }

        [Column(ColumnName = "is_enabled")]
        [DataMember]
        public bool IsEnabled { get; set; }

        public override string ToString()
        {
            return string.Format("Filter(name={0}, is_enabled={1})", Name, IsEnabled);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires an exact type match, so an instance of a derived type never equals a base
            // instance, even with identical fields.
            if (obj.GetType() != typeof (AntiphishingFilter)) return false;
            return Equals((AntiphishingFilter) obj);
        }

        public bool Equals(AntiphishingFilter other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // The static string.Equals is ordinal and null-tolerant; two filters with the same
            // name but different enabled flags are unequal.
            return string.Equals(other.Name, Name) && other.IsEnabled.Equals(IsEnabled);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Unchecked lets the multiplication wrap instead of throwing on overflow; a null
                // Name hashes as 0, consistent with Equals treating two null names as equal.
                return ((Name != null ? Name.GetHashCode() : 0)*397) ^ IsEnabled.GetHashCode();
            }
        }
    }
}
