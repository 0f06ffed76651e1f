namespace Sollenix.Commons.Backend.Dto
{
    using Newtonsoft.Json;

    /// <summary>
    /// JSON with meta info about all filters
    /// </summary>
    public class FiltersMetaDto
    {
        /// <summary>
        /// Each of the three arrays stays null if its JSON key is missing, so callers must check
        /// before iterating.
        /// </summary>
        [JsonProperty("groups")]
        public GroupMetaDto[] Groups { get; set; }

        [JsonProperty("filters")]
        public FilterMetaDto[] Filters { get; set; }

        [JsonProperty("tags")]
        public TagDto[] Tags { get; set; }
    }
}
