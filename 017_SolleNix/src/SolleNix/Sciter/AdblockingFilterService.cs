/*
 * Exposes the user-rule export and import operations of the base class for the standard filter
 * subscription type; the constructor resolves the base class's services.
 */
using Sollenix.Commons.Model.AdBlocker;

namespace SolleNix.Sciter
{
    public class AdblockingFilterService : UserRulesExportImportServiceBase, IAdblockingFilterService
    {
        protected override FilterSubscriptionType FilterSubscriptionType => FilterSubscriptionType.Standard;
        
        private void ResolveServices()
        {
            ResolveServicesBase();
        }

        public AdblockingFilterService()
        {
            ResolveServices();
        }
    }
}
