/*
 * Holds crash event fields for JSON serialization, with each property mapped by Newtonsoft.Json to
 * a fixed lowercase key such as event_id or server_name. It has no logic: callers fill the
 * properties and the serializer reads them.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Sollenix.Commons.Crash
{
    /// <summary>
    /// DTO representing User Attributes that will be set globally for sentry
    /// https://docs.sentry.io/clientdev/attributes/
    /// </summary>
    public class CrashAttributes
    {
        [JsonProperty("event_id")]
        public string EventId { get; set; }

        [JsonProperty("user")]
        public ExtendedSentryUser User { get; set; }

        /// <summary>
        /// Kept as a string, so the caller chooses the time format.
        /// </summary>
        [JsonProperty("timestamp")]
        public string Timestamp { get; set; }

        [JsonProperty("logger")]
        public string Logger { get; set; }

        [JsonProperty("platform")]
        public string Platform { get; set; }

        [JsonProperty("level")]
        public string Level { get; set; }

        [JsonProperty("release")]
        public string Release { get; set; }

        [JsonProperty("server_name")]
        public string ServerName { get; set; }

        /// <summary>
        /// Tags, Sdk and Extra hold string values only, so other value types must be converted
        /// first.
        /// </summary>
        [JsonProperty("tags")]
        public Dictionary<string, string> Tags { get; set; }

        [JsonProperty("sdk")]
        public Dictionary<string, string> Sdk { get; set; }

        [JsonProperty("extra")]
        public Dictionary<string, string> Extra { get; set; }
    }
}
