/*
 * Gives lazy, lock-guarded access to two local filter list managers, one for the built-in filters
 * and one for user filters, and sends each metadata, rule and subscription request to the manager
 * that matches the requested type. Each manager is resolved from the service locator on first use,
 * initialised with its configuration, and integrity-checked. Its data is signed first when no
 * integrity-check file is on disk or when signing is forced. An integrity failure, whether raised
 * by a manager event or caught during verification, schedules a single service message until
 * SignAllData or ReloadManagers clears the shared flag. Calls that change stored rules or metadata
 * then publish a state-changed message on the hub.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SolleNix.FilterListManager;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Client;
using SolleNix.Utils.Ipc.Events;
using SolleNix.Utils.Rules;
using SolleNix.Utils.Workaround;
using Sollenix.Commons;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Core.Api.ProxyServer.Configs;
using Sollenix.Ipc.Events;
using Sollenix.Network.Core;
using Sollenix.Service.Filtering;
using Sollenix.Service.Mappers;
using Sollenix.Service.Models.Model.AdBlocker;
using FilterListManager;
using TinyMessenger;
#pragma warning disable CS0612

namespace Sollenix.Service.FilterListManager
{
    using Configuration = global::FilterListManager.Configuration;
    /// <summary>
    /// Filter manager state not cached service
    /// </summary>
    public class FilterManagerStateNotCachedService : IFilterManagerStateNotCachedService, IFilterManagerStateService
    {
        #region Fields

        /// <summary>
        /// Used to schedule the integrity-failure message and to publish the filters-changed
        /// message after a reload.
        /// </summary>
        private readonly ICommunicationService _communicationService;

        /// <summary>
        /// In-process hub that receives a FilterManagerStateChangedMessage after each rule or
        /// metadata change made through this class.
        /// </summary>
        private readonly ITinyMessengerHub _hub;

        /// <summary>
        /// Guards creation, replacement, proxy and signing calls on both managers, and the
        /// integrity flag. ReloadManagers holds it while it creates managers, so any nested
        /// acquisition by the same thread relies on C# monitors being re-entrant.
        /// </summary>
        private readonly object _managerLock = new object();

        /// <summary>
        /// Read once in the constructor; its preprocessing defines go into every manager
        /// configuration built later.
        /// </summary>
        private readonly DefaultFilteringSettings _filteringSettings;

        private readonly IFilterManagerConfigurationService _filterManagerConfigurationService;

        /// <summary>
        /// Built-in filter manager. It stays null until the FilterManager property is first read or
        /// ReloadManagers runs.
        /// </summary>
        private ILocalFilterListManager _filterManager;

        /// <summary>
        /// User filter manager, with the same lazy lifecycle as the built-in one.
        /// </summary>
        private ILocalFilterListManager _customFilterManager;
        
        /// <summary>
        /// Set by the first integrity failure so later failures send no further message.
        /// SignAllData and ReloadManagers reset it.
        /// </summary>
        private bool _integrityCheckFailedFired;

        #endregion

        #region .ctor
        
        /// <summary>
        /// Creates an instance of <see cref="FilterManagerStateNotCachedService"/>
        /// </summary>
        /// <param name="filterManagerConfigurationService">Filter list manager configuration service</param>
        /// <param name="communicationService">Service communication service</param>
        /// <param name="hub">Tiny messenger subscription hub</param>
        public FilterManagerStateNotCachedService(
            IFilterManagerConfigurationService filterManagerConfigurationService,
            ICommunicationService communicationService,
            ITinyMessengerHub hub)
        {
            // Runs before anything else so the static state of RustConstants is prepared before
            // any manager can be created through the properties below.
            RustConstants.EnsureStaticIsReady();

            _communicationService = communicationService;
            _hub = hub;
            _filterManagerConfigurationService = filterManagerConfigurationService;
            // Stored once, so every manager this instance creates shares the same preprocessing
            // defines.
            _filteringSettings = Sollenix.Core.CoreLibs.GetDefaultFilteringSettings();
        }

        /// <summary>
        /// The null-conditional calls skip managers that have not been created yet, so this method
        /// never forces creation. The mode is applied to the user manager first, then to the
        /// built-in one.
        /// </summary>
        public void SetProxyMode(RawRequestProxyMode proxyMode, string address)
        {
            lock (_managerLock)
            {
                _customFilterManager?.SetProxyMode(address, proxyMode);
                _filterManager?.SetProxyMode(address,proxyMode);
            }
        }

        /// <summary>
        /// Lazily creates the built-in manager under the lock, so concurrent first reads produce a
        /// single instance. The first read also runs integrity verification and may sign data.
        /// </summary>
        private ILocalFilterListManager FilterManager
        {
            get
            {
                lock (_managerLock)
                {
                    if (_filterManager != null)
                    {
                        return _filterManager;
                    }

                    // CreateFilterListManager always returns the manager, even when verification
                    // fails, so the field is set and later reads reuse it.
                    _filterManager = CreateFilterListManager(FilterListType.SolleNixFilters);
                    Logger.Info($"The filter manager has been initialized. DB version: {_filterManager.GetDatabaseVersion()}");

                    return _filterManager;
                }
            }
        }

        /// <summary>
        /// Same lazy, locked creation as FilterManager, but for the user filter list and its own
        /// field.
        /// </summary>
        private ILocalFilterListManager CustomFilterManager
        {
            get
            {
                lock (_managerLock)
                {
                    if (_customFilterManager != null)
                    {
                        return _customFilterManager;
                    }

                    _customFilterManager = CreateFilterListManager(FilterListType.UserFilters);
                    Logger.Info($"The custom filter manager has been initialized. DB version: {_customFilterManager.GetDatabaseVersion()}");

                    return _customFilterManager;
                }
            }
        }
        
        /// <summary>
        /// Creates and initializes <see cref="ILocalFilterListManager"/> instance.
        /// </summary>
        /// <param name="filterListType">Filter list type.</param>
        /// <param name="forceSign">Indicates whether the filter manager must be forced to sign.</param>
        /// <returns>Filter list manager.</returns>
        private ILocalFilterListManager CreateFilterListManager(FilterListType filterListType, bool forceSign = false)
        {
            // The manager is configured here, not by the locator. Init and the integrity steps
            // below must run before the instance is handed out.
            var filteringManager = ServerServiceLocator.IoC.Resolve<ILocalFilterListManager>();

            // Subscribed before Init and verification, so a failure the manager reports through
            // this event during those steps already reaches the handler.
            filteringManager.IntegrityCheckFailed += OnFilterIntegrityCheckFailed;
            
            // The returned configuration supplies both the working directory used for the file
            // check and the integrity key used by VerifyIntegrity.
            var managerConfiguration = _filterManagerConfigurationService.GetFilterManagerConfiguration(filteringManager, filterListType, _filteringSettings.FilterPreprocessingDefines);
            filteringManager.Init(managerConfiguration);

            var integrityCheckFileExists = IntegrityCheckFileExists(managerConfiguration.WorkingDirectory,filterListType);

            // For example, on a first run with no integrity-check file, signRequired is true and
            // data is signed before verification. With the file present and forceSign false, the
            // data is only verified.
            var signRequired = !integrityCheckFileExists || forceSign;
            VerifyIntegrity(filteringManager, filterListType, managerConfiguration, signRequired);

            return filteringManager;
        }

        private static bool IntegrityCheckFileExists(string workingDirectory, FilterListType filterListType) 
        {
            // Only SolleNixFilters uses the built-in file name; every other list type falls
            // through to the custom-filters file name.
            var integrityCheckFilename = filterListType == FilterListType.SolleNixFilters ? FilterManagerConstants.SolleNixFiltersIntegrityCheckFileName : FilterManagerConstants.CustomFiltersIntegrityCheckFileName;
            return File.Exists(Path.Combine(workingDirectory, integrityCheckFilename));
        }

        private void VerifyIntegrity(ILocalFilterListManager manager, FilterListType filterListType, Configuration managerConfiguration, bool signRequired)
        {
            // A null or empty key skips both signing and verification, so no failure message can
            // come from this path.
            if (string.IsNullOrEmpty(managerConfiguration.IntegrityKey))
            {
                Logger.Verbose($"Integrity key for {filterListType} filters is empty. Skipping verification");
                return;
            }

            // Signing must happen before verification, or a freshly created store without a
            // signature would fail the check. Any exception from either step becomes an
            // integrity-failure notification instead of propagating, so manager creation still
            // succeeds.
            try
            {
                SignDataIfSignatureMissing(manager, filterListType, signRequired);
                
                manager.VerifyIntegrity();
            }
            catch (Exception e)
            {
                Logger.QuietWarn(e, $"Error verifying the integrity of filters. Filter list type: {filterListType}");
                OnFilterIntegrityCheckFailed();
            }
        }

        private void SignDataIfSignatureMissing(ILocalFilterListManager manager, FilterListType filterListType, bool sign)
        {
            // When no signing is needed, the manager's data is left untouched and only a verbose
            // line is logged.
            if (!sign)
            {
                Logger.Verbose($"Signature does not need re-evaluation for filter list type: {filterListType}");

                return;
            }
            
            Logger.Info($"The signature of filters will be regenerated. Filter list type:{filterListType}");

            // Signs every stored item of this one manager; the other manager is not touched.
            manager.SignAllData();
        }

        private void OnFilterIntegrityCheckFailed()
        {
            // The test-and-set is done under the lock so failures arriving at once from both
            // managers, or from the event and the catch block, produce exactly one message. The
            // scheduling call stays outside the lock.
            lock (_managerLock)
            {
                if (_integrityCheckFailedFired)
                {
                    Logger.Trace($"{nameof(OnFilterIntegrityCheckFailed)} skipped because it has already been called");
                    return;
                }

                _integrityCheckFailedFired = true;
            }
            var serviceMessage = new ServiceIntegrityCheckFailedMessage();

            // Do not synchronize with IPC commands becasue this method may have been called in the same thread.
            _communicationService.Schedule(serviceMessage);
        }

        private void RemoveFilterIntegrityCheckerHandler(ILocalFilterListManager targetFilterManager)
        {
            // This is null when the manager was never created, for example when ReloadManagers
            // runs before either property was read.
            if (targetFilterManager == null)
            {
                Logger.Verbose("Cannot unsubscribe from manager events because target manager is null!");
                return;
            }

            // Detaches this instance before the manager is disposed, so events from the old
            // instance no longer trigger notifications.
            targetFilterManager.IntegrityCheckFailed -= OnFilterIntegrityCheckFailed;
        }

        #endregion
        
        /// <summary>
        /// Sign all data in all managers after server data update
        /// </summary>
        public void SignAllData()
        {
            lock (_managerLock)
            {
                // Only managers that already exist are signed. Clearing the flag afterwards lets
                // the next integrity failure send a message again.
                _customFilterManager?.SignAllData();
                _filterManager?.SignAllData();
                _integrityCheckFailedFired = false;
            }

            Logger.Info("Integrity has been successfully restored, do signing");
        }

        private FilterListRules GetFilterListRules(int filterId, IFilterListManager manager)
        {
            Logger.Verbose("Getting filter list rules for filter with ID={0}.", filterId);

            // A filter that is missing, or one without rules, yields an empty FilterListRules, so
            // callers never receive null.
            var rules = manager.GetFullFilterListById(filterId)?.Rules ?? new FilterListRules();

            Logger.Verbose("Got filter list rules for filter with ID={0}.", filterId);

            return rules;
        }

        private List<StoredFilterMetadata> GetStoredFiltersMetadata(IFilterListManager manager)
        {
            var storedFilters = manager.GetStoredFiltersMetadata();
            // A null result from the manager is logged as a warning and turned into an empty list.
            // Otherwise the sequence is copied into a new list.
            if (storedFilters == null)
            {
                Logger.Warn("Cannot get stored filters metadata.");
                return new List<StoredFilterMetadata>();
            }

            return storedFilters.ToList();
        }

        private bool UpdateCustomFilterMetadata(int filterId, string name, bool isTrusted, FilterListType filterListType)
        {
            // Resolves the manager from the list type, which may create it, then delegates to the
            // overload below.
            var manager = GetFilterListManager(filterListType);
            return UpdateCustomFilterMetadata(filterId, name, isTrusted, manager);
        }

        private bool UpdateCustomFilterMetadata(int filterId, string name, bool isTrusted, IFilterListManager manager)
        {
            // The state-changed message is published after the update whether or not it reported
            // success. The boolean result is passed back unchanged.
            var res = manager.UpdateCustomFilterMetadata(filterId, name, isTrusted);

            NotifyFiltersStateChanged();

            return res;
        }

        private void NotifyFiltersStateChanged()
        {
            _hub.Publish(new FilterManagerStateChangedMessage());
        }

        private StoredFilterMetadata GetStoredFilterMetadataById(int filterId, IFilterListManager manager)
        {
            // Returns null when the manager has no stored metadata for the id; callers check for
            // this.
            return manager.GetStoredFilterMetadataById(filterId);
        }

        private FullFilterList GetFullFilterList(int filterId, FilterListType filterListType)
        {
            var manager = GetFilterListManager(filterListType);
            return GetFullFilterList(filterId, manager);
        }

        private FullFilterList GetFullFilterList(int filterId, IFilterListManager manager)
        {
            return manager.GetFullFilterListById(filterId);
        }

        #region IFilterManagerService

        public StoredFilterMetadata GetStoredFilterMetadata(int filterId, FilterListType type)
        {
            // Returns null and logs at verbose level when the id has no stored metadata in the
            // selected manager.
            var manager = GetFilterListManager(type);
            var metadata = GetStoredFilterMetadataById(filterId, manager);
            if (metadata != null)
            {
                return metadata;
            }

            Logger.Verbose("Stored filter metadata for filter with ID={0} and type {1} does not exists.", filterId, type);

            return null;
        }

        public List<StoredFilterMetadata> GetStoredFilterMetadata(FilterListType type)
        {
            // The helper already turns a missing metadata list into an empty one for this type.
            var manager = GetFilterListManager(type);
            var metadata = GetStoredFiltersMetadata(manager);

            if (metadata != null)
            {
                return metadata;
            }

            Logger.Verbose("Stored filter metadata for filters of type {0} does not exists.", type);

            return null;
        }

        public void ReloadManagers(bool forceSign = false)
        {
            // The whole reload holds the lock so no other locked caller sees a half-replaced pair
            // of managers. Handlers are removed and the flag is reset before the old managers are
            // disposed. That way failures from the new managers can report again.
            lock (_managerLock)
            {
                RemoveFilterIntegrityCheckerHandler(_filterManager);
                RemoveFilterIntegrityCheckerHandler(_customFilterManager);
                _integrityCheckFailedFired = false;
                (_filterManager as IDisposable)?.Dispose();
                (_customFilterManager as IDisposable)?.Dispose();

                // Clearing the field first means that if creation throws, the field stays null and
                // the next property read retries creation instead of returning a disposed
                // instance.
                _filterManager = null;
                // forceSign is passed to both new managers, so signing can be forced even when
                // integrity-check files exist.
                _filterManager = CreateFilterListManager(FilterListType.SolleNixFilters, forceSign);

                _customFilterManager = null;
                _customFilterManager = CreateFilterListManager(FilterListType.UserFilters, forceSign);

                // The hub message is published first, then the IPC message, both while the lock is
                // still held.
                NotifyFiltersStateChanged();

                // Updating Dns.Proxy statically
                _communicationService.Publish(new ServiceFiltersChangedMessage());
            }
        }

        public IFilterListManager GetFilterListManager(FilterListType type)
        {
            // Only UserFilters maps to the user manager; any other value returns the built-in one.
            // Reading either property can create and verify that manager.
            return type == FilterListType.UserFilters ? CustomFilterManager : FilterManager;
        }

        /// <summary>
        /// Gets filter subscription rules.
        /// </summary>
        public FilterSubscriptionRules GetFilterSubscriptionRules(int filterId, FilterSubscriptionType filterType)
        {
            // The subscription type is converted to a list type, which picks the manager and is
            // also passed to the final conversion. A missing filter yields empty rules.
            var filterListType = filterType.ToFilterListType();
            var manager = GetFilterListManager(filterListType);

            var subscriptionRules = GetFilterListRules(filterId, manager);

            return subscriptionRules.ToFilterSubscriptionRules(filterListType);
        }

        /// <inheritdoc />
        public List<FilterSubscriptionRulesRaw> GetActiveRulesRaw(FilterSubscriptionType filterType)
        {
            var filterListType = filterType.ToFilterListType();
            // An empty id list is passed to the manager, and the raw lines are converted to the
            // subscription model.
            var manager = GetFilterListManager(filterListType);

            var lines = manager.GetActiveRulesRaw(new List<int>());
            return lines.ToFilterSubscriptionRulesRaw();
        }

        /// <inheritdoc />
        public List<FilterSubscriptionRulesRaw> GetFilterRulesAsStrings(List<int> filterIds, FilterSubscriptionType filterType)
        {
            var filterListType = filterType.ToFilterListType();
            // The given ids are passed through unchanged, and each returned rule set is converted
            // to the raw subscription model.
            var manager = GetFilterListManager(filterListType);

            var lines = manager.GetFilterRulesAsStrings(filterIds);

            return lines.ToFilterSubscriptionRulesRaw();
        }

        public FilterListMetadata GetFilterListMetadata(string url, FilterListType type)
        {
            var manager = GetFilterListManager(type);

            // Local file paths are normalised before fetching. Unlike the single-argument
            // overload, exceptions propagate here and an empty title is not replaced.
            url = ValidationUtils.NormalizeLocalFilePathIfNeeded(url);
            
            return manager.FetchFilterListMetadata(url);
        }

        /// <summary>
        /// Sets disabled rules for specified filter.
        /// </summary>
        public void SaveDisabledRules(int filterId, List<string> disabledRules, FilterListType type)
        {
            var manager = GetFilterListManager(type);

            // Replaces the stored disabled-rule list for the filter, then notifies subscribers.
            manager.SaveDisabledRules(filterId, disabledRules);

            NotifyFiltersStateChanged();
        }

        /// <summary>
        /// Saves the rules of the rules of the custom (user created) filter.
        /// </summary>
        public void SaveCustomFilterRules(FilterSubscriptionRules filterSubscriptionRules, FilterListType type)
        {
            var manager = GetFilterListManager(type);

            // The subscription model is converted to manager rules before saving to the manager
            // for the given type.
            var rules = filterSubscriptionRules.ToFilterListRules();

            manager.SaveCustomFilterRules(rules);

            NotifyFiltersStateChanged();
        }
        
        /// <summary>
        /// Find stored filter in the custom filters manager by its url
        /// or install it there and return its rules, if it is not installed
        /// </summary>
        /// <param name="uri">Url of filter, by which rules can be got</param>
        /// <returns>Rules of filter with url <paramref name="uri"/></returns>
        public FilterListRules GetRulesByUri(string uri)
        {
            // Metadata is fetched through the user manager. Null means the fetch threw and was
            // logged, so nothing is installed.
            var metadata = GetFilterListMetadata(uri);
            if (metadata == null)
            {
                return null;
            }

            // A non-empty Url reported by the metadata replaces the caller's uri, so the install
            // uses the address the metadata reports.
            if (!string.IsNullOrEmpty(metadata.Url))
            {
                uri = metadata.Url;
            }

            var manager = GetFilterListManager(FilterListType.UserFilters);
            // The metadata title and description are passed to the install call. A null result is
            // logged and the method returns null.
            var filter = manager.InstallCustomFilterList(uri, true, metadata.Title, metadata.Description);

            if (filter == null)
            {
                Logger.Error("Failed to install custom filter.");
                return null;
            }

            var customFilterId = filter.Id;
            // A filter that is already installed returns its rules without calling
            // InstallFilterLists again.
            if (filter.IsInstalled)
            {
                // Return rules of cached filter

                // Не сохраняем в интеграционную подпись фильтр, иначе проблемы при
                // последующей установке фильтра по той же ссылке из другого сервиса (ASDNS-14743)

                return filter.Rules;
            }

            // Install filter and return its rules

            var installResult = CustomFilterManager.InstallFilterLists(new List<int>() { customFilterId }, false);

            // The install result is only logged. The rules of the filter object obtained above are
            // returned whether or not installation succeeded.
            Logger.Verbose("Custom user filter with filterId={0} has been installed. Result: {1}.", customFilterId, installResult);

            return filter.Rules;
        }

        /// <summary>
        /// Fetch metadata by specified url in the custom filters manager
        /// </summary>
        /// <param name="url">Url of filter, by which metadata can be got</param>
        /// <returns>Metadata of filter with url <paramref name="url"/></returns>
        public FilterListMetadata GetFilterListMetadata(string url)
        {
            // Normalises local file paths before the fetch. Any exception from the user manager is
            // logged and turns into a null result.
            url = ValidationUtils.NormalizeLocalFilePathIfNeeded(url);

            try
            {   
                var metadata = CustomFilterManager.FetchFilterListMetadata(url);

                // For example, metadata for "list.txt" with an empty Title comes back with Title
                // "list.txt", so callers always get a displayable name.
                if (string.IsNullOrEmpty(metadata.Title))
                {
                    metadata.Title = url;
                }

                return metadata;
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to fetch filter list metadata, error {0}", ex);
            }

            return null;
        }

        /// <summary>
        /// Saves the rules of the custom filter.
        /// </summary>
        public void SaveCustomFilter(FilterSubscriptionRules filterRules, FilterListType filterType)
        {
            // Resolves the manager for the given type, converts the rules, saves them, and then
            // notifies subscribers.
            var manager = GetFilterListManager(filterType);

            var rules = filterRules.ToFilterListRules();
            
            manager.SaveCustomFilterRules(rules);
            
            NotifyFiltersStateChanged();
        }

        /// <summary>
        /// Saves the rules of the filter.
        /// </summary>
        public void SaveFilterSubscriptionRules(FilterSubscriptionRules filterSubscriptionRules, bool isSilent)
        {
            // The list type comes from the subscription's own FilterType, not from a separate
            // parameter.
            var filterListType = filterSubscriptionRules.FilterType.ToFilterListType();
            var manager = GetFilterListManager(filterListType);

            var filterMetadata = GetStoredFilterMetadataById(filterSubscriptionRules.FilterId, manager);
            // When the metadata is missing, nothing is saved and no notification is published.
            if (filterMetadata == null)
            {
                Logger.Warn("Cannot get filter metadata by filter id.");
                return;
            }

            // A custom filter has its whole rule set saved. For any other filter, only the
            // disabled rules are stored.
            if (filterMetadata.IsCustom)
            {
                var rules = filterSubscriptionRules.ToFilterListRules();
                manager.SaveCustomFilterRules(rules);

                NotifyFiltersStateChanged();

                Logger.Info("Saved custom filter with id {0}", filterSubscriptionRules.FilterId);
                return;
            }

            manager.SaveDisabledRules(filterSubscriptionRules.FilterId, filterSubscriptionRules.DisabledRules);

            NotifyFiltersStateChanged();

            Logger.Info("Saved filter with id {0} DisabledRules", filterSubscriptionRules.FilterId);
        }

        /// <summary>
        /// Gets filter groups.
        /// </summary>
        /// <returns>List of groups</returns>
        public List<FilterSubscriptionGroup> GetFilterGroups()
        {
            // User groups are added first, tagged Dns, then built-in groups, tagged Standard.
            // Reading both properties creates either manager if it is missing.
            var list = new List<FilterSubscriptionGroup>();

            var userGroups = CustomFilterManager.GetAllGroups().ToList();
            foreach (var group in userGroups)
            {
                var groupModel = group.ToFilterSubscriptionGroup(FilterSubscriptionType.Dns);
                list.Add(groupModel);
            }

            var solleNixGroups = FilterManager.GetAllGroups().ToList();
            foreach (var group in solleNixGroups)
            {
                var groupModel = group.ToFilterSubscriptionGroup(FilterSubscriptionType.Standard);
                list.Add(groupModel);
            }

            return list;
        }

        /// <summary>
        /// Gets filter subscription.
        /// </summary>
        /// <param name="filterId">Filter id</param>
        /// <param name="type">Filter list type</param>
        /// <returns>Filter subscription</returns>
        public FilterSubscription GetFilterSubscription(int filterId, FilterListType type)
        {
            // Falls back to the full filter list when stored metadata is missing, and returns null
            // only when both lookups fail.
            var metadata = GetStoredFilterMetadata(filterId, type);
            var subscriptionType = type.ToFilterSubscriptionType();

            // The full-list conversion takes the subscription type, while the metadata conversion
            // below takes the list type.
            if (metadata == null)
            {
                Logger.Warn("Cannot get metadata of stored filter. FilterId:{0}", filterId);
                var subscription = GetFullFilterList(filterId, type);
                if (subscription == null)
                {
                    Logger.Warn($"Cannot get FullFilterList by filter id {filterId}.");
                    return null;
                }

                return subscription.ToFilterSubscription(subscriptionType);
            }

            Logger.Verbose("Got metadata of stored filter {0}", filterId);
            return metadata.ToFilterSubscription(type);
        }

        /// <summary>
        /// Gets filters by type.
        /// </summary>
        /// <returns>Filter subscription of all types (user and SolleNix filters)</returns>
        public List<FilterSubscription> GetFilterSubscriptions()
        {
            // User subscriptions come first in the result, followed by built-in ones. Both
            // managers are created if they are missing.
            Logger.Info("Getting filter subscriptions.");

            var filterSubscriptions = new List<FilterSubscription>();

            var userManager = CustomFilterManager;
            FillFilterSubscriptions(filterSubscriptions, userManager, FilterListType.UserFilters);

            var solleNixManager = FilterManager;
            FillFilterSubscriptions(filterSubscriptions, solleNixManager, FilterListType.SolleNixFilters);

            return filterSubscriptions;
        }

        /// <summary>
        /// Gets filter subscriptions by filter list manager type.
        /// </summary>
        /// <returns>Filter subscriptions of specified type</returns>
        public List<FilterSubscription> GetFilterSubscriptionsByType(FilterListType type)
        {
            Logger.InfoAfterCall(null);

            var filterSubscriptions = new List<FilterSubscription>();
            // Only the manager that matches the type is read, and therefore only that one may be
            // created.
            var filterManager = GetFilterListManager(type);
            FillFilterSubscriptions(filterSubscriptions, filterManager, type);

            Logger.InfoBeforeCall(null);
            return filterSubscriptions;
        }

        /// <summary>
        /// Fill <param name="filterSubscriptions"> with filter subscriptions from <param name="manager">.
        /// </summary>
        private void FillFilterSubscriptions(List<FilterSubscription> filterSubscriptions, IFilterListManager manager, FilterListType type)
        {
            Logger.Info("Subscription filling process for type {0} started.", type);

            // A manager that returns no metadata contributes nothing, because the helper yields an
            // empty list.
            foreach (var storedFilter in GetStoredFiltersMetadata(manager))
            {
                // AG-26719 Disable browse-lock-ag GPB filter
                if (ShouldSkipFilter(storedFilter, type))
                {
                    continue;
                }
                
                var filter = storedFilter.ToFilterSubscription(type);
                filterSubscriptions.Add(filter);
            }
        }
        
        /// <summary>
        /// Skips only the user-filter entry whose id is 15; a built-in filter with the same id is
        /// kept.
        /// </summary>
        [TempWorkaround("https://tracker.example/browse/AG-38293")]
        private bool ShouldSkipFilter(StoredFilterMetadata storedFilter, FilterListType type)
        {
            return type == FilterListType.UserFilters && storedFilter.Id == 15;
        }

        /// <summary>
        /// Saves filter subscription.
        /// </summary>
        public void SaveFilterSubscription(FilterSubscription filterSubscription, bool isSilent)
        {
            // Non-custom subscriptions are rejected with a warning. For custom ones, only the name
            // and trusted flag are updated.
            if (!filterSubscription.IsCustom)
            {
                Logger.Warn("Trying to save filter with id {0} but it is not custom.", filterSubscription.FilterId);
                return;
            }

            var filterType = filterSubscription.FilterType.ToFilterListType();
            // The helper already publishes a state-changed message, so a second one follows on the
            // next line.
            var res = UpdateCustomFilterMetadata(filterSubscription.FilterId, filterSubscription.Name, filterSubscription.IsTrusted, filterType);
            NotifyFiltersStateChanged();

            Logger.Info("Saved custom filter subscription with id {0}. Updated: {1}.", filterSubscription.FilterId, res);
        }

        public List<int> GetFilterIdsWithRules(List<int> filterIds, FilterListType filterType)
        {
            var manager = GetFilterListManager(filterType);
            // Rule counts are requested only for the given ids.
            var counts = manager.GetRulesCount(filterIds);

            // HACK: fixing Client UI bug: AG-2008 (ASDNS-7937)
            // No point in returning empty lists to the UI, because it is not looking correctly.
            var result = counts.Where(c => c.RulesCount > 0).Select(c => c.FilterId).ToList();
            // For example, counts (1, 0) and (2, 5) give the result [2]. Filters with zero rules,
            // and ids missing from the counts, are left out.
            return result;
        }

        #endregion
    }
}
