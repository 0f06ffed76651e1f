using Newtonsoft.Json;
using Sollenix.Commons.Backend.Dto;

namespace Sollenix.Global.Backend.Dto
{
    /// <summary>
    /// Represent the class for parsing filters-meta.json file
    /// </summary>
    public class FiltersMetaDto
    {
        /// <summary>
        /// Gets or sets Filter groups array
        /// </summary>
        [JsonProperty("groups")]
        public GroupMetaDto[] Groups { get; set; }

        /// <summary>
        /// Gets or sets Filter metadata array
        /// </summary>
        [JsonProperty("filters")]
        public FilterMetaDto[] Filters { get; set; }
    }
}
