namespace Sollenix.Service.AdBlocker
{
    using System.Collections.Generic;

    using Sollenix.Global.Model.Settings;

    /// <summary>
    /// The annoyance filters and the annoyance setting each one stands for. Not in the first commit: written for
    /// MigrationFiltersToAnnoyanceSettings (which imports this namespace) from the pairs AnnoyancesSyncService keeps
    /// in step in both sync directions (filter 18 cookie notices, 19 popups, 20 mobile app banners, 21 other
    /// annoyances, 22 widgets).
    /// </summary>
    public static class AnnoyancesFiltersHelper
    {
        private static readonly Dictionary<int, System.Action<AnnoyancesSettings, bool>> Setters = new Dictionary<int, System.Action<AnnoyancesSettings, bool>>
        {
            { 18, (settings, value) => settings.BlockCookieNotices = value },
            { 19, (settings, value) => settings.BlockPopups = value },
            { 20, (settings, value) => settings.BlockMobileAppBanners = value },
            { 21, (settings, value) => settings.BlockOtherAnnoyances = value },
            { 22, (settings, value) => settings.BlockWidgets = value },
        };

        public static IEnumerable<int> GetAnnoyancesAllFilterIds()
        {
            return Setters.Keys;
        }

        public static void SetAnnoyanceSettingsForFilterId(int filterId, AnnoyancesSettings settings, bool value)
        {
            if (Setters.TryGetValue(filterId, out var set))
            {
                set(settings, value);
            }
        }
    }
}
