namespace Sollenix.Commons.Backend.Dto
{
    using Newtonsoft.Json;

    /// <summary>
    /// One entry of the "tags" array of the filters metadata (<see cref="FiltersMetaDto.Tags"/>): the tag's id
    /// (the ids FilterMetaDto.Tags holds) and keyword, which 031's FilterLanguageGroupsService reads. The JSON
    /// names follow the other entries' (groupId, filterId).
    /// </summary>
    public class TagDto
    {
        [JsonProperty("tagId")]
        public int Id { get; set; }

        [JsonProperty("keyword")]
        public string Keyword { get; set; }
    }
}
