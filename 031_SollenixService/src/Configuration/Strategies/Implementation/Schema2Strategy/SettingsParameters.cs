using System.Collections.Generic;
using Sollenix.Global.Model.Settings;

namespace Sollenix.Service.Configuration.Strategies.Implementation.Schema2Strategy;

/// <summary>
/// Maps each URL parameter key of the stealth mode group to the name of the StealthModeSettings
/// property it carries. The generator and the parser both use this one table, so a key added or
/// renamed here changes both the links produced and the links accepted.
/// </summary>
// Entries whose property the settings model no longer has keep their name as text: reflection finds no
// such property and skips them (a string property would not take a boolean).
internal static class SettingsParameters
{
    /// <summary>
    /// Keys are URL parameter names and values are property names taken with nameof, so renaming a
    /// property keeps compiling while the URL key stays fixed. Changing a key breaks links that
    /// were already shared.
    /// </summary>
    public static readonly Dictionary<string, string> Users = new Dictionary<string, string>
    {
        {
            "stealthModeBlockWebrtc",
            nameof(StealthModeSettings.BlockWebRtc)
        },
        {
            "stealthModeBlockFtp",
            "StealthModeBlockFtp"
        },
        {
            "stealthModeHideReferer",
            nameof(StealthModeSettings.RemoveReferrerFromThirdPartyRequests)
        },
        {
            "stealthS2B",
            nameof(StealthModeSettings.HideSearchQueries)
        },
        {
            "stealthModeHideUserAgent",
            nameof(StealthModeSettings.HideUserAgent)
        },
        {
            "stealthModeHideIp",
            nameof(StealthModeSettings.HideIp)
        },
        {
            "stealthModeRemoveXClient",
            nameof(StealthModeSettings.RemoveXClientDataHeader)
        },
        {
            "stealthModeSendDnt",
            nameof(StealthModeSettings.SendDoNotTrackHeader)
        },
        {
            "stealthModeAllowDataTransfer",
            "StealthModeAllowDataTransfer"
        },
        {
            "stealthModeUseCustomReferer",
            "StealthModeUseCustomReferer"
        },
        {
            "stealthModeReferer",
            "StealthModeReferer"
        },
        {
            "stealthModeUseCustomUserAgent",
            "StealthModeUseCustomUserAgent"
        },
        {
            "stealthModeUserAgent",
            "StealthModeUserAgent"
        },
        {
            "stealthModeUseCustomIp",
            "StealthModeUseCustomIp"
        },
        {
            "stealthModeIp",
            "StealthModeIp"
        }
    };
}
