/*
 * Caches the statistics settings from the preferences store after the first read, and on a set
 * replaces the cache and saves it. Both methods lock on the instance. There is no default: if the
 * store returns null, the field stays null and the store is queried again on every call until a
 * set.
 */
using System.Runtime.CompilerServices;
using Sollenix.Global.Model.Statistics;
using Sollenix.Service.Database;

namespace Sollenix.Service.Statistic.Implementations
{
    public class StatisticsSettingsService : IStatisticsSettingsService
    {
        private readonly IPreferencesService _preferencesService;

        private StatisticsSettings _statisticsSettings;

        public StatisticsSettingsService(IPreferencesService preferencesService)
        {
            _preferencesService = preferencesService;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public StatisticsSettings GetStatisticsSettings()
        {
            return _statisticsSettings ?? (_statisticsSettings = _preferencesService.GetStatisticsSettings());
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void SetStatisticsSettings(StatisticsSettings statisticsSettings)
        {
            _statisticsSettings = statisticsSettings;
            _preferencesService.SaveStatisticsSettings(_statisticsSettings);
        }
    }
}
