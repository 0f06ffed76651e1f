/*
 * Keeps a cached copy of DNS settings. Reloads pull them from the API client, and a saved non-null
 * value is written through SaveDnsSettings before the Reloaded event is queued.
 */
using Sollenix.Global.Model.Settings;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;
using Sollenix.Ipc.Events;
using Sollenix.UI.Service;
using TinyMessenger;

namespace Sollenix.UI.SciterMapping.SourceModelStorage
{
	public class DnsSettingsStorage : ReloadableStorageBase<DnsSettings, ServiceDnsSettingsChangedMessage>
	{
		private readonly IUiApplicationApiClient m_ApiClient;

		public DnsSettingsStorage(ITinyMessengerHub hub, IUiApplicationApiClient apiClient) : base(hub)
		{
			m_ApiClient = apiClient;
		}

		protected override void SaveValueInner(DnsSettings value)
		{
			m_ApiClient.SaveDnsSettings(value);
		}

		protected override DnsSettings GetValueInner()
		{
			return m_ApiClient.GetDnsSettings();
		}
	}
}
