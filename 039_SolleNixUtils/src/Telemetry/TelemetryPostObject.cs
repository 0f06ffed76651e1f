namespace SolleNix.Utils.Telemetry
{
    using System;
    using Newtonsoft.Json;

    /// <summary>
    /// The body of one telemetry post: who sends (app id, type, version, user agent), the event
    /// and the additional properties.
    /// </summary>
    public class TelemetryPostObject
    {
        [JsonProperty("app_id")]
        public string AppId { get; set; }

        [JsonProperty("app_type")]
        public string AppType { get; set; }

        [JsonProperty("version")]
        public string Version { get; set; }

        [JsonProperty("first_run_date")]
        public DateTime FirstRunDateUtc { get; set; }

        [JsonProperty("user_agent")]
        public UserAgent UserAgent { get; set; }

        [JsonProperty("pageview", NullValueHandling = NullValueHandling.Ignore)]
        public PageView PageView { get; set; }

        [JsonProperty("props")]
        public AdditionalPropertiesBase Properties { get; set; }
    }
}
