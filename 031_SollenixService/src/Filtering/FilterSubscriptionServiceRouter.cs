/*
 * Routes filter-subscription operations to one of two backends, the standard (ad-blocking) service
 * or the DNS service. Each call that carries a FilterSubscriptionType is resolved through
 * GetService and forwarded with its other arguments unchanged, so the backend's result or
 * exception reaches the caller directly. Metadata reloads and update checks skip that choice and
 * always go to the standard backend. Both backends are held for the router's lifetime and disposed
 * together by it.
 */
namespace Sollenix.Service.Filtering
{
    using System;
    using System.Collections.Generic;

    using Sollenix.Commons.Model.AdBlocker;
    using Sollenix.Service.AdBlocker;
    using Sollenix.Service.Dns;
    using Sollenix.Service.Models.Model.AdBlocker;
    using Sollenix.Service.Models.Model.Update;

    /// <summary>
    /// Holds no state besides the two backend references, so nothing is kept between calls and each
    /// call picks its backend afresh.
    /// </summary>
    public class FilterSubscriptionServiceRouter : IFilterSubscriptionService
    {
        private readonly IStandardFilterSubscriptionService adBlockerService;

        private readonly IDnsFilterSubscriptionService dnsService;

        public FilterSubscriptionServiceRouter(IStandardFilterSubscriptionService adBlockerService, IDnsFilterSubscriptionService dnsService)
        {
            this.adBlockerService = adBlockerService;
            this.dnsService = dnsService;
        }

        /// <summary>
        /// Only the standard backend is asked to reload metadata; the DNS backend is not called
        /// here.
        /// </summary>
        public void ReloadMetaData()
        {
            this.adBlockerService.ReloadMetaData();
        }

        public void ExportUserFilter(string filePath, int userFilterId, FilterSubscriptionType type)
        {
            // For example, type Dns sends ExportUserFilter(filePath, userFilterId) to the DNS
            // backend; the type itself is not passed on.
            this.GetService(type).ExportUserFilter(filePath, userFilterId);
        }

        public void ImportUserFilter(string filePath, int userFilterId, FilterSubscriptionType type)
        {
            this.GetService(type).ImportUserFilter(filePath, userFilterId);
        }

        /// <summary>
        /// The requested types, Dns included, are passed as they are to the standard backend, which
        /// decides what to check; an empty params array is forwarded empty.
        /// </summary>
        public List<UpdateResult<FilterSubscription>> CheckFilterSubscriptionsUpdates(bool ignoreFiltersExpiration, params FilterSubscriptionType[] types)
        {
            return this.adBlockerService.CheckFilterSubscriptionsUpdates(ignoreFiltersExpiration, types);
        }

        public void UpdateFilterSubscriptionState(List<int> filtersIds, bool enabled, bool? trusted, bool installIfMissing, FilterSubscriptionType type, bool isUserConsentNecessary = false)
        {
            // Callers that omit isUserConsentNecessary get false, and the nullable trusted value
            // is passed through without being resolved here.
            this.GetService(type).UpdateFilterSubscriptionState(filtersIds, enabled, trusted, installIfMissing, isUserConsentNecessary);
        }

        public void AddFilterSubscription(List<int> filterIds, FilterSubscriptionType type, bool isUserConsentNecessary)
        {
            this.GetService(type).AddFilterSubscription(filterIds, isUserConsentNecessary);
        }

        public void RemoveFilterSubscription(int filterId, FilterSubscriptionType type)
        {
            this.GetService(type).RemoveFilterSubscription(filterId);
        }

        public void InstallCustomFilterSubscription(FilterSubscriptionMetaSet subscriptionMetaSet, FilterSubscriptionType type)
        {
            this.GetService(type).InstallCustomFilterSubscription(subscriptionMetaSet);
        }

        public void InstallCustomUserFilterSubscription(string filterName, string filterDescription, FilterSubscriptionType type)
        {
            this.GetService(type).InstallCustomUserFilterSubscription(filterName, filterDescription);
        }

        public bool AddUserFilterRules(List<string> rules, int userFilterId, FilterSubscriptionType filterType)
        {
            // The boolean comes straight from the chosen backend; the router adds no meaning of
            // its own.
            return this.GetService(filterType).AddUserFilterRules(rules, userFilterId);
        }

        public bool UpdateUserFilterRuleText(long ruleId, string newRuleText, int userFilterId, FilterSubscriptionType filterType)
        {
            return this.GetService(filterType).UpdateUserFilterRuleText(ruleId, newRuleText, userFilterId);
        }

        public bool RemoveUserFilterRules(List<long> ruleIds, int userFilterId, FilterSubscriptionType filterType)
        {
            return this.GetService(filterType).RemoveUserFilterRules(ruleIds, userFilterId);
        }

        public void DisableFilterRule(int filterId, List<long> rulesIds, FilterSubscriptionType filterType)
        {
            this.GetService(filterType).DisableFilterRule(filterId, rulesIds);
        }

        public void EnableFilterRules(int filterId, List<long> rulesIds, FilterSubscriptionType filterType)
        {
            this.GetService(filterType).EnableFilterRules(filterId, rulesIds);
        }

        public void ClearUserFilterRules(int userFilterId, FilterSubscriptionType filterType)
        {
            this.GetService(filterType).ClearUserFilterRules(userFilterId);
        }

        public void Dispose()
        {
            // Disposes the standard backend first, then the DNS one; the router keeps no disposed
            // flag, so later calls are still forwarded to both.
            this.adBlockerService.Dispose();
            this.dnsService.Dispose();
        }

        /// <summary>
        /// Only the standard (ad-blocking) and Dns types are routed. Any other value, such as an unnamed cast integer,
        /// throws ArgumentOutOfRangeException before the backend is touched.
        /// </summary>
        private IFilterSubscriptionServiceBase GetService(FilterSubscriptionType type)
        {
            switch (type)
            {
                case FilterSubscriptionType.Standard:
                    return this.adBlockerService;
                case FilterSubscriptionType.Dns:
                    return this.dnsService;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
    }
}
