using System.Collections.Generic;
using SolleNix.Utils.Interop;
using Newtonsoft.Json;

#nullable disable warnings

namespace Sollenix.Core.Api.ProxyServer.Configs
{
    /// <summary>
    /// Overrides of settings for Core Libs instance
    /// </summary>
    public class CoreDefaultOverrides
    {
        /// <summary>
        /// Replaces injections host. May be useful for local development but may be dangerous in production
        /// </summary>
        [ManualMarshalStringToPtr]
        public string InjectionsHost { get; set; }
        
        /// <summary>
        /// IP addresses for InjectionsHost, held as strings. Unlike the host fields, this list has
        /// no manual marshalling mark.
        /// </summary>
        public List<string> InjectionsHostIps { get; set; }

        /// <summary>
        /// Host that is used instead of InjectionsHost if original is blocked by ISP or otherwise not accessible
        /// </summary>
        [ManualMarshalStringToPtr]
        public string AltInjectionsHost { get; set; }

        /// DNS service name that could handle safebrowsing requests (Used for tests)
        [ManualMarshalStringToPtr]
        public string SafebrowsingDnsApiHost { get; set; }

        /// DNS service name that could handle safebrowsing V2 requests (Used for tests)
        [ManualMarshalStringToPtr]
        public string SafebrowsingV2ApiHost { get; set; }

        /// <summary>
        /// Metadata server URL for CRLite mozilla attachments, should contains two parameters: %s for salt header parameter
        /// and second for repo name. Example: https://firefox.settings.services.mozilla.com/v1%s/buckets/security-state/collections/%s/changeset
        /// </summary>
        [ManualMarshalStringToPtr]
        public string CrliteRecordsUrl { get; set; }

        /// <summary>
        /// Base url for CRLite binary files
        /// </summary>
        [ManualMarshalStringToPtr]
        public string CrliteAttachmentsUrl { get; set; }

        /// <summary>
        /// Update channel of CRLite records (plain, diff)
        /// </summary>
        [ManualMarshalStringToPtr]
        public string CrliteChannel { get; set; }

        /// <summary>
        /// These are public fields, not properties. The number of seconds is the time a
        /// safebrowsing cache entry stays valid.
        /// </summary>
        public ulong SafebrowsingCacheEntryTimeoutSeconds;
        /// <summary>
        /// The number of seconds safebrowsing waits before retrying after a failure.
        /// </summary>
        public ulong SafebrowsingBackoffTimeoutSeconds;
    }
}
