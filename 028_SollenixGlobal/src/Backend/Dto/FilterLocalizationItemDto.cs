using Newtonsoft.Json;

namespace Sollenix.Global.Backend.Dto
{
    /// <summary>
    /// Represent the class for parsing localized filter parameters
    /// </summary>
    public class FilterLocalizationItemDto
    {
        /// <summary>
        /// Gets or sets localized filter name
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets localized filter description
        /// </summary>
        [JsonProperty("description")]
        public string Description { get; set; }
    }
}
