using System.Collections.Generic;
using System.Linq;
using Sollenix.Commons;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.UI;
using Sollenix.UI.Service;
using Sollenix.UI.SciterMapping;
using Sollenix.UI.Sciter;
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
    /// <summary>
    /// Base service for import and export of user rules
    /// </summary>
    public abstract class UserRulesExportImportServiceBase
    {
        /// <summary>
        /// Resolved only in ResolveServicesBase; every member below that touches it assumes a
        /// derived class has called that first.
        /// </summary>
        private IClientFilterRuleService m_ClientFilterRulesService;
        private int m_UserRulesFilterId;
        protected abstract FilterSubscriptionType FilterSubscriptionType { get; }

        /// <summary>
        /// Resolve IoC dependencies
        /// </summary>
        protected void ResolveServicesBase()
        {
            m_ClientFilterRulesService = ClientServiceLocator.IoC.Resolve<IClientFilterRuleService>();
        }
        
        private int UserRulesFilterId
        {
            get
            {
                // Zero marks the value as not yet read, so the constant is copied in on first
                // access and reused afterwards.
                if (m_UserRulesFilterId == 0)
                {
                    m_UserRulesFilterId = RustConstants.UserFilterId;
                }
                return m_UserRulesFilterId;
            }
        }
        
        /// <summary>
        /// On the import of rules from a file - the user rules list from FE is updated
        /// (If they have the same encoding). This is why
        /// this method is needed.
        /// </summary>
        /// <param name="path">Path to file with rules</param>
        /// <returns>Current user rules</returns>
        public FilterRulesOperationResult ImportUserRules(StringValue path)
        {
            // Whether the import succeeds or fails, the result is built from GetCurrentUserRules,
            // so the interface always receives the list as it now stands.
            return OperationHelper.Run(() => ImportUserRulesInner(path.Value), GetCurrentUserRules);
        }
        
        /// <summary>
        /// Gets current user rules
        /// </summary>
        /// <returns>Current user rules</returns>
        private FilterRules GetCurrentUserRules()
        {
            // Only rules of the user filter are kept; other filters' rules held by the same
            // service are ignored.
            var items = m_ClientFilterRulesService.FilterRules.Where(it => it.FilterId == UserRulesFilterId).ToList();
            FilterRules result = new FilterRules
            {
                FilterUid = UserRulesFilterId.ToString(),
                FilterType = FilterSubscriptionType.ConvertEnum<FilterSubscriptionType, SolleNix.Sciter.Types.FilterType>()
            };

            // Enabled and disabled rules go into separate lists, so each rule text lands in
            // exactly one of them according to its IsEnabled flag.
            var rules = items.Where(it => it.IsEnabled).Select(it => it.RuleText);
            var disabledRules = items.Where(it => !it.IsEnabled).Select(it => it.RuleText);
            
            result.Rules.AddRange(rules);
            result.DisabledRules.AddRange(disabledRules);

            return result;
        }

        private FilterRules ImportUserRulesInner(string path)
        {
            return m_ClientFilterRulesService.ImportUserRules(path, FilterSubscriptionType);
        }
        
        /// <summary>
        /// Export user rules of the ClientFilterRuleService FilterId and SubscriptionType
        /// </summary>
        /// <param name="path">Path to file to export</param>
        /// <returns>OperationResult</returns>
        public OperationResult ExportUserRules(StringValue path)
        {
            // Reads the constant directly rather than through UserRulesFilterId; both yield the
            // same id.
            var userFilterId = RustConstants.UserFilterId;
            return OperationHelper.Run(() =>
            {
                m_ClientFilterRulesService.ExportUserFilter(path.Value, userFilterId, FilterSubscriptionType);
            });
        }
    }
}
