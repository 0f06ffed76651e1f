/*
 * Defines the XmlSerializer shapes for a filter group metadata document: a <group> root with
 * groupId, groupName, displayNumber and an <i18n> wrapper of <localization> items, each holding
 * language and groupName. FilterDtoHelper.GetFilterGroupFromMeta reads these into a FilterGroup.
 */
using System.Xml.Serialization;

namespace Sollenix.Service.Dto
{
    [XmlRoot("group")]
    public class FilterGroupMetaDto
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances while
        /// deserializing.
        /// </summary>
        public FilterGroupMetaDto()
        {
        }

        [XmlElement("groupId")]
        public int GroupId { get; set; }

        [XmlElement("groupName")]
        public string GroupName { get; set; }

        [XmlElement("displayNumber")]
        public int DisplayNumber { get; set; }

        [XmlArray("i18n")]
        [XmlArrayItem(ElementName = "localization")]
        public FilterGroupMetaLocalization[] Localizations { get; set; }
    }

    [XmlRoot("localization")]
    public class FilterGroupMetaLocalization
    {
        public FilterGroupMetaLocalization()
        {
        }

        [XmlElement("language")]
        public string Language { get; set; }

        [XmlElement("groupName")]
        public string GroupName { get; set; }
    }
}
