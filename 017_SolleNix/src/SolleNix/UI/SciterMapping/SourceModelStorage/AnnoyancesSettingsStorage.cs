/*
 * Caches annoyances settings for the UI. The base class reloads them from the API client when
 * their change message arrives or the client reconnects, and SaveValue writes a non-null value
 * back through SaveAnnoyancesSettings before listeners are notified.
 */
using Sollenix.Global.Model.Settings;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;
using Sollenix.Ipc.Events;
using Sollenix.UI.Service;
using TinyMessenger;

namespace Sollenix.UI.SciterMapping.SourceModelStorage
{
    public class AnnoyancesSettingsStorage : ReloadableStorageBase<AnnoyancesSettings, ServiceAnnoyancesSettingsChangedMessage>
    {
        private readonly IUiApplicationApiClient m_ApiClient;

        public AnnoyancesSettingsStorage(ITinyMessengerHub hub, IUiApplicationApiClient apiClient) : base(hub)
        {
            m_ApiClient = apiClient;
        }

        protected override AnnoyancesSettings GetValueInner()
        {
            return m_ApiClient.GetAnnoyancesSettings();
        }

        protected override void SaveValueInner(AnnoyancesSettings value)
        {
            m_ApiClient.SaveAnnoyancesSettings(value);
        }
    }
}
