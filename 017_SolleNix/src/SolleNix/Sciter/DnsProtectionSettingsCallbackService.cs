/*
 * Keeps the Sciter UI's DNS protection view in step with the mapped settings and the client
 * language. After resolving its services, it listens for Reloaded on the DNS protection mapping
 * and for ClientLanguageChangedMessage on the messenger hub. A reload schedules a throttled push
 * that re-reads the settings, passes them with the API client through
 * RestoreSelectedDnsServerFromCatalog and sends the result. A language change sends an empty
 * providers-updated signal at once. Dispose releases the hub token, detaches the reload handler
 * and disposes the domains-list observer.
 */
using System;
using Sollenix.UI;
using Sollenix.UI.Events;
using Sollenix.UI.SciterMapping.Helpers.DomainsListObserver;
using Sollenix.UI.SciterMapping.SciterModelMappingServices;
using Sollenix.UI.Service;
using Sollenix.Ipc.Client;
using SolleNix.Sciter.BaseApi.Helpers;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Threading;
using TinyMessenger;

namespace SolleNix.Sciter
{
    public class DnsProtectionSettingsCallbackService : BaseCallbackService, IDnsProtectionSettingsCallbackService, IDisposable
    {
        private IMappingService<DnsProtectionSettings> m_DnsProtectionMappingService;

        private IDomainsListObserver m_DomainsListObserver;

        private ITinyMessengerHub m_Hub;

        private IUiApplicationApiClient m_ApiClient;

        /// <summary>
        /// Holds the hub subscription. Disposing it in UnsubscribeFromEvents ends delivery of
        /// language-change messages to this instance.
        /// </summary>
        private TinyMessageSubscriptionToken m_ClientLanguageChangedMessageToken;

        private static readonly string ON_DNS_PROTECTION_SETTINGS_UPDATED_THROTTLE_KEY = "OnDnsProtectionSettingsUpdated";
        private static readonly TimeSpan THROTTLE_DELAY = TimeSpan.FromMilliseconds(200);

        private readonly string m_CurrentTypeName;

        private void ResolveServices()
        {
            m_DnsProtectionMappingService = ClientServiceLocator.IoC.Resolve<IMappingService<DnsProtectionSettings>>();

            m_Hub = ClientServiceLocator.IoC.Resolve<ITinyMessengerHub>();

            m_DomainsListObserver = ClientServiceLocator.IoC.Resolve<IDomainsListObserver>();

            m_ApiClient = ClientServiceLocator.IoC.Resolve<IUiApplicationApiClient>();
        }

        private void SubscribeToEvents()
        {
            m_DnsProtectionMappingService.Reloaded += OnDnsProtectionSettingsUpdatedInner;
            m_ClientLanguageChangedMessageToken = m_Hub.Subscribe<ClientLanguageChangedMessage>(OnClientLanguageChanged);
        }

        /// <summary>
        /// The dnsProtectionSettings argument is not used. The value is fetched again inside the
        /// throttled action, so the latest reloaded state is what gets sent.
        /// </summary>
        private void OnDnsProtectionSettingsUpdatedInner(object sender, DnsProtectionSettings dnsProtectionSettings)
        {
            ThrottleEvent.Throttle(ON_DNS_PROTECTION_SETTINGS_UPDATED_THROTTLE_KEY,
                () =>
                {
                    var dsSetting = m_DnsProtectionMappingService.GetValue();
                    // The returned object replaces the local reference, so the result of the
                    // restore step is what reaches the UI, not the raw mapped value.
                    dsSetting = DnsProtectionSettingsService.RestoreSelectedDnsServerFromCatalog(dsSetting, m_ApiClient);

                    OnDnsProtectionSettingsUpdated(dsSetting);
                }, THROTTLE_DELAY);
        }

        private void OnClientLanguageChanged(ClientLanguageChangedMessage a)
        {
            // Sends no payload and is not throttled: the EmptyValue only tells the UI that the
            // providers changed, once per language-change message.
            OnDnsProvidersUpdated(EmptyValue.Instance);
        }

        private void UnsubscribeFromEvents()
        {
            // The null-conditional calls let Dispose run even if the token or the observer was
            // never set.
            m_ClientLanguageChangedMessageToken?.Dispose();
            m_DnsProtectionMappingService.Reloaded -= OnDnsProtectionSettingsUpdatedInner;
            m_DomainsListObserver?.Dispose();
        }

        /// <summary>
        /// Resolution must come first, because SubscribeToEvents reads
        /// m_DnsProtectionMappingService and m_Hub.
        /// </summary>
        public DnsProtectionSettingsCallbackService(ICallbackServiceMediator mediator) : base(mediator)
        {
            m_CurrentTypeName = GetType().Name ?? "Unknown";

            ResolveServices();
            SubscribeToEvents();
        }
        public EmptyValue OnDnsProtectionSettingsUpdated(DnsProtectionSettings obj)
        {
            var method = m_CurrentTypeName + "OnDnsProtectionSettingsUpdated";
            Mediator.CallSciterMethod(method, obj);

            return new EmptyValue();
        }

        public EmptyValue OnSelectedDnsServerUpdated(DnsServer obj)
        {
            var method = m_CurrentTypeName + "OnSelectedDnsServerUpdated";
            Mediator.CallSciterMethod(method, obj);

            return new EmptyValue();
        }

        public EmptyValue OnDnsProvidersUpdated(EmptyValue obj)
        {
            var method = m_CurrentTypeName + "OnDnsProvidersUpdated";
            Mediator.CallSciterMethod(method, obj);

            return new EmptyValue();
        }

        public void Dispose()
        {
            UnsubscribeFromEvents();
        }
    }
}
