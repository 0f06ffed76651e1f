/*
 * The application state sent to the extension, with each property mapped by a Newtonsoft attribute
 * to a camel-case JSON name.
 */
using System;
using Newtonsoft.Json;

namespace Sollenix.BrowserExtensionHost.AssistantApi
{
    /// <summary>
    /// State of the desktop application as the extension sees it.
    /// </summary>
    public class ApplicationStateDto
    {
        /// <summary>
        /// Set to local DateTime.Now when CommandHandlers.GetApplicationState builds the object.
        /// </summary>
        [JsonProperty("lastCheckTime")]
        public DateTime LastCheckTime { get; set; }

        [JsonProperty("isInstalled")]
        public bool IsInstalled { get; set; }

        [JsonProperty("isRunning")]
        public bool IsRunning { get; set; }

        [JsonProperty("isAuthorized")]
        public bool IsAuthorized { get; set; }

        [JsonProperty("isProtectionEnabled")]
        public bool IsProtectionEnabled { get; set; }

        [JsonProperty("isLicenseExpired")]
        public bool IsLicenseExpired { get; set; }

        /// <summary>
        /// Stays null when the application isn't running, as GetApplicationState fills it.
        /// </summary>
        [JsonProperty("locale")]
        public string Locale { get; set; }
    }
}
