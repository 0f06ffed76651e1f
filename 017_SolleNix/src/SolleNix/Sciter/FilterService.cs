using System.Linq;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Service.Models.Model.Update;
using Sollenix.UI;
using Sollenix.UI.Model;
using Sollenix.UI.SciterMapping;
using Sollenix.UI.SciterMapping.SciterModelMappingServices;
using Sollenix.UI.Sciter;
using Sollenix.UI.Service;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Workaround;
using Sollenix.Commons;
using Sollenix.Commons.Model.AdBlocker;
using EntityUpdateStatus = Sollenix.Service.Models.EntityUpdateStatus;


namespace SolleNix.Sciter
{
    /// <summary>
    /// Bridges the embedded interface to the client filter services. The services are resolved
    /// once, in the constructor.
    /// </summary>
    public class FilterService : IFilterService
    {
        private IMappingService<AdblockingSettings> m_AdblockingSettingsMappingService;

        private IMappingService<DnsProtectionSettings> m_DnsProtectionSettingsMappingService;

        private IClientFilterRuleService m_ClientFilterRuleService;

        private IClientFilterSubscriptionService m_ClientFilterSubscriptionService;

        /// <summary>
        /// All four services come from the service locator. Every public method depends on these
        /// fields, so this must run before any call.
        /// </summary>
        private void ResolveServices()
        {
            m_AdblockingSettingsMappingService = ClientServiceLocator.IoC.Resolve<IMappingService<AdblockingSettings>>();
            m_DnsProtectionSettingsMappingService = ClientServiceLocator.IoC.Resolve<IMappingService<DnsProtectionSettings>>();
            m_ClientFilterRuleService = ClientServiceLocator.IoC.Resolve<IClientFilterRuleService>();
            m_ClientFilterSubscriptionService = ClientServiceLocator.IoC.Resolve<IClientFilterSubscriptionService>();
        }

        /// <summary>
        /// Reads the current settings from the mapping service on each access, so no value is
        /// cached.
        /// </summary>
        private AdblockingSettings AdblockingSettings => m_AdblockingSettingsMappingService.GetValue();

        private DnsProtectionSettings DnsProtectionSettings => m_DnsProtectionSettingsMappingService.GetValue();

        public OperationResult AddOrEditFilter(Filter obj)
        {
            // This method include setting of filter properties through Crud service, but now it is not implemented through
            // Sciter. Only filters rules are possible to edit from user level through Sciter interface.
            // If that functionality became required, Crud service should be painted across all app.
            return OperationHelper.Run(() => { });
        }

        /// <summary>
        /// Deletes filter
        /// </summary>
        public OperationResult DeleteFilter(FilterInfo obj)
        {
            // it supposed that is not possible to delete filters in new design
            return OperationHelper.Ok;
        }

        /// <summary>
        /// Clears filter
        /// </summary>
        public OperationResult ClearFilter(FilterInfo obj)
        {
            // Wraps the work in OperationHelper.Run so that the outcome reaches the interface as
            // an OperationResult.
            return OperationHelper.Run(() => ClearFilterInner(obj));
        }

        private void ClearFilterInner(FilterInfo filterInfo)
        {
            // The id is always the user filter id. Only the filter type is taken from the request,
            // to pick the subscription type.
            var filterId = RustConstants.UserFilterId;
            // Converts the interface enum to the service enum, so both enums must keep matching
            // members.
            var subscriptionType = filterInfo.FilterType.ConvertEnum<FilterType, FilterSubscriptionType>();
            m_ClientFilterRuleService.ClearUserFilter(filterId, subscriptionType);
        }

        [TempWorkaround(@"Use single rule param 
                          when is crud operations for rules are declared in protobuf
                          https://jira.tracker.example/browse/AG-20679")]
        public OperationResult AddOrEditFilterRules(FilterRules obj)
        {
            // The whole FilterRules message is passed through and saved as one set of rules.
            return OperationHelper.Run(() => AddOrEditFilterRulesInner(obj));
        }

        private void AddOrEditFilterRulesInner(FilterRules filterRules)
        {
            m_ClientFilterRuleService.SaveUserRules(filterRules);
        }

        [TempWorkaround(@"Use single rule param 
                          when is crud operations for rules are declared in protobuf
                          https://jira.tracker.example/browse/AG-20679")]
        public OperationResult DeleteFilterRules(FilterRulesInfo obj)
        {
            // Deletion goes through the same save path as add and edit.
            return OperationHelper.Run(() => DeleteFilterRulesInner(obj));
        }

        private void DeleteFilterRulesInner(FilterRulesInfo filterRulesInfo)
        {
            // Builds a FilterRules message with the request's uid and rules, because SaveUserRules
            // only accepts that type. The rules sent here are the ones that get saved.
            var filterRules = new FilterRules
            {
                FilterUid = filterRulesInfo.FilterUid,
                Rules = { filterRulesInfo.Rules }
            };
            m_ClientFilterRuleService.SaveUserRules(filterRules);
        }

        public FiltersList CheckForFilterUpdates(EmptyValue obj)
        {
            // Drops deleted subscriptions and ones reported as up to date, so only changed or new
            // filters reach the interface.
            var result = m_ClientFilterSubscriptionService.CheckForUpdates()
                .Where(it => it.EntityUpdateStatus != EntityUpdateStatus.Deleted &&
                             it.EntityUpdateStatus != EntityUpdateStatus.UpToDate)
                .Select(it =>
                    //we are using meaning of UI object right now
                    //but it can affect last updated filters sequence
                    //for Sciter app is ok
                    it.ResultItem.ToSciter<FilterSubscriptionUI, Filter>());
            // The result is lazy, so the update check runs when the repeated field is filled here.
            return new FiltersList
            {
                Filters = { result }
            };
        }

        public FilterService()
        {
            ResolveServices();
        }
    }
}
