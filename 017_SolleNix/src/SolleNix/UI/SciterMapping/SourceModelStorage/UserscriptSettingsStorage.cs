/*
 * Caches userscript settings, refreshed from the API client when a userscripts-changed message
 * arrives or the client reconnects. SaveValue writes a non-null value through
 * SaveUserscriptSettings and then queues the Reloaded event.
 */
using Sollenix.Global.Model.Settings;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;
using Sollenix.Ipc.Events;
using Sollenix.UI.Service;
using TinyMessenger;

namespace Sollenix.UI.SciterMapping.SourceModelStorage
{
    public class UserscriptSettingsStorage : ReloadableStorageBase<UserscriptSettings, ServiceUserscriptsChangedMessage>
    {
        private readonly IUiApplicationApiClient m_ApiClient;

        public UserscriptSettingsStorage(ITinyMessengerHub hub, IUiApplicationApiClient apiClient) : base(hub)
        {
            m_ApiClient = apiClient;
        }

        protected override void SaveValueInner(UserscriptSettings value)
        {
            m_ApiClient.SaveUserscriptSettings(value);
        }

        protected override UserscriptSettings GetValueInner()
        {
            return m_ApiClient.GetUserscriptSettings();
        }
    }
}
