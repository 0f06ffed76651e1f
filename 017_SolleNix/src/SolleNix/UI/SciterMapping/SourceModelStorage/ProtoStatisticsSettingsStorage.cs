/*
 * Caches statistics settings in the UI model while the API client exchanges the service model,
 * converting in both directions with the injected mapper. A null from the service is passed on as
 * null, which makes the base reload keep its current value.
 */
using Sollenix.Commons.Mapping;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;
using Sollenix.Ipc.Events;
using Sollenix.Service.Models;
using Sollenix.UI.Models;
using Sollenix.UI.Service;
using TinyMessenger;
using StatisticsSettings = Sollenix.UI.Models.StatisticsSettings;

namespace Sollenix.UI.SciterMapping.SourceModelStorage
{
	public class ProtoStatisticsSettingsStorage : ReloadableStorageBase<StatisticsSettings, ServiceStatisticsSettingsChangedMessage>
	{
		private readonly IUiApplicationApiClient m_ApiClient;
		private readonly IMapper<Sollenix.Service.Models.StatisticsSettings, StatisticsSettings> m_Mapper;

		public ProtoStatisticsSettingsStorage(ITinyMessengerHub hub, IUiApplicationApiClient apiClient, IMapper<Sollenix.Service.Models.StatisticsSettings, StatisticsSettings> mapper) : base(hub)
		{
			m_ApiClient = apiClient;
			m_Mapper = mapper;
		}

		protected override StatisticsSettings GetValueInner()
		{
			var result = m_ApiClient.GetProtoStatisticsSettings();
			return result == null ? null : m_Mapper.Map(result);
		}

		protected override void SaveValueInner(StatisticsSettings value)
		{
			// Only non-null values arrive here, because the base setter drops null before saving.
			var statisticsSettings = m_Mapper.Map(value);
			m_ApiClient.SetProtoStatisticsSettings(statisticsSettings);
		}
	}
}
