/*
 * Maps one filter entry of an XML filter metadata document to an object through XmlSerializer,
 * which fills the public properties from the named child elements. Nested language and
 * localization elements become arrays of the two smaller DTOs. ToString joins every field and each
 * nested item into multi-line text, while Equals and GetHashCode let instances be compared and
 * used as dictionary or set keys.
 */
namespace Sollenix.Global.Backend.Dto
{
    using System;
    using System.Text;
    using System.Xml.Serialization;

    [XmlRoot("filter")]
    public class FilterInfoMetaDto
    {
        #region Public properties

        [XmlElement("filterId")]
        public int FilterId { get; set; }

        [XmlElement("displayNumber")]
        public int DisplayNumber { get; set; }

        [XmlElement("name")]
        public string Name { get; set; }

        [XmlElement("description")]
        public string Description { get; set; }

        [XmlElement("groupId")]
        public int GroupId { get; set; }

        [XmlElement("homepage")]
        public string Homepage { get; set; }

        /// <summary>
        /// Marked XmlElement rather than XmlArray, so each repeated &lt;languages&gt; element
        /// directly under &lt;filter&gt; becomes one array item, with no wrapper element.
        /// </summary>
        [XmlElement("languages")]
        public FilterLanguageDto[] FilterLanguageDto { get; set; }

        [XmlElement("version")]
        public string Version { get; set; }

        [XmlElement("expires")]
        public long Expires { get; set; }

        /// <summary>
        /// XmlSerializer reads this as an xs:dateTime string, and text in another format makes
        /// deserialization throw.
        /// </summary>
        [XmlElement("timeUpdated")]
        public DateTime LastUpdateTime { get; set; }

        [XmlElement("subscriptionUrl")]
        public string SubscriptionUrl { get; set; }

        /// <summary>
        /// Unlike languages, these sit inside one &lt;i18n&gt; wrapper whose &lt;localization&gt;
        /// children each become one item.
        /// </summary>
        [XmlArray("i18n")]
        [XmlArrayItem(ElementName = "localization")]
        public FilterInfoMetaLocalizationDto[] Localizations { get; set; }

        #endregion

        #region Public methods

        public override string ToString()
        {
            var languagesInfo = new StringBuilder();
            // AppendLine puts each item on its own line, so each builder ends with a newline
            // before the next label.
            foreach (var language in FilterLanguageDto)
            {
                languagesInfo.AppendLine(language.ToString());
            }
            var localizationInfo = new StringBuilder();
            foreach (var localization in Localizations)
            {
                localizationInfo.AppendLine(localization.ToString());
            }
            return string.Format("FilterId: {0}, Name: {1}, Description: {2}, \nGroupId: {3}, Homepage: {4}, \nLaunguages: {5}, Version: {6}, \nExpires: {7}, displayNumber: {8}, lastUpdateTime: {9}, \nLocalization: {10}",
                FilterId, Name, Description, GroupId, Homepage, languagesInfo, Version, Expires, DisplayNumber, LastUpdateTime, localizationInfo);
        }

        #endregion

        #region Protected methods

        protected bool Equals(FilterInfoMetaDto other)
        {
            // Arrays go through object.Equals, which compares references, so they match only when
            // both instances share the same array objects or both hold null.
            return string.Equals(Name, other.Name) && FilterId == other.FilterId && string.Equals(Description, other.Description) && Expires == other.Expires &&
                   Equals(Localizations, other.Localizations) && Equals(GroupId, other.GroupId) && LastUpdateTime.Equals(other.LastUpdateTime) &&
                   Equals(FilterLanguageDto, other.FilterLanguageDto) && string.Equals(Homepage, other.Homepage) && string.Equals(Version, other.Version);
        }

        #endregion

        #region Public Overrides

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires an exact type match, so a derived instance never equals a base instance
            // with the same values.
            if (obj.GetType() != GetType()) return false;
            return Equals((FilterInfoMetaDto)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Seeded with FilterId, then each field folds in as hash*397 XOR field hash, with
                // null strings and arrays adding 0; FilterId 5 and a null Name give 5*397^0 =
                // 1985.
                var hashCode = FilterId;
                hashCode = (hashCode * 397) ^ (Name != null ? Name.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Description != null ? Description.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ GroupId;
                hashCode = (hashCode * 397) ^ (Homepage != null ? Homepage.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (FilterLanguageDto != null ? FilterLanguageDto.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Version != null ? Version.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (DisplayNumber.GetHashCode());
                hashCode = (hashCode * 397) ^ LastUpdateTime.GetHashCode();
                hashCode = (hashCode * 397) ^ Expires.GetHashCode();
                hashCode = (hashCode * 397) ^ (Localizations != null ? Localizations.GetHashCode() : 0);
                return hashCode;
            }
        }

        #endregion
    }
}
