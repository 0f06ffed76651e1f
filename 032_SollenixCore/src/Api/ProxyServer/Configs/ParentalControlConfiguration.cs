/*
 * Parental control settings: switches for the feature, safe search, blocking executable downloads
 * and adult sites, plus a password.
 */
using System.Collections.Generic;
using SolleNix.Utils.Interop;

namespace Sollenix.Core.Api.ProxyServer.Configs
{
    public class ParentalControlConfiguration
    {
        public bool IsEnabled { get; set; }

        public bool IsSafeSearchEnabled { get; set; }

        /// <summary>
        /// No constructor is defined, so ManagedUsers, Whitelist and Blacklist all start as null.
        /// </summary>
        public List<string> ManagedUsers { get; set; }

        public bool BlockExecutablesDownload { get; set; }

        [ManualMarshalStringToPtr]
        public string Password { get; set; }

        public List<string> Whitelist { get; set; }

        public List<string> Blacklist { get; set; }

        public bool BlockAdultWebsites { get; set; }
    }
}
