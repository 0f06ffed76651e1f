/*
 * Describes one filter group from the filters metadata JSON; each filter points to a group through
 * a matching groupId.
 */
namespace Sollenix.Commons.Backend.Dto
{
    using Newtonsoft.Json;

    /// <summary>
    /// Filter group meta info.
    /// </summary>
    public class GroupMetaDto
    {
        [JsonProperty("groupId")]
        public int GroupId { get; set; }
        [JsonProperty("groupName")]
        public string GroupName { get; set; }
        [JsonProperty("displayNumber")]
        public int DisplayNumber { get; set; }
    }
}
