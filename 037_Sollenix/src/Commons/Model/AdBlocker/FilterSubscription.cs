namespace Sollenix.Commons.Model.AdBlocker
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Text;
    using Sollenix.Commons.Backend.Dto;
    using Sollenix.Commons.Localization;
    using Sollenix.Service.Models.Model.AdBlocker;

    /// <summary>
    /// Filter subscription
    /// </summary>
    [DataContract]
    public class FilterSubscription : ILocalizableModel
    {
        /// <summary>
        /// Filter identifier
        /// </summary>
        [DataMember]
        public int FilterId { get; set; }

        /// <summary>
        /// An identifier that allows group lists
        /// </summary>
        [DataMember]
        public int GroupId { get; set; }

        /// <summary>
        /// Type of filter
        /// </summary>
        [DataMember]
        public FilterSubscriptionType FilterType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="FilterSubscription" /> is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this filter is trusted.
        /// </summary>
        [DataMember]
        public bool IsTrusted { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is installed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is installed; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsInstalled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="FilterSubscription" /> is editable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if editable; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsEditable { get; set; }

        #region metadata
        /// <summary>
        /// Name
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Homepage url
        /// </summary>
        [DataMember]
        public string Homepage { get; set; }

        /// <summary>
        /// Filter list version
        /// </summary>
        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// Filter list update interval
        /// </summary>
        [DataMember]
        public long Expires { get; set; }

        /// <summary>
        /// Last filter update time. Changes only when actual rules is changed.
        /// </summary>
        [DataMember]
        public DateTime LastUpdateTime { get; set; }

        /// <summary>
        /// Last time the filter was checked for updates
        /// </summary>
        [DataMember]
        public DateTime LastUpdateCheckTime { get; set; }

        /// <summary>
        /// Поле, определяющее порядок сортировки
        /// </summary>
        [DataMember]
        public int DisplayNumber { get; set; }

        /// <summary>
        /// Filter languages
        /// </summary>
        [DataMember]
        public List<string> Languages { get; set; }

        /// <summary>
        /// Tags
        /// </summary>
        [DataMember]
        public List<int> Tags { get; set; }

        /// <summary>
        /// See <see cref="LocalizationItem"/>
        /// </summary>
        [DataMember]
        public List<LocalizationItem> Localizations { get; set; }

        /// <summary>
        /// Custom filter subscription url
        /// </summary>
        [DataMember]
        public string SubscriptionUrl { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is custom.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is custom; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsCustom { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is dns.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is dns; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        [Obsolete("Existence of filter id key in corresponding FilterSubscriptionSettings defines type of filter after 7.10.3898")]
        public bool IsDns { get; set; }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterSubscription"/> class.
        /// </summary>
        public FilterSubscription()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterSubscription"/> class.
        /// </summary>
        /// <param name="filterSubscriptionMeta">The filter subscription meta.</param>
        /// <param name="filterType">Type of the filter.</param>
        public FilterSubscription(FilterSubscriptionMeta filterSubscriptionMeta, FilterSubscriptionType filterType)
        {
            // Copies only the downloadable list metadata and the trust flag. FilterId, GroupId,
            // DisplayNumber, Languages, Tags, Localizations and the IsEnabled, IsInstalled,
            // IsEditable and IsCustom flags keep their default values and must be set separately.
            Name = filterSubscriptionMeta.Name;
            Description = filterSubscriptionMeta.Description;
            Homepage = filterSubscriptionMeta.Homepage;
            SubscriptionUrl = filterSubscriptionMeta.SubscriptionUrl;
            Version = filterSubscriptionMeta.Version;
            Expires = filterSubscriptionMeta.Expires;
            LastUpdateTime = filterSubscriptionMeta.LastUpdateTime;
            // A null filterSubscriptionMeta throws NullReferenceException on the first read, so
            // callers must pass a non-null value.
            IsTrusted = filterSubscriptionMeta.IsTrusted;

            // FilterType comes from the caller, not from the metadata, so the same metadata can
            // produce a subscription of either type.
            FilterType = filterType;
        }

        /// <summary>
        /// Converts to string.
        /// </summary>
        /// <returns>Filter subscription string</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            // The text covers only the id, name and version, so two subscriptions that differ in
            // other fields can print the same string.
            sb.AppendFormat("FilterId: {0}, ", FilterId);
            sb.AppendFormat("Name: {0}, ", Name);
            sb.AppendFormat("Version: {0}", Version);

            return sb.ToString();
        }

        /// <summary>
        /// Determines whether the specified <see cref="FilterSubscription" /> has the same filter id.
        /// </summary>
        /// <param name="other">The other filter subscription.</param>
        /// <returns><c>true</c> if the filter ids are equal; otherwise, <c>false</c>.</returns>
        private bool Equals(FilterSubscription other)
        {
            // Identity rests on FilterId alone, so two subscriptions with the same id are equal
            // even when their name, type or enabled state differ.
            return FilterId == other.FilterId;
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

            // The exact runtime type must match, so an instance of a derived class is never equal
            // to a base-class instance with the same id.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return this.Equals((FilterSubscription)obj);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // Uses FilterId as the hash so it agrees with Equals. Changing FilterId while the
            // object sits in a hash set or dictionary key makes it unreachable there.
            return this.FilterId;
        }

        /// <summary>
        /// Updates the metadata.
        /// </summary>
        /// <param name="defaultSubscription">The default subscription.</param>
        public void UpdateMeta(FilterSubscription defaultSubscription)
        {
            // The list references for Localizations, Languages and Tags are assigned, not copied,
            // so both objects then share the same list instances.
            Name = defaultSubscription.Name;
            Description = defaultSubscription.Description;
            DisplayNumber = defaultSubscription.DisplayNumber;
            GroupId = defaultSubscription.GroupId;
            Homepage = defaultSubscription.Homepage;
            SubscriptionUrl = defaultSubscription.SubscriptionUrl;
            Localizations = defaultSubscription.Localizations;
            Languages = defaultSubscription.Languages;
            IsEditable = defaultSubscription.IsEditable;
            IsCustom = defaultSubscription.IsCustom;
            IsTrusted = defaultSubscription.IsTrusted;
            Tags = defaultSubscription.Tags;
            // IsEnabled and IsInstalled are overwritten as well, so any local on/off state is
            // replaced by the value held in defaultSubscription.
            IsEnabled = defaultSubscription.IsEnabled;
            IsInstalled = defaultSubscription.IsInstalled;
        }

        /// <summary>
        /// Updates the metadata.
        /// </summary>
        /// <param name="filterMetaDto">The filter metadata dto.</param>
        public void UpdateMeta(FilterMetaDto filterMetaDto)
        {
            // Unlike the FilterSubscription overload, this one leaves DisplayNumber, GroupId,
            // SubscriptionUrl, the flags and the lists unchanged.
            Name = filterMetaDto.Name;
            Version = filterMetaDto.Version;
            LastUpdateTime = filterMetaDto.LastUpdateTime;
            Description = filterMetaDto.Description;
            Homepage = filterMetaDto.Homepage;
        }

        /// <summary>
        /// Updates the meta.
        /// </summary>
        /// <param name="filterSubscriptionMeta">The filter subscription metadata.</param>
        public void UpdateMeta(FilterSubscriptionMeta filterSubscriptionMeta)
        {
            // Refreshes the same five fields as the FilterMetaDto overload. It does not take
            // Expires, SubscriptionUrl or IsTrusted, even though the constructor copies those from
            // this type.
            Name = filterSubscriptionMeta.Name;
            Version = filterSubscriptionMeta.Version;
            LastUpdateTime = filterSubscriptionMeta.LastUpdateTime;
            Description = filterSubscriptionMeta.Description;
            Homepage = filterSubscriptionMeta.Homepage;
        }
    }
}
