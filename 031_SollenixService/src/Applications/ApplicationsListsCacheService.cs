using System;
using System.Collections.Generic;
using System.Linq;
using SolleNix.Utils.Base.Collections;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Collections.ExpiringCache;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Database;

namespace Sollenix.Service.Applications
{
    /// <summary>
    /// Service for storing application lists with expiring cache
    /// </summary>
    public class ApplicationsListsCacheService : IApplicationsListsCacheService
    {
        /// <summary>
        /// Time to expire cache
        /// </summary>
        private static readonly TimeSpan LifetimeTime = TimeSpan.FromMinutes(1);

        /// <summary>
        /// Preferences service
        /// </summary>
        private readonly IPreferencesService _preferencesService;

        /// <summary>
        /// Delegates to fetch application list depends on application type
        /// </summary>
        private readonly Dictionary<KnownApplicationType, Func<List<KnownApplication>>> _applicationListFetchDelegates;

        /// <summary>
        /// Storage which store application lists by application type
        /// </summary>
        private readonly ExpiringCache<int, List<KnownApplication>> _expiringCache;

        /// <summary>
        /// Volatile field to determine whether storage was filled or not
        /// </summary>
        private volatile bool _cacheIsFilled;

        /// <summary>
        /// Locker object for _cacheIsFilled field
        /// </summary>
        private readonly object _cacheIsFilledLocker = new object();

        /// <summary>
        /// Initializes with preferences service
        /// </summary>
        public ApplicationsListsCacheService(IPreferencesService preferencesService)
        {
            _preferencesService = preferencesService;
            _applicationListFetchDelegates = new Dictionary<KnownApplicationType, Func<List<KnownApplication>>>
            {
                {KnownApplicationType.FilterHttps, GetFilteringApplications},
                {KnownApplicationType.RouteProblem, GetProblemApplications},
                {KnownApplicationType.FilterProblem, GetFilterProblemApplications}
            };
            // The same fetch method serves both the preload and the cache's own reload of an
            // expired key, so both paths build identical lists.
            _expiringCache = new ExpiringCache<int, List<KnownApplication>>(LifetimeTime,
                CreateAppFilterModeAppsByKey);
        }

        /// <summary>
        /// Gets applications list by application type
        /// </summary>
        /// <param name="applicationType">Type of application</param>
        /// <returns><see cref="List{KnownApplication}"/></returns>
        public List<KnownApplication> GetKnownApplications(KnownApplicationType applicationType)
        {
            // Preloads every list once; later expiry and refresh is left to the expiring cache.
            FillStorage();

            // The cache is keyed by the enum's integer value, so the key and the delegate
            // dictionary must use the same enum.
            var key = (int) applicationType;

            if (_expiringCache.TryGetValue(key, out var apps))
            {
                Logger.Verbose("ApplicationsListsService::GetKnownApplications:: returns {0} records with type {1}",
                    apps.Count, applicationType);
                return apps;
            }
            else
            {
                // A miss returns a fresh empty list, so callers never get null and never share
                // this instance.
                Logger.Warn("ApplicationsListsService::GetKnownApplications:: storage returns NULL, type {0}",
                    applicationType);
                return new List<KnownApplication>();
            }
        }

        /// <summary>
        /// Method to preload storage. It loads all application lists,
        /// depends on <see cref="KnownApplicationType"/>
        /// </summary>
        private void FillStorage()
        {
            // Double-checked locking: the volatile flag skips the lock once filled, and the second
            // check inside the lock stops two threads preloading at once.
            if (_cacheIsFilled)
            {
                Logger.Trace("ApplicationsListsService::FillStorage:: CacheIsFilled is true. Return early.");
                return;
            }

            lock (_cacheIsFilledLocker)
            {
                if (_cacheIsFilled)
                {
                    Logger.Trace("ApplicationsListsService::FillStorage:: CacheIsFilled is true. Return early.");
                    return;
                }

                // preload all cache
                foreach (var knownAppListType in _applicationListFetchDelegates.Keys)
                {
                    var key = (int)knownAppListType;
                    var value = CreateAppFilterModeAppsByKey(key);
                    _expiringCache.Add(key, value);
                }

                // Set only after every list is added, so a reader that sees true never finds a
                // partly filled cache.
                _cacheIsFilled = true;
                Logger.Info("ApplicationsListsService::FillStorage:: applications are set to cache. Total count {0}" +
                            " app lists", _applicationListFetchDelegates.Count);
            }
        }

        /// <summary>
        /// Fetches application list by app list key 
        /// </summary>
        /// <param name="key">Int32, which represends <see cref="KnownApplicationType"/></param>
        /// <returns>Application list</returns>
        private List<KnownApplication> CreateAppFilterModeAppsByKey(int key)
        {
            var type = (KnownApplicationType)key;

            // Types without a delegate yield an empty list instead of throwing, so the cache never
            // stores null.
            if (!_applicationListFetchDelegates.TryGetValue(type, out var applicationsFetch))
            {
                Logger.Warn("ApplicationsListsService::CreateAppFilterModeAppsByKey:: delegate with type {0} not found",
                    type);
                return new List<KnownApplication>();
            }

            var result = applicationsFetch();

            Logger.Verbose("ApplicationsListsService::CreateAppFilterModeAppsByKey:: fetch {0} apps for type {1}",
                result.Count, type);

            return result;
        }

        /// <summary>
        /// Gets all <see cref="ApplicationsListType.Included"/>
        /// and <see cref="ApplicationsListType.FilteringMode"/> lists combined
        /// </summary>
        private List<KnownApplication> GetFilteringApplications()
        {
            var list1 = _preferencesService.GetApplicationsList(ApplicationsListType.Included);
            var list2 = _preferencesService.GetApplicationsList(ApplicationsListType.FilteringMode);

            // Included and FilteringMode apps are merged into one FilterHttps list; a null union
            // becomes an empty list.
            return CollectionUtils.UnionCollections(list1, list2) ?? new List<KnownApplication>();
        }

        /// <summary>
        /// Gets applications list with <see cref="ApplicationsListType.RoutingProblem"/> list type
        /// </summary>
        private List<KnownApplication> GetProblemApplications()
        {
            return
                _preferencesService
                    .GetApplicationsList(ApplicationsListType.RoutingProblem) ?? new List<KnownApplication>();
        }

        /// <summary>
        /// Gets applications list with <see cref="ApplicationsListType.FilteringProblem"/> list type
        /// </summary>
        private List<KnownApplication> GetFilterProblemApplications()
        {
            return
                _preferencesService
                    .GetApplicationsList(ApplicationsListType.FilteringProblem) ?? new List<KnownApplication>();
        }
    }
}
