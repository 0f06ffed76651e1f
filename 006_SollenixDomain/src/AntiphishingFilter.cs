/*
 * Maps one row of the antiphishing_filters table, keyed by the name column, to a serializable
 * object that records whether that named filter is turned on. Equality and hashing both use the
 * name and the enabled flag, so two objects for the same name with different flags are not equal.
 */
using System;
using System.Runtime.Serialization;

using Sollenix.Commons.Orm;

namespace Sollenix.Domain
{
    #region Antiphishing filter  

    /// <summary>
    /// Filter class
    /// </summary>
    [DataContract]
    [Table(TableName = "antiphishing_filters")]
    public class AntiphishingFilter
    {
        #region Public properties

        /// <summary>
        /// Filter version ID
        /// </summary>
        [DataMember]
        [PrimaryKey(ColumnName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Flag showing whether filter is enabled or not
        /// </summary>
        [DataMember]
        public bool IsEnabled { get; set; }

        #endregion

        #region Object overrides

        /// <summary>
        /// Converts to string
        /// </summary>
        public override string ToString()
        {
            return string.Format("Name={0},IsEnabled={1}", Name, IsEnabled);
        }

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="obj">Object to compare</param>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // An exact runtime type match is required, so a derived-class instance never compares
            // equal.
            if (obj.GetType() != typeof(AntiphishingFilter))
            {
                return false;
            }
            return Equals((AntiphishingFilter)obj);
        }

        /// <summary>
        /// Gets hash code
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // A null name contributes 0, so a nameless enabled filter hashes to (0*397)^1 = 1
                // and a nameless disabled one to 0.
                return ((Name != null ? Name.GetHashCode() : 0) * 397) ^ IsEnabled.GetHashCode();
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="other">Object to compare</param>
        public bool Equals(AntiphishingFilter other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // The name comparison goes through string.Equals, which is ordinal and case-sensitive,
            // so names that differ only in case are different filters.
            return other.Name.Equals(Name) && other.IsEnabled.Equals(IsEnabled);
        }

        #endregion
    }

    #endregion
}
