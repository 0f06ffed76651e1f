using Newtonsoft.Json;

namespace Sollenix.Global.Backend.Dto
{
    /// <summary>
    /// Represent the class for parsing JSON to parsing filters-meta.json file
    /// </summary>
    public class GroupMetaDto
    {
        /// <summary>
        /// Gets or sets Filter group identifier
        /// </summary>
        [JsonProperty("groupId")]
        public int GroupId { get; set; }

        /// <summary>
        /// Gets or sets English group name
        /// </summary>
        [JsonProperty("groupName")]
        public string GroupName { get; set; }

        /// <summary>
        /// Gets or sets order id in which filters will be shown in UI
        /// </summary>
        [JsonProperty("displayNumber")]
        public int DisplayNumber { get; set; }
    }
}
