/*
 * Specializes the shared subscription-state service for DNS. It passes the filter manager state
 * service to the base and reports Dns as its subscription type.
 */
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Service.Filtering;
using Sollenix.Service.FilterListManager;

namespace Sollenix.Service.Dns
{
    public class DnsFilterSubscriptionStateService : FilterSubscriptionStateServiceBase, IDnsFilterSubscriptionStateService
    {
        public DnsFilterSubscriptionStateService(IFilterManagerStateService filterManagerStateService) : base(filterManagerStateService)
        {
        }

        protected override FilterSubscriptionType SubscriptionType => FilterSubscriptionType.Dns;
    }
}
