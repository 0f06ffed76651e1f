namespace SolleNix.Utils.Telemetry
{
    using Newtonsoft.Json;

    /// <summary>
    /// The device and operating system a telemetry event comes from.
    /// </summary>
    public class UserAgent
    {
        [JsonProperty("device", NullValueHandling = NullValueHandling.Ignore)]
        public object Device { get; set; }

        [JsonProperty("os")]
        public OsConfig Os { get; set; }
    }

    /// <summary>
    /// Operating system name, version and architecture.
    /// </summary>
    public class OsConfig
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("version")]
        public string Version { get; set; }

        [JsonProperty("platform")]
        public string Platform { get; set; }
    }
}
