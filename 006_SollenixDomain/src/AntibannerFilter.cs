using System;
using System.Runtime.Serialization;

using Sollenix.Commons.Orm;

namespace Sollenix.Domain
{
    #region Filter Class

    /// <summary>
    /// Filter class
    /// </summary>
    [Table(TableName = "filters")]
    [DataContract]
    public class AntibannerFilter
    {
        #region Public properties

        /// <summary>
        /// Filter version ID
        /// </summary>
        [DataMember]
        [PrimaryKey(ColumnName = "filter_id")]
        public int FilterId { get; set; }

        /// <summary>
        /// Filter version
        /// </summary>
        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// Time of last update of the filter
        /// </summary>
        [DataMember]
        public DateTime LastUpdateTime { get; set; }

        /// <summary>
        /// Time of the last check of filters updates
        /// </summary>
        [DataMember]
        public DateTime LastCheckTime { get; set; }

        /// <summary>
        /// Flag showing whether filter is enabled or not
        /// </summary>
        [DataMember]
        public bool IsEnabled { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for serialization purposes
        /// </summary>
        public AntibannerFilter()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="antibannerFilter">Antibanner filter</param>
        public AntibannerFilter(AntibannerFilter antibannerFilter)
        {
            // Field-by-field copy. Strings are immutable and the other fields are values, so
            // nothing is shared with the source in a way that can change later.
            FilterId = antibannerFilter.FilterId;
            Version = antibannerFilter.Version;
            LastUpdateTime = antibannerFilter.LastUpdateTime;
            LastCheckTime = antibannerFilter.LastCheckTime;
            IsEnabled = antibannerFilter.IsEnabled;
        }

        #endregion

        #region Object overrides

        /// <summary>
        /// Converts to string
        /// </summary>
        public override string ToString()
        {
            // LastCheckTime is left out of the text, so two filters that differ only in check time
            // print the same.
            return string.Format("FilterId={0},Version={1},LastUpdateTime={2},IsEnabled={3}", FilterId, Version, LastUpdateTime, IsEnabled);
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
            // An exact type match is required, so a subclass instance never equals an
            // AntibannerFilter even when all fields match.
            if (obj.GetType() != typeof(AntibannerFilter))
            {
                return false;
            }
            return Equals((AntibannerFilter)obj);
        }

        /// <summary>
        /// Gets hash code
        /// </summary>
        public override int GetHashCode()
        {
            // The multiply-and-XOR is meant to wrap around on overflow. The unchecked block keeps
            // it from throwing in a checked build.
            unchecked
            {
                // The hash covers a subset of the fields Equals compares (LastCheckTime is
                // skipped). Equal filters still get equal hashes, and filters differing only in
                // check time collide.
                int result = FilterId;
                // A null Version adds 0, so null and a string whose hash is 0 mix in the same way.
                result = (result * 397) ^ (Version != null ? Version.GetHashCode() : 0);
                result = (result * 397) ^ LastUpdateTime.GetHashCode();
                result = (result * 397) ^ IsEnabled.GetHashCode();
                return result;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="other">Object to compare</param>
        public bool Equals(AntibannerFilter other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Equals also compares LastCheckTime. Recording a check therefore makes a filter
            // unequal to its earlier copy, even if nothing was downloaded.
            return other.FilterId == FilterId && Equals(other.Version, Version) && other.LastCheckTime.Equals(LastCheckTime) && other.LastUpdateTime.Equals(LastUpdateTime) && other.IsEnabled.Equals(IsEnabled);
        }

        #endregion
    }

    #endregion
}
