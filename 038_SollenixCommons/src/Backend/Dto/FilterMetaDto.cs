/*
 * Holds one filter's metadata as read from JSON by Newtonsoft.Json, each property bound to its own
 * key; FiltersMetaDto carries an array of these next to the group and tag arrays.
 */
namespace Sollenix.Commons.Backend.Dto
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>
    /// Filter metadata.
    /// </summary>
    public class FilterMetaDto
    {
        /// <summary>
        /// GroupId ties the filter to the GroupMetaDto entry that has the same groupId.
        /// </summary>
        [JsonProperty("groupId")]
        public int GroupId { get; set; }
        [JsonProperty("filterId")]
        public int FilterId { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("homepage")]
        public string Homepage { get; set; }
        [JsonProperty("version")]
        public string Version { get; set; }
        /// <summary>
        /// Expires is kept as a raw long, with no unit conversion applied here.
        /// </summary>
        [JsonProperty("expires")]
        public long Expires { get; set; }
        [JsonProperty("timeUpdated")]
        public DateTime LastUpdateTime { get; set; }
        [JsonProperty("subscriptionUrl")]
        public string SubscriptionUrl { get; set; }
        [JsonProperty("languages")]
        public List<string> Languages { get; set; }
        /// <summary>
        /// Tags holds only integer values, not tag objects.
        /// </summary>
        [JsonProperty("tags")]
        public List<int> Tags { get; set; }
        [JsonProperty("displayNumber")]
        public int DisplayNumber { get; set; }
    }
}
