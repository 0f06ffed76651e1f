using Sollenix.BrowserExtensionHost.Host;
using Sollenix.BrowserExtensionHost.Shared;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Sollenix.BrowserExtensionHost.Helpers
{
    /// <summary>
    /// Chromium manifest
    /// </summary>
    public class Manifest
    {
        /// <summary>
        /// Android only: The name of the native messaging channel as passed to runtime.connectNative() by the client.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; private set; }

        /// <summary>
        /// Android only: Description of the native messaging channel. Also used as app title in the settings.
        /// </summary>
        [JsonProperty("description")]
        public string Description { get; private set; }

        /// <summary>
        /// The path to the native messaging host executable. 
        /// </summary>
        [JsonProperty("path")]
        public string ExecutablePath { get; private set; }

        /// <summary>
        /// Type of the native messaging channel. Always "stdio".
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; private set; }

        /// <summary>
        /// A list of extensions that should have access to this native messaging host.
        /// </summary>
        [JsonProperty("allowed_origins")]
        public string[] AllowedOrigins { get; private set; }

        /// <summary>
        /// Firefox only: Use allowed_extensions key in native messaging manifest for Firefox
        /// </summary>
        [JsonProperty("allowed_extensions")]
        public string[] AllowedExtensions { get; private set; }

        /// <summary>
        /// Browser specific settings.
        /// Needed for Microsoft Edge IE mode https://docs.microsoft.com/en-us/microsoft-edge/extensions-chromium/developer-guide/native-messaging
        /// </summary>
        [JsonProperty("browser_specific_settings")]
        public Dictionary<string, Dictionary<string, string>> BrowserSpecificSettings { get; private set; }

        /// <summary>
        /// Every collection property is filled here, so the manifest serializes with no null keys.
        /// </summary>
        public Manifest(
            Browser browser,
            string name,
            string description,
            string executablePath,
            string[] allowedExtensionIds
        )
        {
            this.Name = name;

            this.Description = description;

            this.ExecutablePath = executablePath;

            // The channel type is always stdio, whatever the browser.
            this.Type = BrowserExtensionHostConstants.STDIO;

            string[] extArray = allowedExtensionIds;

            // The same ids go in both lists, so one manifest serves Chromium allowed_origins and
            // Firefox allowed_extensions.
            this.AllowedExtensions = allowedExtensionIds;

            // Both properties share one array instance, so a change through one shows in the
            // other.
            this.AllowedOrigins = extArray;

            // Starts empty; the browser argument is not used in this constructor.
            this.BrowserSpecificSettings = new Dictionary<string, Dictionary<string, string>>();
        }
    }
}
