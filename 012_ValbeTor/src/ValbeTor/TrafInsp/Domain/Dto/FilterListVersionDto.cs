using System;
using System.Xml.Serialization;

namespace ValbeTor.TrafInsp.Domain.Dto
{
    /// <summary>
    /// DTO with filter version info
    /// </summary>
    [XmlRoot("filter-version")]
    public class FilterListVersionDto
    {
        /// <summary>
        /// Time version was updated
        /// </summary>
        [XmlElement("time-updated")]
        public DateTime TimeUpdated { get; set; }

        /// <summary>
        /// Version
        /// </summary>
        [XmlElement("version")]
        public string Version { get; set; }
    }
}
