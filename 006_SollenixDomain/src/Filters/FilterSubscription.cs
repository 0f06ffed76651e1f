using System;
using System.Text;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using Sollenix.Commons.Orm;

namespace Sollenix.Domain.Filters
{
    /// <summary>
    /// Class FilterSubscription.
    /// </summary>
    [DataContract]
    [Table(TableName = "filters")]
    public class FilterSubscription
    {
        /// <summary>
        /// Gets or sets the filter identifier.
        /// </summary>
        /// <value>The filter identifier.</value>
        [DataMember]
        [PrimaryKey(ColumnName = "filter_id")]
        public int FilterId { get; set; }

        /// <summary>
        /// Gets or sets the group identifier.
        /// </summary>
        /// <value>The group identifier.</value>
        [DataMember]
        [Column(ColumnName = "group_id")]
        public int GroupId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is enabled.
        /// </summary>
        /// <value><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</value>
        [DataMember]
        [Column(ColumnName = "is_enabled")]
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is installed.
        /// </summary>
        /// <value><c>true</c> if this instance is installed; otherwise, <c>false</c>.</value>
        [DataMember]
        [Column(ColumnName = "is_installed")]
        public bool IsInstalled { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember]
        [Column(ColumnName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        [DataMember]
        [Column(ColumnName = "description")]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the homepage.
        /// </summary>
        /// <value>The homepage.</value>
        [DataMember]
        [Column(ColumnName = "homepage")]
        public string Homepage { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>The version.</value>
        [DataMember]
        [Column(ColumnName = "version")]
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets the expires.
        /// </summary>
        /// <value>The expires.</value>
        [DataMember]
        [Column(ColumnName = "expires")]
        public long Expires { get; set; }

        /// <summary>
        /// Gets or sets the time updated.
        /// </summary>
        /// <value>The time updated.</value>
        [DataMember]
        [Column(ColumnName = "time_updated")]
        public DateTime TimeUpdated { get; set; }

        /// <summary>
        /// Gets or sets the last update check time.
        /// </summary>
        /// <value>The last update check time.</value>
        [DataMember]
        [Column(ColumnName = "check_time")]
        public DateTime LastUpdateCheckTime { get; set; }

        /// <summary>
        /// Gets or sets the display number.
        /// </summary>
        /// <value>The display number.</value>
        [DataMember]
        [Column(ColumnName = "display_number")]
        public int DisplayNumber { get; set; }

        /// <summary>
        /// Gets or sets the languages.
        /// </summary>
        /// <value>The languages.</value>
        [DataMember]
        [Column(ColumnName = "languages", ColumnType = DbType.Xml)]
        public List<string> Languages { get; set; }

        /// <summary>
        /// Gets or sets the localizations.
        /// </summary>
        /// <value>The localizations.</value>
        [DataMember]
        [Column(
            ColumnName = "localizations",
            ColumnType = DbType.Xml
        )]
        public List<FilterLocalization> Localizations { get; set; }

        #region ToString, Equals and GetHashCode implementation
        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // Appended parts have no separator, so id 5, name "A" and version "1.0" give "Id:
            // 5Name: AVersion: 1.0". A null Name or Version prints as empty.
            var sb = new StringBuilder();
            sb.AppendFormat("Id: {0}", FilterId);
            sb.AppendFormat("Name: {0}", Name);
            // Only id, name and version appear; state, times and localizations are left out of the
            // text.
            sb.AppendFormat("Version: {0}", Version);

            return sb.ToString();
        }

        /// <summary>
        /// Determines whether the specified <see cref="FilterSubscription" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="FilterSubscription" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="FilterSubscription" />, is equal to this instance; otherwise, <c>false</c>.</returns>
        protected bool Equals(FilterSubscription other)
        {
            // Identity is the filter_id primary key alone: two records with the same id are equal
            // even if name, version, enabled state or localizations differ. Sets and dictionaries
            // keyed on subscriptions therefore hold one entry per filter, and a later copy with
            // changed fields is treated as already present.
            return this.FilterId == other.FilterId;
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object" />, is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            // Exact runtime-type match is required, so a derived subscription never equals a base
            // one with the same id. Null returns false; the same reference returns true without a
            // cast.
            return !ReferenceEquals(null, obj)
                && (ReferenceEquals(this, obj) || obj.GetType() == this.GetType() && Equals((FilterSubscription)obj));
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            // The hash uses only FilterId, the same single field Equals uses, so equal
            // subscriptions always hash alike.
            return this.FilterId;
        }
        #endregion
    }
}
