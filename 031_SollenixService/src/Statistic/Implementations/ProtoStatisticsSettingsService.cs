/*
 * Caches the statistics settings held in the protobuf preference store. The first read loads them,
 * or creates a default instance if nothing is stored, and keeps that object in memory. A set
 * replaces the cached object and persists it. Both methods are Synchronized on the instance, so a
 * get and a set never interleave.
 */
using System.Runtime.CompilerServices;
using Sollenix.Service.Database;
using Sollenix.Service.Models;

namespace Sollenix.Service.Statistic.Implementations
{
    public class ProtoStatisticsSettingsService : IProtoStatisticsSettingsService
    {
        private readonly IProtobufPreferenceService _protobufPreferenceService;

        private StatisticsSettings _statisticsSettings;

        public ProtoStatisticsSettingsService(IProtobufPreferenceService protobufPreferenceService)
        {
            _protobufPreferenceService = protobufPreferenceService;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public StatisticsSettings GetStatisticsSettings()
        {
            // A default instance created here is cached but not saved; it only reaches the store
            // through SetStatisticsSettings.
            return _statisticsSettings ?? (_statisticsSettings = _protobufPreferenceService.GetStatisticsSettings() ?? new StatisticsSettings());
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void SetStatisticsSettings(StatisticsSettings statisticsSettings)
        {
            _statisticsSettings = statisticsSettings;
            _protobufPreferenceService.SaveStatisticsSettings(_statisticsSettings);
        }
    }
}
