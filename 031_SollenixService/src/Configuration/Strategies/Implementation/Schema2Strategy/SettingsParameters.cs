using System.Collections.Generic;
using Sollenix.Global.Model.Settings;

namespace Sollenix.Service.Configuration.Strategies.Implementation.Schema2Strategy;

/// <summary>
/// Maps each URL parameter key of the stealth mode group to the name of the StealthModeSettings
/// property it carries. The generator and the parser both use this one table, so a key added or
/// renamed here changes both the links produced and the links accepted.
/// </summary>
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
            nameof(StealthModeSettings.BlockWebRTC)
        },
        {
            "stealthModeBlockFtp",
            nameof(StealthModeSettings.StealthModeBlockFtp)
        },
        {
            "stealthModeHideReferer",
            nameof(StealthModeSettings.StealthModeHideReferer)
        },
        {
            "stealthS2B",
            nameof(StealthModeSettings.StealthModeHideSearchQueries)
        },
        {
            "stealthModeHideUserAgent",
            nameof(StealthModeSettings.StealthModeHideUserAgent)
        },
        {
            "stealthModeHideIp",
            nameof(StealthModeSettings.StealthModeHideIpAddress)
        },
        {
            "stealthModeRemoveXClient",
            nameof(StealthModeSettings.StealthModeRemoveXClient)
        },
        {
            "stealthModeSendDnt",
            nameof(StealthModeSettings.StealthModeSendDnt)
        },
        {
            "stealthModeAllowDataTransfer",
            nameof(StealthModeSettings.StealthModeAllowDataTransfer)
        },
        {
            "stealthModeUseCustomReferer",
            nameof(StealthModeSettings.StealthModeUseCustomReferer)
        },
        {
            "stealthModeReferer",
            nameof(StealthModeSettings.StealthModeReferer)
        },
        {
            "stealthModeUseCustomUserAgent",
            nameof(StealthModeSettings.StealthModeUseCustomUserAgent)
        },
        {
            "stealthModeUserAgent",
            nameof(StealthModeSettings.StealthModeUserAgent)
        },
        {
            "stealthModeUseCustomIp",
            nameof(StealthModeSettings.StealthModeUseCustomIp)
        },
        {
            "stealthModeIp",
            nameof(StealthModeSettings.StealthModeIp)
        }
    };
}
