/*
 * Builds the DNS protection settings model for the Sciter UI from the DNS settings storage, plus
 * whether the DNS user-rules subscription is enabled. Two triggers re-run ReloadInner:
 * subscription state updates, and a change to the service's installed-subscriptions property.
 * Dispose detaches both before disposing the base.
 */
using System.ComponentModel;
using System.Linq;
using Sollenix.UI.Sciter;
using Sollenix.Commons;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Global.Model.Settings;
using Sollenix.UI.Service;
using Sollenix.UI.Service.Impl;
using Sollenix.UI.SciterMapping.Consumers;
using Sollenix.UI.SciterMapping.SourceModelStorage;
using SolleNix.Sciter.Types;
using TinyMessenger;

namespace Sollenix.UI.SciterMapping.SciterModelMappingServices
{
    public class DnsProtectionSettingsScMappingService : SciterModelMappingServiceBase<DnsProtectionSettings>, ISciterInitReloadable, IReloadable
    {
        private readonly IClientFilterSubscriptionService m_ClientFilterSubscriptionService;
        
        public DnsProtectionSettingsScMappingService(IConsumer<DnsProtectionSettings> consumer, IReloadableStorage<DnsSettings> dnsSettingsProvider, IClientFilterSubscriptionService clientFilterSubscriptionService, ITinyMessengerHub hub) : base(consumer, hub, true)
        {
            m_ClientFilterSubscriptionService = clientFilterSubscriptionService;
            
            this.UseReloadableStorage(dnsSettingsProvider);

            m_ClientFilterSubscriptionService.FilterSubscriptionStateUpdated += ReloadInner;
            m_ClientFilterSubscriptionService.PropertyChanged += OnFilterSubscriptionServicePropertyChanged;
        }
        
        private void OnFilterSubscriptionServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // nameof yields the plain property name "InstalledFilterSubscriptions", so changes to
            // any other property are ignored.
            if (e.PropertyName != nameof(ClientFilterSubscriptionService.InstalledFilterSubscriptions)) return;

            ReloadInner();
        }
        
        protected override void ReloadInner()
        {
            // Matches only the user filter id with the Dns type. A Standard subscription with the
            // same id does not count.
            var userRulesSubscription = m_ClientFilterSubscriptionService.InstalledFilterSubscriptions.FirstOrDefault(it => it.FilterId == RustConstants.UserFilterId && it.Type == FilterSubscriptionType.Dns);
            // No matching subscription gives false.
            var isUserRulesEnabled = userRulesSubscription?.IsEnabled ?? false;

            ReplaceValue(nextValue =>
            {
                nextValue.UserRulesEnabled = isUserRulesEnabled;
            });

            // The base reload runs after the user-rules flag is written.
            base.ReloadInner();
        }

        public override void Dispose()
        {
            // Handlers are removed before base disposal, so no reload can start on a disposed
            // base.
            m_ClientFilterSubscriptionService.FilterSubscriptionStateUpdated -= ReloadInner;
            m_ClientFilterSubscriptionService.PropertyChanged -= OnFilterSubscriptionServicePropertyChanged;
            
            base.Dispose();
        }
    }
}
