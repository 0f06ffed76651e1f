/*
 * Sends network settings to the Sciter UI from two triggers. Reloaded on the network-settings
 * mapping service schedules a throttled push. Updates to the HTTPS exclusions domain list push at
 * once. Both read the mapping's current value instead of using the event argument. Dispose
 * detaches the reload handler and disposes the domains-list observer.
 */
using Sollenix.UI;
using Sollenix.UI.Service;
using SolleNix.Sciter.BaseApi.Helpers;
using SolleNix.Sciter.Types;
using System;
using Sollenix.Global.Model.Domains;
using Sollenix.Global.Model.Protobuf;
using Sollenix.UI.SciterMapping.Helpers.DomainsListObserver;
using Sollenix.UI.SciterMapping.SciterModelMappingServices;
using SolleNix.Utils.Threading;
using DomainsList = Sollenix.Global.Model.Protobuf.DomainsList;

namespace SolleNix.Sciter
{
    public class NetworkSettingsCallbackService : BaseCallbackService, INetworkSettingsCallbackService, IDisposable
    {
        private IMappingService<SolleNix.Sciter.Types.NetworkSettings> m_NetworkSettingsMappingService;

        private IDomainsListObserver m_DomainsListObserver;

        private static readonly string ON_NETWORK_SETTINGS_UPDATED_THROTTLE_KEY = "OnNetworkSettingsUpdated";
        private static readonly TimeSpan THROTTLE_DELAY = TimeSpan.FromMilliseconds(200);

        private readonly string m_CurrentTypeName;

        private void ResolveServices()
        {
            m_NetworkSettingsMappingService = ClientServiceLocator.IoC.Resolve<IMappingService<SolleNix.Sciter.Types.NetworkSettings>>();
            m_DomainsListObserver = ClientServiceLocator.IoC.Resolve<IDomainsListObserver>();
        }

        private void SubscribeToEvents()
        {
            //this event fire after NetworkSettings mapping have been recreated
            m_NetworkSettingsMappingService.Reloaded += OnNetworkSettingsUpdatedInner;
            // The observer is registered for HttpsExclusions only, so this class observes no other
            // domain list.
            m_DomainsListObserver.Observe(DomainsListType.HttpsExclusions, OnDomainsHttpsExclusionListUpdated);
        }

        private void OnDomainsHttpsExclusionListUpdated(DomainsList _)
        {
            // This path is not throttled, so each exclusion-list update sends the whole network
            // settings object immediately. The DomainsList argument itself is discarded.
            OnNetworkSettingsUpdated(m_NetworkSettingsMappingService.GetValue());
        }

        private void OnNetworkSettingsUpdatedInner(object sender, SolleNix.Sciter.Types.NetworkSettings a)
        {
            // Reloads in quick succession share this key and the 200 ms delay, and the action
            // reads GetValue() only when it runs.
            ThrottleEvent.Throttle(ON_NETWORK_SETTINGS_UPDATED_THROTTLE_KEY,
                () =>
                {
                    var networkSettingsSciter = m_NetworkSettingsMappingService.GetValue();
                    OnNetworkSettingsUpdated(networkSettingsSciter);

                }, THROTTLE_DELAY);
        }

        private void UnsubscribeFromEvents()
        {
            m_NetworkSettingsMappingService.Reloaded -= OnNetworkSettingsUpdatedInner;
            m_DomainsListObserver?.Dispose();
        }

        public NetworkSettingsCallbackService(ICallbackServiceMediator mediator) : base(mediator)
        {
            m_CurrentTypeName = GetType().Name ?? "Unknown";

            ResolveServices();
            SubscribeToEvents();
        }
        public EmptyValue OnNetworkSettingsUpdated(SolleNix.Sciter.Types.NetworkSettings obj)
        {
            // For example, the Sciter method called is
            // "NetworkSettingsCallbackServiceOnNetworkSettingsUpdated".
            var method = m_CurrentTypeName + "OnNetworkSettingsUpdated";
            Mediator.CallSciterMethod(method, obj);

            return new EmptyValue();
        }

        public void Dispose()
        {
            UnsubscribeFromEvents();
        }
    }
}
