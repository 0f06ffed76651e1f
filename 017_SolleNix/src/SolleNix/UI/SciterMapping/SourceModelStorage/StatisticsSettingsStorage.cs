/*
 * Caches statistics settings from the service. It reloads on the same message type that
 * ProtoStatisticsSettingsStorage listens to, so one such message refreshes both caches; saved
 * values go back through SetStatisticsSettings.
 */
using Sollenix.Global.Model.Statistics;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;
using Sollenix.Ipc.Events;
using Sollenix.UI.Service;
using TinyMessenger;

namespace Sollenix.UI.SciterMapping.SourceModelStorage
{
    public class StatisticsSettingsStorage : ReloadableStorageBase<StatisticsSettings, ServiceStatisticsSettingsChangedMessage>
    {
        private readonly IUiApplicationApiClient m_ApiClient;

        public StatisticsSettingsStorage(ITinyMessengerHub hub, IUiApplicationApiClient apiClient) : base(hub)
        {
            m_ApiClient = apiClient;
        }

        protected override StatisticsSettings GetValueInner()
        {
            return m_ApiClient.GetStatisticsSettings();
        }

        protected override void SaveValueInner(StatisticsSettings value)
        {
            m_ApiClient.SetStatisticsSettings(value);
        }
    }
}
