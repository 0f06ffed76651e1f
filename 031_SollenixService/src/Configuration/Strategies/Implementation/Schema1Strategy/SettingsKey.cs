using System.Collections.Generic;
using Sollenix.Global.Model.Settings;

namespace Sollenix.Service.Configuration.Strategies.Implementation.Schema1Strategy
{
    /// <summary>
    /// Keys for setup URL configuration.
    /// </summary>
    public class SettingsKey : SettingsKeyBase
    {
        /// <summary>
        /// Ad blocking on/off, the regular, custom and DNS filter lists of the schema-1 link: the shared keys of the same meaning.
        /// </summary>
        public const string USE_AG_DNS_FILTER = IS_ADBLOCKING_ENABLED_KEY;
        public const string FILTER_IDS = REGULAR_FILTERS_KEY;
        public const string USER_FILTER = CUSTOM_FILTERS_KEY;
        public const string DNS_FILTER_IDS = DNS_REGULAR_FILTERS_KEY;

        /// <summary>
        /// The stealth mode's boolean keys and the StealthModeSettings properties they carry.
        /// </summary>
        public static readonly Dictionary<string, string> STEALTH_MODE_PARAMETERS = new Dictionary<string, string>
        {
            { HIDE_SEARCH_QUERIES_KEY, nameof(StealthModeSettings.HideSearchQueries) },
            { DO_NOT_TRACK_HEADER_KEY, nameof(StealthModeSettings.SendDoNotTrackHeader) },
            { X_CLIENT_KEY, nameof(StealthModeSettings.RemoveXClientDataHeader) },
            { DISABLE_THIRD_PARTY_CACHE_KEY, nameof(StealthModeSettings.DisableThirdPartyCache) },
            { BLOCK_WEB_RTC_KEY, nameof(StealthModeSettings.BlockWebRtc) },
            { BLOCK_BROWSER_PUSH_API_KEY, nameof(StealthModeSettings.BlockBrowserPushApi) },
            { BLOCK_BROWSER_LOCATION_API_KEY, nameof(StealthModeSettings.BlockBrowserLocationApi) },
            { TURN_OFF_ADVERTISING_ID_KEY, nameof(StealthModeSettings.TurnOffAdvertisingId) },
            { DISABLE_WINDOWS_DEFENDER_KEY, nameof(StealthModeSettings.DisableWindowsDefender) },
            { DISABLE_WAP_PUSH_MESSAGE_ROUTING_SERVICE_KEY, nameof(StealthModeSettings.DisableWAPPushMessageRoutingService) },
            { ANTI_DPI_ENABLED_KEY, nameof(StealthModeSettings.AntiDpiEnabled) },
            { STRIP_URL_KEY, nameof(StealthModeSettings.StripUrl) },
            { BLOCK_THIRD_PARTY_AUTHORIZATION_KEY, nameof(StealthModeSettings.BlockThirdPartyAuthorization) },
            { DISABLE_WINDOWS_TELEMETRY_KEY, nameof(StealthModeSettings.DisableWindowsTelemetry) },
            { DISABLE_WINDOWS_RECALL_KEY, nameof(StealthModeSettings.DisableWindowsRecall) }
        };

        /// <summary>
        /// List of import parameters.
        /// </summary>
        public static readonly List<string> IMPORT_PARAMETERS = new List<string>(SHARED_IMPORT_PARAMETERS);
    }
}
