namespace SolleNix.Utils.Telemetry
{
    using Newtonsoft.Json;

    /// <summary>
    /// One telemetry event the programs report; the service and the installer post it.
    /// </summary>
    public class TelemetryEvent
    {
        [JsonProperty("pageview", NullValueHandling = NullValueHandling.Ignore)]
        public PageView PageView { get; set; }
    }

    /// <summary>
    /// A page (screen) the user opened, and the page it was opened from.
    /// </summary>
    public class PageView
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("ref_name")]
        public string RefName { get; set; }
    }
}
