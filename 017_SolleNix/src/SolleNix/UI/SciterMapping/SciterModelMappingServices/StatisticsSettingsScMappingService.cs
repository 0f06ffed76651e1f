/*
 * Maps global statistics settings from one reloadable storage into the UI statistics model.
 * Registering the storage is all it adds; the base class supplies mapping, saving, the
 * first-reload wait and notifications.
 */
using Sollenix.Global.Model.Statistics;
using Sollenix.UI.Models;
using Sollenix.UI.SciterMapping.Consumers;
using Sollenix.UI.SciterMapping.SourceModelStorage;
using TinyMessenger;
using SciterStatisticsSettings = SolleNix.Sciter.Types.StatisticsSettings;

namespace Sollenix.UI.SciterMapping.SciterModelMappingServices
{
    public class StatisticsSettingsScMappingService : SciterModelMappingServiceBase<SciterStatisticsSettings>
    {
        /// <summary>
        /// .ctor
        /// </summary>
        public StatisticsSettingsScMappingService(IConsumer<SciterStatisticsSettings> consumer,
            IReloadableStorage<Global.Model.Statistics.StatisticsSettings> statisticsSettingsStorage,
            ITinyMessengerHub hub) : base(consumer, hub)
        {
            // Maps the storage's current value now and again on each of its Reloaded events.
            UseReloadableStorage(statisticsSettingsStorage);
        }
    }
}
