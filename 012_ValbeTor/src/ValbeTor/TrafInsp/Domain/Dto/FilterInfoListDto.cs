using System.Collections.Generic;
using System.Xml.Serialization;

namespace ValbeTor.TrafInsp.Domain.Dto
{
    /// <summary>
    /// DTO object containing filter list
    /// </summary>
    [XmlRoot("filters-list")]
    public class FilterInfoListDto
    {
        /// <summary>
        /// List of filters
        /// </summary>
        [XmlElement("filter")]
        public List<FilterInfoDto> FilterInfoList { get; set; }
    }
}
