using System.Diagnostics.CodeAnalysis;
namespace Sollenix.Global.Model.Enums
{
    using System;

    [Serializable, Flags]
    public enum StealthModeOption
    {
        /// <summary>
        /// None is 0 and means no option set; test other options with bitwise AND, never equality.
        /// </summary>
        None = 0,

        /// <summary>
        /// Removes referrer header from user's requests
        /// </summary>
        HidingReferrer = 1 << 0,

        /// <summary>
        /// Cut-off outgoing and incoming cookies. Some sites stop working when this option is enabled. It's okay.
        /// </summary>
        BlockingCookies = 1 << 1,

        /// <summary>
        /// Always use 127.0.0.1 as origin IP-address. This gives you guarantee that your IP-address is hidden from tracking systems.
        /// </summary>
        HidingIp = 1 << 2,

        /// <summary>
        /// Always set 'Unknown UserAgent' as user's origin agent.
        /// </summary>
        HidingUserAgent = 1 << 3,

        /// <summary>
        /// Sends 'DNT: 1' header to web-server.
        /// </summary>
        SendingDoNotTrackHeader = 1 << 4,

        /// <summary>
        /// Each option is one bit, so any mix is stored in one integer; e.g. HidingReferrer plus
        /// BlockingCookies is 3, and all thirteen options together are 8191.
        /// </summary>
        RemovingXClientDataHeader = 1 << 5,

        /// <summary>
        /// Some sites are trying to track users by saving ETags in browsers' cache. This option is intended to prevent this kind of tracking.
        /// </summary>
        DisablingThirdPartyCache = 1 << 6,

        /// <summary>
        /// Cut-off unsafe third-party websites authorization.
        /// </summary>
        BlockingThirdPartyAuthorization = 1 << 7,

        /// <summary>
        /// Blocking WebRTC Media Extension, which allows discovering local IP.
        /// </summary>
        BlockingWebRtc = 1 << 8,

        /// <summary>
        /// Prevent from using Browser Push API for sending notifications from browser to user's device.
        /// </summary>
        BlockingBrowserPushApi = 1 << 9,

        /// <summary>
        /// Blocking Location API to prevent some sites from getting users location.
        /// </summary>
        BlockingBrowserLocationApi = 1 << 10,

        /// <summary>
        /// Block Flash remoting that could be used to discover your IP-address. Enables Click-to-play.
        /// </summary>
        BlockingBrowserFlash = 1 << 11,

        /// <summary>
        /// Block Java remoting that could be used to discover your IP-address. Enables Click-to-play.
        /// </summary>
        BlockingBrowserJava = 1 << 12
    }
}
