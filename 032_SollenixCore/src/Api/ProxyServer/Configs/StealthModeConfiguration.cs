using SolleNix.Utils.Interop;

namespace Sollenix.Core.Api.ProxyServer.Configs
{
    /// <summary>
    /// Stealth Mode configuration
    /// </summary>
    public class StealthModeConfiguration
    {
        /// <summary>
        /// Gets or sets a value indicating whether stealth mode filtering is enabled
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether block third-party cookies
        /// </summary>
        public bool BlockThirdPartyCookies { get; set; }

        /// <summary>
        /// Gets or sets time in minutes after which expires the third-party cookie
        /// </summary>
        public int BlockThirdPartyCookiesMin { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether block first party cookies
        /// </summary>
        public bool BlockFirstPartyCookies { get; set; }

        /// <summary>
        /// Gets or sets time in minutes after which expires first-party cookie
        /// </summary>
        public int BlockFirstPartyCookiesMin { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether disable third-party on-disk cache
        /// </summary>
        public bool DisableThirdPartyCache { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether remove X-Client-Data header
        /// </summary>
        public bool RemoveXClientDataHeader { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether send DNT (Do Not Track) signals
        /// </summary>
        public bool SendDoNotTrackSignals { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether hide IP address
        /// </summary>
        public bool HideIp { get; set; }

        /// <summary>
        /// Gets or sets a custom IP address
        /// </summary>
        [ManualMarshalStringToPtr]
        public string CustomIp { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether block third-party authorization. Note that this option is experimental.
        /// </summary>
        public bool BlockThirdPartyAuthorization { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether hide search queries
        /// </summary>
        public bool HideSearchQueries { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether remove referrer from third-party requests
        /// </summary>
        public bool RemoveReferrerFromThirdPartyRequests { get; set; }

        /// <summary>
        /// Gets or sets a custom referrer
        /// </summary>
        [ManualMarshalStringToPtr]
        public string CustomReferrer { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether hide user agent
        /// </summary>
        public bool HideUserAgent { get; set; }

        /// <summary>
        /// Gets or sets a custom user agent
        /// </summary>
        [ManualMarshalStringToPtr]
        public string CustomUserAgent { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether prevent leak of browser IP from webrtc requests
        /// </summary>
        public bool PreventWebRtcIpLeak { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether block push api
        /// </summary>
        public bool BlockBrowserPushApi { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether block location api
        /// </summary>
        public bool BlockBrowserLocationApi { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether block flash
        /// </summary>
        public bool BlockBrowserFlash { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether block java
        /// </summary>
        public bool BlockBrowserJava { get; set; }

        /// <summary>
        /// Gets or sets anti-dpi settings
        /// </summary>
        public AntiDpiConfiguration AntiDpiConfiguration { get; set; }
    }
}
