/*
 * Caching layer over IFilterManagerStateNotCachedService. Reads of subscription lists, per-filter
 * rules and active raw rules first check one of four IFilterManagerCache instances. On a miss they
 * load from the uncached service and cache only non-null results. Writes go to the uncached
 * service first and then delete the affected cache entries, so the next read reloads fresh data.
 * Other calls pass straight through uncached, and ReloadManagers empties all four caches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolleNix.Utils.Base.Logging;
using Sollenix.Service.FilterListManager.Cache;
using Sollenix.Service.Models.Model;
using Sollenix.Service.Models.Model.AdBlocker;
using FilterListManager;
using FilterSubscription = Sollenix.Commons.Model.AdBlocker.FilterSubscription;
using FilterSubscriptionGroup = Sollenix.Commons.Model.AdBlocker.FilterSubscriptionGroup;
using FilterSubscriptionRules = Sollenix.Commons.Model.AdBlocker.FilterSubscriptionRules;
using FilterSubscriptionType = Sollenix.Commons.Model.AdBlocker.FilterSubscriptionType;

namespace Sollenix.Service.FilterListManager
{
    public class FilterManagerStateService : IFilterManagerStateService
    {
        /// <summary>
        /// Rules of one filter, keyed by filter id together with FilterSubscriptionType; an entry
        /// is dropped whenever that filter's rules are saved.
        /// </summary>
        private readonly IFilterManagerCache<Tuple<int, FilterSubscriptionType>, FilterSubscriptionRules> filterSubscriptionRulesCache;
        /// <summary>
        /// Active raw rules per subscription type; the whole entry for a type is dropped when any
        /// filter's rules of that type change.
        /// </summary>
        private readonly IFilterManagerCache<FilterSubscriptionType, List<FilterSubscriptionRulesRaw>> activeRulesRawCache;
        /// <summary>
        /// Holds the full subscription list under the single constant key "NoKey"; reads and
        /// invalidation must use the same string.
        /// </summary>
        private readonly IFilterManagerCache<string, List<Sollenix.Commons.Model.AdBlocker.FilterSubscription>> filterSubscriptionsCache;
        /// <summary>
        /// Subscription lists per FilterListType; only the entry for a saved subscription's type is
        /// invalidated on save.
        /// </summary>
        private readonly IFilterManagerCache<global::FilterListManager.FilterListType, List<Sollenix.Commons.Model.AdBlocker.FilterSubscription>> filterSubscriptionsByTypeCache;
        private readonly IFilterManagerStateNotCachedService filterManagerStateNotCachedService;

        public FilterManagerStateService(IFilterManagerStateNotCachedService filterManagerStateNotCachedService,
                                         IFilterManagerCache<Tuple<int, FilterSubscriptionType>, FilterSubscriptionRules> filterSubscriptionRulesCache,
                                         IFilterManagerCache<FilterSubscriptionType, List<FilterSubscriptionRulesRaw>> activeRulesRawCache,
                                         IFilterManagerCache<string, List<Sollenix.Commons.Model.AdBlocker.FilterSubscription>> filterSubscriptionsCache,
                                         IFilterManagerCache<global::FilterListManager.FilterListType, List<Sollenix.Commons.Model.AdBlocker.FilterSubscription>> filterSubscriptionsByTypeCache)
        {
            this.filterManagerStateNotCachedService = filterManagerStateNotCachedService;
            this.filterSubscriptionRulesCache = filterSubscriptionRulesCache;
            this.activeRulesRawCache = activeRulesRawCache;
            this.filterSubscriptionsByTypeCache = filterSubscriptionsByTypeCache;
            this.filterSubscriptionsCache = filterSubscriptionsCache;
        }

        /// <summary>
        /// Not cached: every call returns whatever the uncached service gives for the type.
        /// </summary>
        public SolleNix.FilterListManager.IFilterListManager GetFilterListManager(FilterListType type)
        {
            return filterManagerStateNotCachedService.GetFilterListManager(type);
        }

        public List<FilterSubscription> GetFilterSubscriptions()
        {
            if (filterSubscriptionsCache.TryGetValue("NoKey", out List<FilterSubscription> subscriptions))
            {
                return subscriptions;
            }

            Logger.Verbose("No filter subscription in cache requesting from database.");
            subscriptions = filterManagerStateNotCachedService.GetFilterSubscriptions();

            // A null load is not stored, so the database is queried again on every call until a
            // non-null list comes back.
            if (subscriptions != null)
            {
                filterSubscriptionsCache.AddOrUpdate("NoKey", subscriptions);
            }

            return subscriptions;
        }

        public List<FilterSubscription> GetFilterSubscriptionsByType(FilterListType type)
        {
            if (filterSubscriptionsByTypeCache.TryGetValue(type, out List<FilterSubscription> subscriptions))
            {
                return subscriptions;
            }

            Logger.Verbose("No filter subscription in cache with type {0} requesting from database", type);
            subscriptions = filterManagerStateNotCachedService.GetFilterSubscriptionsByType(type);

            // Same rule as for the full list: only non-null lists are cached for the type.
            if (subscriptions != null)
            {
                filterSubscriptionsByTypeCache.AddOrUpdate(type, subscriptions);
            }

            return subscriptions;
        }

        /// <summary>
        /// Saves first, then drops both the full list and the per-type list. Both are dropped
        /// because the subscription appears in both caches, so either read path would otherwise
        /// return the old version.
        /// </summary>
        public void SaveFilterSubscription(FilterSubscription filterSubscription, bool isSilent = false)
        {
            ((IFilterManagerStateService)filterManagerStateNotCachedService).SaveFilterSubscription(filterSubscription, isSilent);

            filterSubscriptionsCache.Delete("NoKey");
            
            // The subscription's FilterType is converted to FilterListType because the per-type
            // cache is keyed by that enum.
            FilterListType type = filterSubscription.FilterType.ToFilterListType();
            filterSubscriptionsByTypeCache.Delete(type);
        }

        public FilterListMetadata GetFilterListMetadata(string url, FilterListType type)
        {
            return ((IFilterManagerStateService)filterManagerStateNotCachedService).GetFilterListMetadata(url, type);
        }

        /// <summary>
        /// Disabled rules change both the filter's own rules and the active set of its type, so
        /// both entries are dropped. The conversion to FilterSubscriptionType is needed because
        /// both rule caches use that type in their keys.
        /// </summary>
        public void SaveDisabledRules(int filterId, List<string> disabledRules, FilterListType type)
        {
            filterManagerStateNotCachedService.SaveDisabledRules(filterId, disabledRules, type);

            FilterSubscriptionType filterSubscriptionType = type.ToFilterSubscriptionType();
            var key = Tuple.Create(filterId, filterSubscriptionType);
            filterSubscriptionRulesCache.Delete(key);
            activeRulesRawCache.Delete(filterSubscriptionType);
        }

        public void SaveCustomFilterRules(FilterSubscriptionRules filterSubscriptionRules, FilterListType type)
        {
            filterManagerStateNotCachedService.SaveCustomFilterRules(filterSubscriptionRules, type);

            // The save is still delegated with null, but without a FilterId no cache key can be
            // built, so nothing is invalidated.
            if (filterSubscriptionRules == null)
            {
                Logger.Verbose("Saving empty custom filter.");
                return;
            }

            FilterSubscriptionType filterSubscriptionType = type.ToFilterSubscriptionType();
            var key = Tuple.Create(filterSubscriptionRules.FilterId, filterSubscriptionType);
            filterSubscriptionRulesCache.Delete(key);
            activeRulesRawCache.Delete(filterSubscriptionType);
        }

        public FilterListRules GetRulesByUri(string uri)
        {
            return filterManagerStateNotCachedService.GetRulesByUri(uri);
        }

        public FilterListMetadata GetFilterListMetadata(string url)
        {
            return ((IFilterManagerStateService)filterManagerStateNotCachedService).GetFilterListMetadata(url);
        }

        public void SaveCustomFilter(FilterSubscriptionRules filterRules, FilterListType filterType)
        {
            // Same invalidation as SaveCustomFilterRules: the save runs first, and null input
            // skips invalidation.
            filterManagerStateNotCachedService.SaveCustomFilter(filterRules, filterType);
            if (filterRules == null)
            {
                Logger.Verbose("Saving empty custom filter");
                return;
            }
            FilterSubscriptionType filterSubscriptionType = filterType.ToFilterSubscriptionType();
            var key = Tuple.Create(filterRules.FilterId, filterSubscriptionType);
            filterSubscriptionRulesCache.Delete(key);
            activeRulesRawCache.Delete(filterSubscriptionType);
        }

        public List<FilterSubscriptionGroup> GetFilterGroups()
        {
            return filterManagerStateNotCachedService.GetFilterGroups();
        }

        /// <summary>
        /// The id and type pair forms the cache key; for example, filter 5 of one type and filter 5
        /// of another are cached separately.
        /// </summary>
        public FilterSubscriptionRules GetFilterSubscriptionRules(int filterId, FilterSubscriptionType filterType)
        {
            var key = Tuple.Create(filterId, filterType);

            if (filterSubscriptionRulesCache.TryGetValue(key, out FilterSubscriptionRules filterSubscriptionRules))
            {
                return filterSubscriptionRules;
            }

            Logger.Verbose("No filter subscription rules with id {0} and type {1} in cache requesting from database.", filterId, filterType);
            filterSubscriptionRules = filterManagerStateNotCachedService.GetFilterSubscriptionRules(filterId, filterType);

            // Null is not cached, so a filter without rules is looked up in storage on each
            // request.
            if (filterSubscriptionRules != null)
            {
                filterSubscriptionRulesCache.AddOrUpdate(key, filterSubscriptionRules);
            }

            return filterSubscriptionRules;
        }

        public List<FilterSubscriptionRulesRaw> GetActiveRulesRaw(FilterSubscriptionType filterType)
        {
            // Cached per type; invalidated by any rules save of the same type and cleared entirely
            // by ReloadManagers.
            if (activeRulesRawCache.TryGetValue(filterType, out List<FilterSubscriptionRulesRaw> activeRulesRaw))
            {
                return activeRulesRaw;
            }

            Logger.Verbose("No active rules for type {0} in cache requesting from database.", filterType);
            activeRulesRaw = filterManagerStateNotCachedService.GetActiveRulesRaw(filterType);

            if (activeRulesRaw != null)
            {
                activeRulesRawCache.AddOrUpdate(filterType, activeRulesRaw);
            }

            return activeRulesRaw;
        }

        /// <summary>
        /// Not cached: rule lookups for an arbitrary id list always go to the uncached service.
        /// </summary>
        public List<FilterSubscriptionRulesRaw> GetFilterRulesAsStrings(List<int> filterIds, FilterSubscriptionType filterType)
        {
            return filterManagerStateNotCachedService.GetFilterRulesAsStrings(filterIds, filterType);
        }


        public void SaveFilterSubscriptionRules(FilterSubscriptionRules filterSubscriptionRules, bool isSilent = false)
        {
            ((IFilterManagerStateService)filterManagerStateNotCachedService).SaveFilterSubscriptionRules(filterSubscriptionRules, isSilent);

            if (filterSubscriptionRules == null)
            {
                Logger.Verbose("Nah.");
                return;
            }

            // Here the key takes the type from the rules object itself rather than from a separate
            // FilterListType argument.
            var key = Tuple.Create(filterSubscriptionRules.FilterId, filterSubscriptionRules.FilterType);
            filterSubscriptionRulesCache.Delete(key);
            activeRulesRawCache.Delete(filterSubscriptionRules.FilterType);
        }

        public FilterSubscription GetFilterSubscription(int filterId, FilterListType type)
        {
            return filterManagerStateNotCachedService.GetFilterSubscription(filterId, type);
        }

        public StoredFilterMetadata GetStoredFilterMetadata(int filterId, FilterListType type)
        {
            return ((IFilterManagerStateService)filterManagerStateNotCachedService).GetStoredFilterMetadata(filterId, type);
        }

        public List<StoredFilterMetadata> GetStoredFilterMetadata(FilterListType type)
        {
            return ((IFilterManagerStateService)filterManagerStateNotCachedService).GetStoredFilterMetadata(type);
        }

        /// <summary>
        /// The managers are reloaded first and the caches cleared after, so later reads rebuild
        /// from the reloaded state rather than keeping entries from before the reload.
        /// </summary>
        public void ReloadManagers(bool forceSign = false)
        {
            ((IFilterManagerStateService)filterManagerStateNotCachedService).ReloadManagers(forceSign);
            activeRulesRawCache.DeleteAll();
            filterSubscriptionRulesCache.DeleteAll();
            filterSubscriptionsCache.DeleteAll();
            filterSubscriptionsByTypeCache.DeleteAll();
        }

        public void SetProxyMode(RawRequestProxyMode proxyMode, string address)
        {
            filterManagerStateNotCachedService.SetProxyMode(proxyMode, address);
        }

        /// <summary>
        /// Not cached; InstallFilters relies on this through GetNotAddedFiltersIds to find ids with
        /// stored rules.
        /// </summary>
        public List<int> GetFilterIdsWithRules(List<int> filterIds, FilterListType filterType)
        {
            return filterManagerStateNotCachedService.GetFilterIdsWithRules(filterIds, filterType);
        }
    }
}
