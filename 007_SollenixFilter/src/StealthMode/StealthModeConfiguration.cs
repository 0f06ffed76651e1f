/*
 * Holds stealth-mode settings as plain read-write properties with no logic, defaults or
 * validation. Boolean switches sit beside related values such as period lengths and custom
 * referrer, user-agent and IP strings.
 */
namespace Sollenix.Filter.StealthMode
{
    #pragma warning disable 1591

    public class StealthModeConfiguration
    {
        public bool BlockThirdPartyCookies { get; set; }

        /// <summary>
        /// No range is enforced, so zero or negative periods are accepted as set.
        /// </summary>
        public int BlockThirdPartyCookiesPeriodMin { get; set; }

        public bool BlockFirstPartyCookies { get; set; }

        public int BlockFirstPartyCookiesMin { get; set; }

        public bool DisableThirdPartyCache { get; set; }

        public bool RemoveXClientDataHeader { get; set; }

        public bool StripUrl { get; set; }

        public bool HideSearchQueries { get; set; }

        public bool SendDoNotTrackHeader { get; set; }

        public bool BlockWebRtc { get; set; }

        public bool BlockBrowserPushApi { get; set; }

        public bool BlockBrowserLocationApi { get; set; }

        public bool BlockBrowserFlash { get; set; }

        public bool BlockBrowserJava { get; set; }

        public bool RemoveReferrerFromThirdPartyRequests { get; set; }

        /// <summary>
        /// Custom strings are stored as given; nothing here checks their format or ties them to
        /// their switch.
        /// </summary>
        public string CustomReferrer { get; set; }

        public bool HideUserAgent { get; set; }

        public string CustomUserAgent { get; set; }

        public bool HideIp { get; set; }

        public string CustomIp { get; set; }

        public bool BlockThirdPartyAuthorization { get; set; }
    }

    #pragma warning restore 1591
}
