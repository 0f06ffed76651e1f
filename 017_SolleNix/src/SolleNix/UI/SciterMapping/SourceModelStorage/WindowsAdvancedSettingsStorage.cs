/*
 * Reloadable storage for Windows advanced settings, keyed on the service's
 * advanced-settings-changed message. Reads and saves both go straight through the IPC API client.
 */
using Sollenix.Global.Model.Protobuf;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Events;
using TinyMessenger;

namespace Sollenix.UI.SciterMapping.SourceModelStorage
{
    public class WindowsAdvancedSettingsStorage : ReloadableStorageBase<WindowsAdvancedSettings, ServiceAdvancedSettingsChangedMessage>
    {
        private readonly IUiApplicationApiClient m_ApiClient;

        public WindowsAdvancedSettingsStorage(ITinyMessengerHub hub, IUiApplicationApiClient apiClient) : base(hub)
        {
            m_ApiClient = apiClient;
        }

        protected override WindowsAdvancedSettings GetValueInner()
        {
            // Each load is one API call. No local caching is done here.
            return m_ApiClient.GetWindowsAdvancedSettings();
        }

        protected override void SaveValueInner(WindowsAdvancedSettings value)
        {
            // Saving forwards the whole settings object to the service in a single API call.
            m_ApiClient.SaveWindowsAdvancedSettings(value);
        }
    }
}
