using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sollenix.Global.Model.Settings
{
    /// <summary>
    /// Model for stealth mode settings
    /// </summary>
    [DataContract]
    public class StealthModeSettings
    {
        /// <summary>
        /// Gets or sets is block third-party cookies flag
        /// </summary>
        [DataMember]
        public bool BlockThirdPartyCookies { get; set; } = true;

        /// <summary>
        /// Gets or sets period of time to keep blocking HTTP cookies left by third-party sites, min
        /// </summary>
        [DataMember]
        public int BlockThirdPartyCookiesPeriodMin { get; set; }

        /// <summary>
        /// Gets or sets is block first-party cookies flag
        /// </summary>
        [DataMember]
        public bool BlockFirstPartyCookies { get; set; } = true;

        /// <summary>
        /// Gets or sets period of time to keep blocking HTTP cookies left by site, min
        /// </summary>
        [DataMember]
        public int BlockFirstPartyCookiesMin { get; set; }

        /// <summary>
        /// Gets or sets is block third-party cache flag
        /// </summary>
        [DataMember]
        public bool DisableThirdPartyCache { get; set; } = true;

        /// <summary>
        /// Gets or sets is block web RTC flag
        /// </summary>
        [DataMember]
        public bool BlockWebRtc { get; set; } = true;

        /// <summary>
        /// Gets or sets is block browser push API flag
        /// </summary>
        [DataMember]
        public bool BlockBrowserPushApi { get; set; } = true;

        /// <summary>
        /// Gets or sets is block browser location API flag
        /// </summary>
        [DataMember]
        public bool BlockBrowserLocationApi { get; set; } = true;

        /// <summary>
        /// Gets or sets is block browser flash flag
        /// </summary>
        [DataMember]
        public bool BlockBrowserFlash { get; set; } = true;

        /// <summary>
        /// Gets or sets is remove X-Client-Data flag
        /// </summary>
        [DataMember]
        public bool RemoveXClientDataHeader { get; set; } = true;

        /// <summary>
        /// Gets or sets is strip url flag
        /// </summary>
        [DataMember]
        public bool StripUrl { get; set; } = true;

        /// <summary>
        /// Gets or sets is hide search queries flag
        /// </summary>
        [DataMember]
        public bool HideSearchQueries { get; set; } = true;

        /// <summary>
        /// Gets or sets is send Do-Not-Track header flag
        /// </summary>
        [DataMember]
        public bool SendDoNotTrackHeader { get; set; } = true;

        /// <summary>
        /// Gets or sets is remove referrer from third-party requests flag
        /// </summary>
        [DataMember]
        public bool RemoveReferrerFromThirdPartyRequests { get; set; } = true;

        /// <summary>
        /// Gets or sets is hide custom User-Agent flag
        /// </summary>
        [DataMember]
        public bool HideUserAgent { get; set; } = true;

        /// <summary>
        /// Gets or sets User-Agent value
        /// </summary>
        [DataMember]
        public string CustomUserAgent { get; set; }

        /// <summary>
        /// Gets or sets Referrer value
        /// </summary>
        [DataMember]
        public string CustomReferrer { get; set; }

        /// <summary>
        /// Gets or sets is hide IP flag
        /// </summary>
        [DataMember]
        public bool HideIp { get; set; } = true;

        /// <summary>
        /// Gets or sets IP value
        /// </summary>
        [DataMember]
        public string CustomIp { get; set; }

        /// <summary>
        /// Gets or sets is block third-party authorization flag
        /// </summary>
        [DataMember]
        public bool BlockThirdPartyAuthorization { get; set; } = true;

        /// <summary>
        /// Gets or sets stripped url parameters
        /// </summary>
        [DataMember]
        public List<string> StrippedUrlParameters { get; set; }

        /// <summary>
        /// Gets or sets is disable windows telemetry flag
        /// </summary>
        [DataMember]
        public bool DisableWindowsTelemetry { get; set; } = true;

        /// <summary>
        /// Gets or sets is turn off advertising id in windows flag
        /// </summary>
        [DataMember]
        public bool TurnOffAdvertisingId { get; set; } = true;

        /// <summary>
        /// Gets or sets is disable Windows Defender flag
        /// </summary>
        [DataMember]
        public bool DisableWindowsDefender { get; set; } = true;

        /// <summary>
        /// Gets or sets is disable WAP Push Message Routing Service flag
        /// </summary>
        [DataMember]
        public bool DisableWAPPushMessageRoutingService { get; set; } = true;

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Returns "NONE" only when every flag is off, StrippedUrlParameters is null or empty,
            // and the three custom strings are null or empty. Otherwise it builds a bracketed list
            // of the set items, each ending in "; ". Unset items add null, which concatenates as
            // nothing. For example, with only StripUrl on and parameters ["utm_source", "gclid"],
            // the result is "[StripUrl; StrippedUrlParam: utm_source,gclid; ]". A new instance has
            // every flag true, so it never prints "NONE" until the flags are cleared. The two
            // period values are not shown in either form. A new property has to be added to both
            // the "NONE" test and the list, or the summary will miss it.
            return !BlockThirdPartyCookies && !BlockFirstPartyCookies && !DisableThirdPartyCache && !BlockWebRtc &&
                   !BlockBrowserPushApi && !BlockBrowserLocationApi && !BlockBrowserFlash && !RemoveXClientDataHeader &&
                   !StripUrl && !HideSearchQueries && !SendDoNotTrackHeader && !RemoveReferrerFromThirdPartyRequests &&
                   !HideUserAgent && !HideIp && !BlockThirdPartyAuthorization && !DisableWindowsTelemetry &&
                   !TurnOffAdvertisingId && !DisableWindowsDefender && !DisableWAPPushMessageRoutingService &&
                   (StrippedUrlParameters == null || StrippedUrlParameters.Count == 0) &&
                   string.IsNullOrEmpty(CustomUserAgent) && string.IsNullOrEmpty(CustomReferrer) &&
                   string.IsNullOrEmpty(CustomIp) ? "NONE" :
                   "[" + (BlockThirdPartyCookies ? "BlockThirdPartyCookies; " : null) +
                   (BlockFirstPartyCookies ? "BlockFirstPartyCookies; " : null) +
                   (DisableThirdPartyCache ? "DisableThirdPartyCache; " : null) + (BlockWebRtc ? "BlockWebRtc; " : null) +
                   (BlockBrowserPushApi ? "BlockBrowserPushApi; " : null) +
                   (BlockBrowserLocationApi ? "BlockBrowserLocationApi; " : null) +
                   (BlockBrowserFlash ? "BlockBrowserFlash; " : null) +
                   (RemoveXClientDataHeader ? "RemoveXClientDataHeader; " : null) + (StripUrl ? "StripUrl; " : null) +
                   (HideSearchQueries ? "HideSearchQueries; " : null) +
                   (SendDoNotTrackHeader ? "SendDoNotTrackHeader; " : null) +
                   (RemoveReferrerFromThirdPartyRequests ? "RemoveReferrerFromThirdPartyRequests; " : null) +
                   (HideUserAgent ? "HideUserAgent; " : null) + (HideIp ? "HideIp; " : null) +
                   (BlockThirdPartyAuthorization ? "BlockThirdPartyAuthorization; " : null) +
                   (DisableWindowsTelemetry ? "DisableWindowsTelemetry; " : null) +
                   (TurnOffAdvertisingId ? "TurnOffAdvertisingId; " : null) +
                   (DisableWindowsDefender ? "DisableWindowsDefender; " : null) +
                   (DisableWAPPushMessageRoutingService ? "DisableWAPPushMessageRoutingService; " : null) +
                   (StrippedUrlParameters != null && StrippedUrlParameters.Count > 0
                       ? "StrippedUrlParam: " + string.Join(",", StrippedUrlParameters) + "; "
                       : null) +
                   (!string.IsNullOrEmpty(CustomUserAgent) ? "CustomUserAgent: " + CustomUserAgent + "; " : null) +
                   (!string.IsNullOrEmpty(CustomReferrer) ? "CustomReferrer: " + CustomReferrer + "; " : null) +
                   (!string.IsNullOrEmpty(CustomIp) ? "CustomIp: " + CustomIp + "; " : null) + "]";
        }
    }
}
