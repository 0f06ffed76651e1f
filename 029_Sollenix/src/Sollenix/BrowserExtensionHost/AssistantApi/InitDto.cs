/*
 * Holds the version, API version, host-validation flag and platform in a Json.NET data object.
 * Each property reads and writes its own private field and is bound to a camelCase JSON key
 * through JsonProperty, so a serializer round-trip maps "version", "apiVersion",
 * "isValidatedOnHost" and "platform" onto them.
 */
using Newtonsoft.Json;
using Sollenix.BrowserExtensionHost.AssistantApi;
using System;
using Newtonsoft.Json.Converters;

namespace Sollenix.BrowserExtensionHost.AssistantApi
{
    public class InitDto
    {
        private string _version;
        private string _apiVersion;
        private bool _isValidatedOnHost;
        private PlatformType _platform;

        [JsonProperty("version")]
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        [JsonProperty("apiVersion")]
        public string ApiVersion
        {
            get { return _apiVersion; }
            set { _apiVersion = value; }
        }

        [JsonProperty("isValidatedOnHost")]
        public bool IsValidatedOnHost
        {
            get { return _isValidatedOnHost; }
            set { _isValidatedOnHost = value; }
        }

        /// <summary>
        /// StringEnumConverter makes Json.NET write the platform as its enum member name instead of
        /// its underlying number, so the JSON carries text.
        /// </summary>
        [JsonProperty("platform")]
        [JsonConverter(typeof(StringEnumConverter))]
        public PlatformType Platform
        {
            get { return _platform; }
            set { _platform = value; }
        }
    }
}
