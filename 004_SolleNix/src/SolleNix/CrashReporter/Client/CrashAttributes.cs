namespace SolleNix.CrashReporter.Client
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>
    /// Crash attributes object
    /// </summary>
    public class CrashAttributes
    {
        /// <summary>
        /// String ID for response
        /// </summary>
        [JsonProperty("event_id")]
        public string EventId { get; set; }

        /// <summary>
        /// Gets or sets the user.
        /// </summary>
        [JsonProperty("user")]
        public ExtendedSentryUser User { get; set; }

        /// <summary>
        /// Gets or sets the timestamp.
        /// </summary>
        [JsonProperty("timestamp")]
        public string Timestamp { get; set; }

        /// <summary>
        /// Gets or sets the logger.
        /// </summary>
        [JsonProperty("logger")]
        public string Logger { get; set; }

        /// <summary>
        /// Gets or sets the platform.
        /// </summary>
        [JsonProperty("platform")]
        public string Platform { get; set; }

        /// <summary>
        /// Gets or sets the level.
        /// </summary>
        [JsonProperty("level")]
        public string Level { get; set; }

        /// <summary>
        /// Gets or sets the release.
        /// </summary>
        [JsonProperty("release")]
        public string Release { get; set; }

        /// <summary>
        /// Gets or sets the name of the server.
        /// </summary>
        [JsonProperty("server_name")]
        public string ServerName { get; set; }

        /// <summary>
        /// Gets or sets tags.
        /// </summary>
        [JsonProperty("tags")]
        public Dictionary<string, string> Tags { get; set; }

        /// <summary>
        /// Gets or sets the SDK.
        /// </summary>
        [JsonProperty("sdk")]
        public Dictionary<string, string> Sdk { get; set; }

        /// <summary>
        /// Gets or sets the extra.
        /// </summary>
        [JsonProperty("extra")]
        public Dictionary<string, string> Extra { get; set; }
    }
}
