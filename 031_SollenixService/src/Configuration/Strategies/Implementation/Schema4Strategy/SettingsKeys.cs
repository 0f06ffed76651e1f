/*
 * Pairs 10 of the 17 keys in SettingsKey.IMPORT_PARAMETERS with the export-side names. The seven
 * others (the content filter list, extensions, IP and four Windows options) have no entry here.
 */
namespace Sollenix.Service.Configuration.Strategies.Implementation.Schema4Strategy {
    using System.Collections.Generic;

    /// <summary>
    /// Settings keys - import to export parameters mapping.
    /// </summary>
    internal static class SettingsKeys {
        /// <summary>
        /// Dictionary keys must be unique. Adding a pair whose key is already present throws while
        /// the static class initializes, which makes every member of SettingsKeys unusable.
        /// </summary>
        public static readonly Dictionary<string, string> ImportToExportMapping = new Dictionary<string, string>
        {
            { SettingsKey.BLOCK_TRACKERS_KEY, AptBlockTrackers },
            { SettingsKey.DO_NOT_TRACK_HEADER_KEY, AptSendDonotTrack },
            { SettingsKey.BLOCK_WEB_RTC_KEY, AptBlockWebrtc },
            { SettingsKey.BLOCK_THIRD_PARTY_COOKIES_PERIOD_MIN_KEY, AptBlockThirdPartyCookies },
            { SettingsKey.BLOCK_FIRST_PARTY_COOKIES_MIN_KEY, AptBlockFirstPartyCookies },
            { SettingsKey.SELF_DESTRUCT_COOKIES_MIN_KEY, AptRemoveCookies },
            { SettingsKey.DNS_CUSTOM_FILTERS_KEY, AptCustomFilters },
            { SettingsKey.DRIVER_TYPE_KEY, AptDriverType },
            { SettingsKey.DNS_REGULAR_FILTERS_KEY, AptRegularFilters },
            { SettingsKey.TURN_OFF_ADVERTISING_ID_KEY, AptTurnOffAdvertisingId }
        };
    }
}
