/*
 * Caches the application list fetched from the service on change messages and on reconnection;
 * with no save override, SaveValue only replaces the cached list and raises Reloaded, without
 * contacting the service.
 */
using System.Collections.Generic;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;
using Sollenix.Ipc.Events;
using Sollenix.UI.Service;
using TinyMessenger;

namespace Sollenix.UI.SciterMapping.SourceModelStorage
{
	public class ApplicationsStorage : ReloadableStorageBase<List<Application>, ServiceApplicationsChangedMessage>
	{
		private readonly IUiApplicationApiClient m_ApiClient;

		public ApplicationsStorage(ITinyMessengerHub hub, IUiApplicationApiClient apiClient) : base(hub)
		{
			m_ApiClient = apiClient;
		}

		protected override List<Application> GetValueInner()
		{
			return m_ApiClient.GetApplications();
		}
	}
}
