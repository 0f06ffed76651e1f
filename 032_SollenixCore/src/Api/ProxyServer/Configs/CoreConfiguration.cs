/*
 * Startup settings for the core libraries: a directory, the app name and version, an update
 * channel, two feature flags and a nested set of default overrides.
 */
using SolleNix.Utils.Interop;
using Newtonsoft.Json;
using static Sollenix.Core.AGApi.AGCoreApi;

#nullable disable warnings

namespace Sollenix.Core.Api.ProxyServer.Configs
{
    public class CoreConfiguration
    {
        /// <summary>
        /// Only the three string members carry ManualMarshalStringToPtr.
        /// </summary>
        [ManualMarshalStringToPtr]
        public string CorelibsDirectory { get; set; }

        [ManualMarshalStringToPtr]
        public string AppName { get; set; }

        [ManualMarshalStringToPtr]
        public string AppVersion { get; set; }

        public AGAppUpdateChannel AppUpdateChannel { get; set; }

        public bool SafebrowsingV2Enabled { get; set; }
        
        public bool CrliteEnabled { get; set; }

        /// <summary>
        /// Null unless assigned, because nothing here creates it.
        /// </summary>
        public CoreDefaultOverrides DefaultOverrides { get; set; }
    }
}
