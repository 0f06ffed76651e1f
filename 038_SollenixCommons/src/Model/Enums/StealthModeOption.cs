/*
 * Stealth-mode protections as bit flags, one bit per option, so any set of them combines with
 * bitwise OR.
 */
using System;

namespace Sollenix.Commons.Model.Enums
{
    [Flags]
    public enum StealthModeOption
    {
        /// <summary>
        /// Zero means no option is on.
        /// </summary>
        None = 0,

        HidingReferrer = 1 << 0,
        BlockingFirstPartyCookies = 1 << 1,
        BlockingThirdPartyCookies = 1 << 2,
        HidingIp = 1 << 3,
        HidingUserAgent = 1 << 4,
        SendingDoNotTrackHeader = 1 << 5,
        RemovingXClientDataHeader = 1 << 6,
        DisablingThirdPartyCache = 1 << 7,
        BlockingThirdPartyAuthorization = 1 << 8,
        BlockingWebRtc = 1 << 9,
        BlockingBrowserPushApi = 1 << 10,
        BlockingBrowserLocationApi = 1 << 11,
        BlockingBrowserFlash = 1 << 12,
        BlockingBrowserJava = 1 << 13,
        /// <summary>
        /// The highest bit is 1 &lt;&lt; 14 = 16384, so all fifteen options together equal 32767.
        /// </summary>
        ApplyingAntiDpi = 1 << 14
    }
}
