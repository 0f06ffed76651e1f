using Newtonsoft.Json;

namespace Sollenix.Global.Backend.Dto
{
    /// <summary>
    /// Represent the class for parsing localized filter group parameters
    /// </summary>
    public class FilterGroupLocalizationItemDto
    {
        /// <summary>
        /// Gets or sets localized name
        /// </summary>
        [JsonProperty("name")]
        public string GroupName { get; set; }
    }
}
