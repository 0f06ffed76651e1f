/*
 * Holds network settings for the UI, fetched from the API client on each reload trigger and
 * written back through SaveNetworkSettings whenever a non-null value is saved.
 */
using Sollenix.Global.Model.Settings;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;
using Sollenix.Ipc.Events;
using Sollenix.UI.Service;
using TinyMessenger;

namespace Sollenix.UI.SciterMapping.SourceModelStorage
{
	public class NetworkSettingsStorage : ReloadableStorageBase<NetworkSettings, ServiceNetworkSettingsChangedMessage>
	{
		private readonly IUiApplicationApiClient m_ApiClient;

		public NetworkSettingsStorage(ITinyMessengerHub hub, IUiApplicationApiClient apiClient) : base(hub)
		{
			m_ApiClient = apiClient;
		}

		protected override void SaveValueInner(NetworkSettings value)
		{
			m_ApiClient.SaveNetworkSettings(value);
		}

		protected override NetworkSettings GetValueInner()
		{
			return m_ApiClient.GetNetworkSettings();
		}
	}
}
