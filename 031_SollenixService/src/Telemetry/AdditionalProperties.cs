using SolleNix.Utils.Telemetry;
using Newtonsoft.Json;

namespace Sollenix.Service.Telemetry
{
    /// <summary>
    /// Holder for additional properties of the definite event type
    /// </summary>
    public class AdditionalProperties : AdditionalPropertiesBase
    {
        /// <summary>
        /// Filters update interval
        /// </summary>
        [JsonProperty("update_interval", NullValueHandling = NullValueHandling.Ignore)]
        public string UpdateInterval { get; set; }

        /// <summary>
        /// <see cref="object"/> override
        /// </summary>
        /// <returns>JSON in string representation</returns>
        public override string ToString()
        {
            // Indented JSON is produced for readability; UpdateInterval is omitted when null.
            return JsonConvert.SerializeObject(
                this,
                Formatting.Indented);
        }
    }
}
