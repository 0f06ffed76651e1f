/*
 * Holds protection settings for the UI. Each reload trigger fetches them from the API client, and
 * each non-null value passed to SaveValue is written back through SaveProtectionSettings.
 */
using Sollenix.Global.Model.Settings;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;
using Sollenix.Ipc.Events;
using Sollenix.UI.Service;
using TinyMessenger;

namespace Sollenix.UI.SciterMapping.SourceModelStorage
{
	public class ProtectionSettingsStorage : ReloadableStorageBase<ProtectionSettings, ServiceProtectionSettingsChangedMessage>
	{
		private readonly IUiApplicationApiClient m_ApiClient;

		public ProtectionSettingsStorage(ITinyMessengerHub hub, IUiApplicationApiClient apiClient) : base(hub)
		{
			m_ApiClient = apiClient;
		}

		protected override void SaveValueInner(ProtectionSettings value)
		{
			m_ApiClient.SaveProtectionSettings(value);
		}

		protected override ProtectionSettings GetValueInner()
		{
			return m_ApiClient.GetProtectionSettings();
		}
	}
}
