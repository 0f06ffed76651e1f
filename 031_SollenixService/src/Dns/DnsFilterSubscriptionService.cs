/*
 * Specializes the shared filter-subscription service for DNS filters. The constructor hands every
 * dependency straight to the base class. The only member it adds is the subscription type reported
 * to the base, FilterSubscriptionType.Dns.
 */
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Service.AdBlocker;
using Sollenix.Service.Filtering;
using Sollenix.Service.FilterListManager;
using Sollenix.Service.License;
using Sollenix.Service.Settings;
using SolleNix.Utils.Client;
using TinyMessenger;

namespace Sollenix.Service.Dns
{
    public class DnsFilterSubscriptionService : FilterSubscriptionServiceBase, IDnsFilterSubscriptionService
    {
        public DnsFilterSubscriptionService(ITinyMessengerHub hub,
            IFilterManagerStateService filterManagerStateService,
            IFilterManagerService filterManagerService,
            ILocalFilterTrackingHelper localFilterTrackingHelper,
            ICommunicationService communicationService,
            IFilterSubscriptionParser filterSubscriptionParser,
            ILicenseService licenseService,
            IFilterSubscriptionStateService filterSubscriptionStateService,
            IGeneralSettingsService generalSettingsService) : 
            base(hub, 
                filterManagerStateService,
                filterManagerService, 
                localFilterTrackingHelper, 
                communicationService, 
                filterSubscriptionParser,
                licenseService, 
                filterSubscriptionStateService,
                generalSettingsService)
        {
        }

        /// <summary>
        /// This is the class's only override. It is the value the base class receives as this
        /// service's subscription type.
        /// </summary>
        protected override FilterSubscriptionType SubscriptionType => FilterSubscriptionType.Dns;
    }
}
