using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ValbeTor.TrafInsp.Domain.Dto
{
    /// <summary>
    /// DTO with filter info
    /// </summary>
    [XmlRoot("filter")]
    public class FilterListDto
    {
        /// <summary>
        /// Filter name
        /// </summary>
        [XmlAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// Filter name in English
        /// </summary>
        [XmlAttribute("name-en")]
        public string NameEn { get; set; }

        /// <summary>
        /// Version
        /// </summary>
        [XmlAttribute("version")]
        public string Version { get; set; }

        /// <summary>
        /// Time version was updated
        /// </summary>
        [XmlAttribute("time-updated")]
        public DateTime TimeUpdated { get; set; }

        /// <summary>
        /// List of rules
        /// </summary>
        [XmlElement("rule")]
        public List<string> Rules { get; set; }
    }
}
