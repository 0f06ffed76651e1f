using System.Collections.Generic;
using Sollenix.Global.Model.Settings;

namespace Sollenix.Service.Settings
{
    /// <summary>
    /// The annoyance filter lists and the AnnoyancesSettings flag each one stands for, as
    /// FilterSettingsSync.AnnoyancesSyncService pairs them (cookie notices 18, popups 19, mobile app
    /// banners 20, other annoyances 21, widgets 22). Written from EntireConfigurationService, which
    /// turns an imported filter list into annoyance settings.
    /// </summary>
    public static class AnnoyancesFilterListCache
    {
        private static readonly Dictionary<int, System.Action<AnnoyancesSettings, bool>> Setters = new Dictionary<int, System.Action<AnnoyancesSettings, bool>>
        {
            { 18, (settings, value) => settings.BlockCookieNotices = value },
            { 19, (settings, value) => settings.BlockPopups = value },
            { 20, (settings, value) => settings.BlockMobileAppBanners = value },
            { 21, (settings, value) => settings.BlockOtherAnnoyances = value },
            { 22, (settings, value) => settings.BlockWidgets = value }
        };

        /// <returns>The ids of the annoyance filter lists</returns>
        public static IEnumerable<int> GetAnnoyancesFilterIds()
        {
            return Setters.Keys;
        }

        /// <summary>
        /// Sets the annoyance flag of the filter list <paramref name="filterId"/>; other ids change nothing.
        /// </summary>
        public static void SetChangedAnnoyanceValue(int filterId, AnnoyancesSettings settings, bool value)
        {
            if (Setters.TryGetValue(filterId, out var setter))
            {
                setter(settings, value);
            }
        }
    }
}
