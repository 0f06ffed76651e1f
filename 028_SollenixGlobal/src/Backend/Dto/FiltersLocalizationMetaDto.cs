using System.Collections.Generic;

using Newtonsoft.Json;

namespace Sollenix.Global.Backend.Dto
{
    /// <summary>
    /// Represent the class for parsing filters localization-meta.json file
    /// </summary>
    public class FiltersLocalizationMetaDto
    {
        /// <summary>
        /// Gets or sets dictionary of group localizations by language
        /// </summary>
        [JsonProperty("groups")]
        public Dictionary<int, Dictionary<string, FilterGroupLocalizationItemDto>> GroupsLocalization { get; set; }

        /// <summary>
        /// Gets or sets dictionary of filter localizations by language
        /// </summary>
        [JsonProperty("filters")]
        public Dictionary<int, Dictionary<string, FilterLocalizationItemDto>> FiltersLocalization { get; set; }
    }
}
