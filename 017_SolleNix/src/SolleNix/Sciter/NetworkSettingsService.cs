/*
 * Lets the Sciter UI read and save network settings through a mapping service. It also asks the UI
 * application API client to reinstall the SSL certificate. Both writes are wrapped in
 * OperationHelper.Run.
 */
using Sollenix.UI;
using Sollenix.UI.SciterMapping;
using Sollenix.UI.SciterMapping.SciterModelMappingServices;
using Sollenix.Ipc.Client;
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
    public class NetworkSettingsService : INetworkSettingsService
    {
        private IMappingService<NetworkSettings> m_NetworkSettingsMappingService;
        private IUiApplicationApiClient m_ApiClient;

        private void ResolveServices()
        {
            m_NetworkSettingsMappingService = ClientServiceLocator.IoC.Resolve<IMappingService<NetworkSettings>>();
            m_ApiClient = ClientServiceLocator.IoC.Resolve<IUiApplicationApiClient>();
        }

        /// <summary>
        /// Reads through the mapping service on every access, and this class keeps no copy, so
        /// GetNetworkSettings returns the currently stored value.
        /// </summary>
        private NetworkSettings NetworkSettings => m_NetworkSettingsMappingService.GetValue();

        public NetworkSettings GetNetworkSettings(EmptyValue obj)
        {
            return NetworkSettings;
        }

        public OperationResult SetNetworkSettings(NetworkSettings networkSettings)
        {
            return OperationHelper.Run(() => m_NetworkSettingsMappingService.SaveValue(networkSettings));
        }

        public OperationResult ReinstallCertificate(EmptyValue obj)
        {
            return OperationHelper.Run(() => m_ApiClient.ReinstallSslCertificate());
        }

        public NetworkSettingsService()
        {
            ResolveServices();
        }
    }
}
