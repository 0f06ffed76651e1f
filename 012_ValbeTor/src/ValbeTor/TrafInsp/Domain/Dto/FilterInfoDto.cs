using System;
using System.Xml.Serialization;

namespace ValbeTor.TrafInsp.Domain.Dto
{
    /// <summary>
    /// Object containing filter info
    /// </summary>
    public class FilterInfoDto
    {
        /// <summary>
        /// Filter identifier
        /// </summary>
        [XmlElement("filter-id")]
        public long FilterId { get; set; }

        /// <summary>
        /// Filter name
        /// </summary>
        [XmlElement("name")]
        public string Name { get; set; }

        /// <summary>
        /// Filter description
        /// </summary>
        [XmlElement("description")]
        public string Description { get; set; }

        /// <summary>
        /// Filter name in English
        /// </summary>
        [XmlElement("name-en")]
        public string NameEn { get; set; }

        /// <summary>
        /// Filter description in English
        /// </summary>
        [XmlElement("description-en")]
        public string DescriptionEn { get; set; }

        /// <summary>
        /// Version
        /// </summary>
        [XmlElement("version")]
        public string Version { get; set; }

        /// <summary>
        /// Time version was updated
        /// </summary>
        [XmlElement("time-updated")]
        public DateTime TimeUpdated { get; set; }
    }
}
