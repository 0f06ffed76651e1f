/*
 * Keeps the UI's copy of installed filter subscriptions and their rules in line with the backend
 * service, which it reaches through the API client. It also sends the user's edits back to that
 * service: installs, removals, enable and trust changes, consent answers and rule changes. Many
 * paths end in Reload, which is throttled and runs ReloadInner. Under m_SyncRoot, ReloadInner
 * fetches the subscriptions again, rebuilds the standard and DNS rule collections and refreshes
 * the consent cache, then raises property and state events. Enable toggles on subscription objects
 * go through one PropertyChanged handler, which either sends them to a consent dialog or stores
 * them in a pending map that a deferred task pushes to the service as one batch. Hub messages and
 * system locale changes trigger reloads, while changes to the installed collection trigger a
 * recount of the last update time; Dispose removes the hub subscriptions and the system event
 * hook.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using Sollenix.Commons;
using Sollenix.Commons.Localization;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Global.Model.AdBlocker;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;
using Sollenix.Ipc.Events;
using Sollenix.Service.Models.Model.AdBlocker;
using Sollenix.Service.Models.Model.Update;
using SolleNix.Utils.Base.DateTimeProviders;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Threading;
using SolleNix.Utils.Collections;
using SolleNix.Utils.Ipc.Events;
using SolleNix.Utils.Wpf;
using SolleNix.Utils.Threading;
using SolleNix.Utils.UI.Wpf;
using SolleNix.Utils.Workaround;
using Sollenix.UI.Events;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.UI.Sciter;
using Sollenix.UI.SciterMapping.SourceModelStorage;
using SolleNix.Sciter.Types;
using TinyMessenger;
using Sollenix.UI.Exceptions;
using Exception = System.Exception;

namespace Sollenix.UI.Service.Impl
{
    /// <summary>
    /// Implementation of IClientFilterSubscriptionService.
    /// </summary>
    public class ClientFilterSubscriptionService : AbstractNotifyPropertyChanged, IClientFilterSubscriptionService, IReloadable, IDisposable, IClientFilterRuleService
    {
        public const string FILTER_SUBSCRIPTION_SERVICE_FULL_RELOAD = "FilterSubscriptionsChanged";
        /// <summary>
        /// Minimum gap, in minutes, between two ReloadMetaData calls that actually reach the
        /// service: a call 9 minutes after the last one is skipped, while a call 10 minutes after
        /// it goes through.
        /// </summary>
        private const int MIN_RELOAD_METADATA_TIME_MIN = 10;
        /// <summary>
        /// Line separator used to split the newline-joined raw rule text from
        /// GetFilterRulesAsStrings into single rules.
        /// </summary>
        private const char RULES_SEPARATOR = '\n';
        /// <summary>
        /// Removed from disabled-rule text before it is split on line feeds, so CRLF text such as
        /// "a\r\nb" yields "a" and "b".
        /// </summary>
        private const char CARRIAGE_RETURN_SEPARATOR = '\r';
        private readonly IUiApplicationApiClient m_ApiClient;
        private readonly ITinyMessengerHub m_Hub;

        /// <summary>
        /// Enabled states the user asked for that the deferred push has not yet confirmed, keyed by
        /// subscription type and then by filter id. Guarded by m_SyncRoot, and laid over freshly
        /// fetched subscriptions so that a reload in between does not undo a toggle.
        /// </summary>
        private readonly Dictionary<FilterSubscriptionType, Dictionary<int, bool>> m_ChangedFilterEnabledMap;
        /// <summary>
        /// Set when any queued state change asked for a reload; the deferred task reads and clears
        /// it together with the map snapshot, so a batch reloads if any request in it wanted one.
        /// </summary>
        private bool m_PendingReload;
        /// <summary>
        /// Guards the installed subscriptions, the rule collection references, the pending map and
        /// the consent cache; C# locks nest on the same thread, so ReloadInner can call methods
        /// that take it again.
        /// </summary>
        private readonly object m_SyncRoot = new object();
        /// <summary>
        /// Lock registered with WPF collection synchronization for the installed collection; it is
        /// a separate object from m_SyncRoot.
        /// </summary>
        private readonly object m_FiltersSyncRoot = new object();
        /// <summary>
        /// True only while the handler itself resets IsEnabled to false, so the nested
        /// PropertyChanged from that write is ignored instead of running the consent logic again.
        /// </summary>
        private bool m_SuppressPropertyChanged;

        /// <summary>
        /// The one collection instance bindings see: reloads clear and refill it rather than
        /// replace it, and its CollectionChanged drives the last-update-time recount.
        /// </summary>
        private readonly RangeObservableCollection<FilterSubscriptionUI> m_InstalledFilterSubscriptions = new RangeObservableCollection<FilterSubscriptionUI>();

        /// <summary>
        /// Window in which repeated Reload calls are merged into one ReloadInner run.
        /// </summary>
        private static readonly TimeSpan RELOAD_THROTTLE_EVENT_TIMEOUT = TimeSpan.FromSeconds(1);

        /// <summary>
        /// Window in which bursts of collection changes, such as the Clear followed by AddRange in
        /// each reload, are merged into one last-update recount.
        /// </summary>
        private static readonly TimeSpan LAST_FILTER_UPDATE_UPDATE_THROTTLE_EVENT_TIMEOUT = TimeSpan.FromMilliseconds(500);

        /// <summary>
        /// Standard-type rules of the installed subscriptions. A new instance is created on every
        /// rules rebuild, so a reference taken earlier keeps showing the old rules.
        /// </summary>
        private RangeObservableCollection<FilterSubscriptionRuleUI> m_FilterRules;

        /// <summary>
        /// DNS-type counterpart of m_FilterRules, rebuilt the same way in ReloadFilterRulesInner.
        /// </summary>
        private RangeObservableCollection<FilterSubscriptionRuleUI> m_FilterDnsRules;
        
        /// <summary>
        /// Consent records cached from the service by ReloadUserConsent; null until the first load,
        /// in which case NeedConsent answers false.
        /// </summary>
        private List<FilterUserConsent> m_FilterUserConsents;

        private bool m_IsUpdateInProcess;

        /// <summary>
        /// Starts at MinValue so the first ReloadMetaData call is never skipped.
        /// </summary>
        private DateTime m_LastMetadataReloadTime = DateTime.MinValue;

        /// <summary>
        /// These tokens are kept so that Dispose can unsubscribe the handlers from the hub.
        /// </summary>
        private readonly TinyMessageSubscriptionToken m_ServiceFiltersChangedMessageToken;
        private readonly TinyMessageSubscriptionToken m_ServiceLanguageSpecificFilterEnabledMessageToken;
        private readonly TinyMessageSubscriptionToken m_ClientSciterUseFilterUpdatedMessageToken;
        private readonly TinyMessageSubscriptionToken m_LanguageChangedMessageToken;
        /// <summary>
        /// Opens the consent dialog when a filter being switched on still needs the user's
        /// agreement.
        /// </summary>
        private readonly IClientAnnoyancesConsentDialogService m_ClientAnnoyancesConsentDialogService;

        /// <summary>
        /// Read by NeedConsent: while annoyance blocking is switched off, no consent is asked.
        /// </summary>
        private readonly IReloadableStorage<Sollenix.Global.Model.Settings.ProtectionSettings>
            m_ProtectionSettingsStorage;

        /// <summary>
        /// Creates empty rule collections, subscribes both service filter messages to a reload,
        /// hooks the sciter filter update and language change messages, and listens for system
        /// locale changes. Nothing is fetched here; the collections stay empty until the first
        /// Reload.
        /// </summary>
        public ClientFilterSubscriptionService(IUiApplicationApiClient apiClient,
            ITinyMessengerHub hub,
            IClientAnnoyancesConsentDialogService clientAnnoyancesConsentDialogService,
            IReloadableStorage<Sollenix.Global.Model.Settings.ProtectionSettings> protectionSettingsStorage)
        {
            m_ApiClient = apiClient;
            m_Hub = hub;

            m_ChangedFilterEnabledMap = new Dictionary<FilterSubscriptionType, Dictionary<int, bool>>();

            m_FilterRules = new RangeObservableCollection<FilterSubscriptionRuleUI>();

            m_FilterDnsRules = new RangeObservableCollection<FilterSubscriptionRuleUI>();

            // Both service-side messages share one handler that only triggers a throttled reload.
            m_ServiceFiltersChangedMessageToken = hub.Subscribe<ServiceFiltersChangedMessage>(OnFiltersStateChanged);
            m_ServiceLanguageSpecificFilterEnabledMessageToken =
                hub.Subscribe<ServiceLanguageSpecificFilterEnabledMessage>(OnFiltersStateChanged);
            m_ClientSciterUseFilterUpdatedMessageToken = hub.Subscribe<ClientSciterUseFilterUpdatedMessage>(OnClientSciterUserFilterUpdated);
            m_LanguageChangedMessageToken = hub.Subscribe<ClientLanguageChangedMessage>(OnLanguageUpdateMessage);
            // Lets WPF bindings reach the installed collection from other threads; WPF takes
            // m_FiltersSyncRoot when it does so.
            BindingOperations.EnableCollectionSynchronization(m_InstalledFilterSubscriptions, m_FiltersSyncRoot);

            m_ClientAnnoyancesConsentDialogService = clientAnnoyancesConsentDialogService;

            // Every change to the installed collection, including the Clear and AddRange of each
            // reload, schedules a throttled recount of LastFilterUpdateTime.
            m_InstalledFilterSubscriptions.CollectionChanged += UpdateLastUpdateTimeThrottled;

            // A handler on this static system event keeps the instance reachable until Dispose
            // removes it.
            Microsoft.Win32.SystemEvents.UserPreferenceChanged += OnUserPreferenceChanged;
            m_ProtectionSettingsStorage = protectionSettingsStorage;
        }

        /// <summary>
        /// ThrottleEvent merges bursts under this method's name as the key, so a reload's Clear
        /// plus AddRange leads to one recount rather than two.
        /// </summary>
        private void UpdateLastUpdateTimeThrottled(object sender, NotifyCollectionChangedEventArgs e)
        {
            ThrottleEvent.Throttle(
                            nameof(UpdateLastUpdateTimeThrottled),
                            () => UpdateLastUpdateTime(),
                            LAST_FILTER_UPDATE_UPDATE_THROTTLE_EVENT_TIMEOUT);
        }

        /// <summary>
        /// Takes the latest LastUpdateTime among installed subscriptions, skipping those whose
        /// Version is "test", and falls back to MinValue when none remain. Example: with times T1
        /// &lt; T2 &lt; T3 where T3 belongs to a "test" subscription, T2 is chosen.
        /// </summary>
        private void UpdateLastUpdateTime()
        {
            // Sorting ascending and then reversing puts the newest first; FirstOrDefault then
            // takes the first entry that is not "test".
            var currentSubscription = InstalledFilterSubscriptions.OrderBy(sub => sub.LastUpdateTime).Reverse()
                .FirstOrDefault(x => x.Version != "test");

            LastFilterUpdateTime = currentSubscription?.LastUpdateTime ?? DateTime.MinValue;
            Logger.Verbose($"{nameof(ClientFilterSubscriptionService)}: {LastFilterUpdateTime}");

            // Raised on every recount, even when the value did not change.
            LastFilterUpdateTimeUpdated?.Invoke(this, EventArgs.Empty);

        }

        /// <summary>
        /// Reacts only to locale changes. It asks the service to install filters for the current
        /// keyboard layout languages, then schedules a reload to show them.
        /// </summary>
        private void OnUserPreferenceChanged(object sender, Microsoft.Win32.UserPreferenceChangedEventArgs e)
        {
            if (e.Category != Microsoft.Win32.UserPreferenceCategory.Locale) { return; }

            Logger.Info("System locale was changed. Installing according filters...");
            InstallKeyboardLayoutFilters();
            Reload();
        }

        /// <summary>
        /// Sends the distinct two-letter language codes of the installed keyboard layouts to the
        /// service, which installs matching filters; if reading the layouts failed, an empty list
        /// is sent.
        /// </summary>
        public void InstallKeyboardLayoutFilters()
        {
            List<string> layoutsCountryCodes = GetKeyboardLayoutLanguageCodes();
            m_ApiClient.InstallFiltersByLanguagesCodes(layoutsCountryCodes);
        }

        /// <summary>
        /// Requests a throttled reload and then answers with a callback message that carries the
        /// same filter type.
        /// </summary>
        private void OnClientSciterUserFilterUpdated(ClientSciterUseFilterUpdatedMessage obj)
        {
            Reload();
            m_Hub.Publish(new ClientSciterUseFilterCallbackMessage { FilterType = obj.FilterType });
        }

        /// <summary>
        /// Public entry for refreshing everything; calls within one second are merged by
        /// ThrottleEvent under the ReloadInner key.
        /// </summary>
        public void Reload()
        {
            ThrottleEvent.Throttle(
                nameof(ReloadInner),
                () => ReloadInner(),
                RELOAD_THROTTLE_EVENT_TIMEOUT);
        }

        /// <summary>
        /// Runs the three refresh steps under m_SyncRoot in this order, because rules are fetched
        /// for the subscriptions just reloaded and consent is read after them. Notifications are
        /// raised outside the lock. Exceptions are logged and then rethrown.
        /// </summary>
        private void ReloadInner()
        {
            try
            {
                lock (m_SyncRoot)
                {
                    Logger.InfoBeforeCall();
                    ReloadFilterSubscriptions();
                    // Passes the collection that was just refilled, so rule loading works on the
                    // same set.
                    ReloadFilterRules(InstalledFilterSubscriptions);
                    ReloadUserConsent();
                }

                // The property change is raised on the thread pool, so this thread does not wait
                // for UI handlers.
                OnPropertyChangedAsync(nameof(InstalledFilterSubscriptions));
                InvokeFilterSubscriptionStateUpdatedEvent();

                Logger.InfoAfterCall();
            }
            catch (Exception ex)
            {
                Logger.Error("Failed reloading the filters data", ex);
                throw;
            }
        }

        /// <summary>
        /// Fetches before clearing, so a fetch that throws leaves the old contents in place; the
        /// same collection instance is refilled.
        /// </summary>
        private void ReloadFilterSubscriptions()
        {
            var filters = GetInstalledFilterSubscriptions();
            InstalledFilterSubscriptions.Clear();
            InstalledFilterSubscriptions.AddRange(filters);
        }

        public DateTime LastFilterUpdateTime { get; private set; }

        /// <summary>
        /// Asks the service for installed subscriptions of the given types and for the group list,
        /// then converts them; returns an empty list when either answer is null. GetUiFilters
        /// checks each subscription again with IsFilterInstalled.
        /// </summary>
        public List<FilterSubscriptionUI> GetInstalledFilterSubscriptionsFromService(params FilterSubscriptionType[] filterSubscriptionTypes)
        {
            var installedSubscriptions = m_ApiClient.GetInstalledFilterSubscriptions(null, filterSubscriptionTypes);
            var filterSubscriptionGroups = m_ApiClient.GetFilterSubscriptionGroups();

            if (installedSubscriptions == null || filterSubscriptionGroups == null)
            {
                Logger.Info($"{nameof(installedSubscriptions)} or {nameof(filterSubscriptionGroups)} are null");
                return new List<FilterSubscriptionUI>();
            }

            return GetUiFilters(installedSubscriptions, filterSubscriptionGroups, installedOnly: true);
        }

        /// <summary>
        /// Overwrites IsEnabled on freshly fetched subscriptions with any toggle still waiting in
        /// m_ChangedFilterEnabledMap. It runs before the PropertyChanged handler is attached, so
        /// the overwrite is not queued as a new toggle. Pending entries for filters missing from
        /// the list stay in the map.
        /// </summary>
        private void ApplyPendingEnabledStateOverlay(List<FilterSubscriptionUI> filters)
        {
            if (m_ChangedFilterEnabledMap.Count == 0)
            {
                Logger.Verbose($"{nameof(ApplyPendingEnabledStateOverlay)}: no pending changes");
                return;
            }
            foreach (var pendingByType in m_ChangedFilterEnabledMap)
            {
                foreach (var pendingEntry in pendingByType.Value)
                {
                    // Matches on both id and type, so an entry for an id under one type never
                    // changes a filter of the other type.
                    var filter = filters.FirstOrDefault(f => f.FilterId == pendingEntry.Key && f.Type == pendingByType.Key);

                    if (filter is null)
                    {
                        Logger.Verbose($"{nameof(ApplyPendingEnabledStateOverlay)}: filter {pendingByType.Key}/{pendingEntry.Key} not found in the freshly-fetched list");
                        continue;
                    }

                    filter.IsEnabled = pendingEntry.Value;
                }
            }
        }

        /// <summary>
        /// Builds the list a reload installs: fetches every configured type, reapplies pending
        /// toggles, then subscribes each object to the enable handler. The handler is attached last
        /// so that the overlay is not treated as a user toggle.
        /// </summary>
        private List<FilterSubscriptionUI> GetInstalledFilterSubscriptions()
        {
            Logger.Info($"{nameof(GetInstalledFilterSubscriptions)}");

            var result = new List<FilterSubscriptionUI>();

            //get user installed filters
            var installed = GetInstalledFilterSubscriptionsFromService(Sollenix.Commons.Constants.FilterSubscriptionTypes);

            result.AddRange(installed);

            ApplyPendingEnabledStateOverlay(result);

            foreach (var filterSubscription in result)
            {
                filterSubscription.PropertyChanged += InstalledFilterSubscriptionOnPropertyChanged;
            }

            Logger.Info($"{nameof(GetInstalledFilterSubscriptions)} done.");
            return result;
        }

        /// <summary>
        /// Wraps the rule rebuild with timing and swallows any exception after logging it, so a
        /// failing rule fetch does not abort the reload that called it. If the failure comes late,
        /// the collections may already have been replaced with empty ones.
        /// </summary>
        private void ReloadFilterRules(ICollection<FilterSubscriptionUI> installedFilterSubscriptions)
        {
            var sw = new Stopwatch();

            try
            {
                // Nests inside the lock ReloadInner already holds, because locks on the same
                // thread are reentrant.
                lock (m_SyncRoot)
                {
                    sw.Start();

                    Logger.Info($"{nameof(ReloadFilterRules)}");

                    ReloadFilterRulesInner(installedFilterSubscriptions);

                    sw.Stop();

                    Logger.Info($"{nameof(ReloadFilterRules)} done. Time: {sw.ElapsedMilliseconds}ms.");
                }
            }
            catch (Exception ex)
            {
                sw.Stop();
                Logger.Error($"{nameof(ReloadFilterRules)}: failed to reload rules. Reason: {ex}. Time: {sw.ElapsedMilliseconds}ms.");
            }
        }

        /// <summary>
        /// Creates fresh collections, collects each installed subscription's rules into a queue for
        /// its type, and then fills FilterRules and DnsFilterRules from those queues.
        /// </summary>
        private void ReloadFilterRulesInner(ICollection<FilterSubscriptionUI> installedFilterSubscriptions)
        {
            m_FilterRules = new RangeObservableCollection<FilterSubscriptionRuleUI>();
            m_FilterDnsRules = new RangeObservableCollection<FilterSubscriptionRuleUI>();

            // Only Standard and Dns have queues; a subscription of any other type fails the lookup
            // in the per-filter method, where the error is caught and logged.
            Dictionary<FilterSubscriptionType, ConcurrentQueue<FilterSubscriptionRuleUI>> rulesCollections =
                new Dictionary<FilterSubscriptionType, ConcurrentQueue<FilterSubscriptionRuleUI>>
                {
                    { FilterSubscriptionType.Standard, new ConcurrentQueue<FilterSubscriptionRuleUI>() },
                    { FilterSubscriptionType.Dns,  new ConcurrentQueue<FilterSubscriptionRuleUI>() }
                };

            var adBlockingInstalledFilterSubscriptions = installedFilterSubscriptions
                .Where(f => f.Type == FilterSubscriptionType.Standard).Select(f => f.FilterId).ToList();

            Dictionary<FilterSubscriptionType, List<FilterSubscriptionRulesRaw>> filterSubscriptionRulesCollection = new Dictionary<FilterSubscriptionType, List<FilterSubscriptionRulesRaw>>();

            filterSubscriptionRulesCollection[FilterSubscriptionType.Standard] =
                m_ApiClient.GetFilterRulesAsStrings(adBlockingInstalledFilterSubscriptions,
                    FilterSubscriptionType.Standard);

            var dnsInstalledFilterSubscriptions = installedFilterSubscriptions
                .Where(f => f.Type == FilterSubscriptionType.Dns).Select(f => f.FilterId).ToList();

            filterSubscriptionRulesCollection[FilterSubscriptionType.Dns] =
                m_ApiClient.GetFilterRulesAsStrings(dnsInstalledFilterSubscriptions,
                    FilterSubscriptionType.Dns);

            // Rules are requested one subscription at a time, each under that subscription's own
            // lock.
            foreach (var installedFilterSubscription in InstalledFilterSubscriptions)
            {
                ReloadFilterRulesInner(installedFilterSubscription, rulesCollections);
            }

            FilterRules.Clear();
            DnsFilterRules.Clear();

            // ToList copies each queue in enqueue order, so rules keep subscription order and,
            // within a subscription, the order of its lines.
            FilterRules.AddRange(rulesCollections[FilterSubscriptionType.Standard].ToList());
            DnsFilterRules.AddRange(rulesCollections[FilterSubscriptionType.Dns].ToList());
        }

        /// <summary>
        /// Fetches one subscription's rules and disabled list, appends one UI rule per line to the
        /// queue for its type, and updates the subscription's enabled and disabled counts. Missing
        /// data is logged and skipped, and any exception is logged, so the other subscriptions
        /// still load.
        /// </summary>
        private void ReloadFilterRulesInner(FilterSubscriptionUI installedFilterSubscription,
            Dictionary<FilterSubscriptionType, ConcurrentQueue<FilterSubscriptionRuleUI>> rulesCollections)
        {
            try
            {
                var filterSubscriptionType = installedFilterSubscription.Type;

                var filterSubscriptionRules =
                    m_ApiClient.GetFilterSubscriptionRules(installedFilterSubscription.FilterId,
                        filterSubscriptionType);

                lock (installedFilterSubscription)
                {

                    // A null response or a null list means this subscription adds no rules and
                    // keeps its old counts.
                    if (filterSubscriptionRules?.Rules == null || filterSubscriptionRules?.DisabledRules == null)
                    {
                        Logger.Verbose(
                            $"Rules for filter subscription {installedFilterSubscription.FilterId} is null.");
                        return;
                    }

                    GetUpdatedFilterSubscriptionRules(
                        filterSubscriptionRules.Rules, filterSubscriptionRules.DisabledRules,
                        rulesCollections[filterSubscriptionType],
                        installedFilterSubscription.FilterId);

                    // Comment lines starting with '!' are not counted. Example: rules ["!c", "a",
                    // "b"] with disabled ["b"] give 1 enabled and 1 disabled.
                    installedFilterSubscription.SetRulesNumber(
                        filterSubscriptionRules.Rules.Count(rule => !IsComment(rule) && !filterSubscriptionRules.DisabledRules.Contains(rule)),
                        filterSubscriptionRules.DisabledRules.Count(rule => !IsComment(rule)));
                }
            }
            catch (Exception e)
            {
                Logger.Error($"Error while reloading rules for filter {installedFilterSubscription.FilterId}", e);
            }
        }

        /// <summary>
        /// Turns each raw rule into a UI rule whose RuleId is its index in allRules, comments
        /// included, then enqueues it and adds it to the returned list. Disabled state comes from
        /// an exact match on the raw string before normalization, so a rule ending in "\r" matches
        /// only a disabled entry that also ends in "\r".
        /// </summary>
        private List<FilterSubscriptionRuleUI> GetUpdatedFilterSubscriptionRules(
            List<string> allRules, List<string> disabledRules, ConcurrentQueue<FilterSubscriptionRuleUI> rulesCollections,
            int filterId)
        {

            List<FilterSubscriptionRuleUI> rules = new List<FilterSubscriptionRuleUI>();

            for (var i = 0; i < allRules.Count; i++)
            {
                var filterRule = allRules[i];
                bool disabled = disabledRules.Contains(filterRule);

                var rule = new FilterSubscriptionRuleUI
                {
                    FilterId = filterId,
                    RuleText = NormalizeRuleText(filterRule),
                    IsEnabled = !disabled,
                    RuleId = i
                };

                rulesCollections.Enqueue(rule);
                rules.Add(rule);
            }

            return rules;
        }

        /// <summary>
        /// Trims only leading and trailing CR and LF and keeps spaces and tabs; for example, "\r\n
        /// a \n" becomes " a ".
        /// </summary>
        private string NormalizeRuleText(string filterRule)
        {
            return filterRule.Trim('\r', '\n');
        }
        
        /// <summary>
        /// A rule is a comment when its first character is '!'; null and empty strings are not
        /// comments.
        /// </summary>
        private static bool IsComment(string filterRule)
        {
            return !string.IsNullOrEmpty(filterRule) && filterRule[0] == '!';
        }

        /// <summary>
        /// Hands the export to the service; no local state changes, so nothing is reloaded.
        /// </summary>
        public void ExportUserFilter(string filePath, int userFilterId, FilterSubscriptionType filterType)
        {
            Logger.Info($"Started exporting user rules to {filePath}. User filter: {userFilterId}");

            m_ApiClient.ExportUserFilter(filePath, userFilterId, filterType);

            Logger.Info($"{nameof(ExportUserFilter)} done.");
        }

        /// <summary>
        /// Imports through the service, rebuilds the rule collections on the calling thread, then
        /// raises the change for the given type's collection only.
        /// </summary>
        public void ImportUserFilter(string filePath, int userFilterId, FilterSubscriptionType filterType)
        {
            Logger.Info($"Started importing user rules from {filePath} to user filter {userFilterId}");

            m_ApiClient.ImportUserFilter(filePath, userFilterId, filterType);
            // Normally after importing there should be recalculated filter rules number
            // After that FilterIcon will be updated.
            ReloadFilterRules(InstalledFilterSubscriptions);

            // Any type other than Standard is reported as DnsFilterRules.
            var property = filterType == FilterSubscriptionType.Standard
                ? nameof(FilterRules)
                : nameof(DnsFilterRules);


            OnPropertyChangedAsync(property);

            Logger.Info($"{nameof(ImportUserFilter)} done.");
        }

        /// <summary>
        /// Sends the rules to the service under m_SyncRoot and raises UserRulesUpdated when the id
        /// is a user filter; the local rule collections are not rebuilt here.
        /// </summary>
        public void AddUserFilterRules(List<string> rules, int userFilterId, FilterSubscriptionType filterType)
        {
            lock (m_SyncRoot)
            {
                Logger.Info($"Adding {rules.Count} rules to user filter {userFilterId}: " +
                            $"rules are: \n{string.Join("\n", rules)}");
                m_ApiClient.AddUserFilterRules(rules, userFilterId, filterType);
                InvokeUserRulesUpdatedEvent(userFilterId, filterType);

                Logger.InfoAfterCall();
            }
        }

        /// <summary>
        /// Same pattern as AddUserFilterRules: one service call plus the user-rules event, both
        /// under m_SyncRoot.
        /// </summary>
        public void UpdateUserFilterRuleText(long ruleId, string newRuleText, int userFilterId, FilterSubscriptionType filterType)
        {
            lock (m_SyncRoot)
            {
                Logger.Info($"Updating rule text: {ruleId}, {newRuleText}, {userFilterId}");
                m_ApiClient.UpdateUserFilterRuleText(ruleId, newRuleText, userFilterId, filterType);
                InvokeUserRulesUpdatedEvent(userFilterId, filterType);

                Logger.InfoAfterCall();
            }
        }



        /// <summary>
        /// Removes rules by id; the ids are logged one per line before the service call.
        /// </summary>
        public void RemoveUserFilterRules(List<long> ruleIds, int userFilterId, FilterSubscriptionType filterType)
        {
            lock (m_SyncRoot)
            {
                Logger.Info($"Removing {ruleIds.Count} rules from the user filter {userFilterId}: " +
                            $"rules are: \n{string.Join("\n", ruleIds)}");
                m_ApiClient.RemoveUserFilterRules(ruleIds, userFilterId, filterType);
                InvokeUserRulesUpdatedEvent(userFilterId, filterType);

                Logger.InfoAfterCall();
            }
        }

        /// <summary>
        /// Unlike the other user-rule edits, this raises no UserRulesUpdated event; the Reload
        /// queued on the pool refreshes everything once the lock is released.
        /// </summary>
        public void ClearUserFilter(int userFilterId, FilterSubscriptionType filterType)
        {
            lock (m_SyncRoot)
            {
                Logger.InfoBeforeCall();
                m_ApiClient.ClearUserFilterRules(userFilterId, filterType);
                //spawn a new thread to do smth very quick so the UI won't freeze.
                FastThreadPool.SubmitTask(Reload);
                Logger.InfoAfterCall();
            }
        }

        /// <summary>
        /// Not locked, unlike the user-rule edits; a null id list is passed to the service
        /// unchanged and is only left out of the log.
        /// </summary>
        public void EnableFilterRules(int filterId, List<long> rulesIds, FilterSubscriptionType filterType)
        {
            if (rulesIds != null)
            {
                Logger.Info($"Enabling {rulesIds.Count} rules to user filter {filterId}: " +
                            $"rules are: \n{string.Join("\n", rulesIds)}");
            }

            m_ApiClient.EnableFilterRules(filterId, rulesIds, filterType);
            InvokeUserRulesUpdatedEvent(filterId, filterType);

            Logger.InfoAfterCall();
        }

        /// <summary>
        /// The log shows only non-negative ids, but the whole list, negatives included, goes to the
        /// service.
        /// </summary>
        public void DisableFilterRules(int filterId, List<long> rulesIds, FilterSubscriptionType filterType)
        {
            if (rulesIds != null)
            {
                Logger.Info($"Disabling {rulesIds.Count} rules to user filter {filterId}: " +
                            $"rules are: \n{string.Join("\n", rulesIds.Where(x=> x >= 0))}");
            }

            m_ApiClient.DisableFilterRules(filterId, rulesIds, filterType);
            InvokeUserRulesUpdatedEvent(filterId, filterType);

            Logger.InfoAfterCall();
        }

        /// <summary>
        /// Adjusts the cached counts locally without asking the service: disabling moves
        /// rulesIds.Count from enabled to disabled, and enabling does the reverse. Example: 10
        /// enabled and 2 disabled, after disabling 3 ids, become 7 and 5. A null id list counts as
        /// zero.
        /// </summary>
        private void UpdateUserRulesCount(int filterId, List<long> rulesIds, FilterSubscriptionType filterType,
            bool isDisabledOperation)
        {
            if (m_InstalledFilterSubscriptions == null)
            {
                Logger.Verbose($"{nameof(m_InstalledFilterSubscriptions)} is null");
                return;
            }

            var filterSubscriptionUi =
                m_InstalledFilterSubscriptions.FirstOrDefault(it => it.FilterId == filterId && it.Type == filterType);

            if (filterSubscriptionUi == null)
            {
                Logger.Warn($"There is no user filter with id {filterId}");
                return;
            }

            if (rulesIds == null)
            {
                Logger.Verbose($"{nameof(rulesIds)} is null for filter subscription {filterId}");
                rulesIds = new List<long>();
            }

            var updatedItemsCount = rulesIds.Count;
            int newEnabledRulesNumber = isDisabledOperation
                ? filterSubscriptionUi.EnabledRulesNumber - updatedItemsCount
                : filterSubscriptionUi.EnabledRulesNumber + updatedItemsCount;
            int newDisabledRulesNumber = isDisabledOperation
                ? filterSubscriptionUi.DisabledRulesNumber + updatedItemsCount
                : filterSubscriptionUi.DisabledRulesNumber - updatedItemsCount;

            filterSubscriptionUi.SetRulesNumber(newEnabledRulesNumber, newDisabledRulesNumber);
        }

        /// <summary>
        /// Converts the sciter-side rule set and saves it on the thread pool, then rebuilds the
        /// rules and raises the three property changes on the UI thread; the method returns before
        /// the save completes.
        /// </summary>
        [TempWorkaround("Remove when there is crud operations for rules are declared in protobuf\n        https://tracker.example/browse/AG-20679")]
        public void SaveUserRules(FilterRules filterRules)
        {
            Logger.InfoBeforeCall();
            
            FastThreadPool.SubmitTask(() =>
            {
                var interopRules = SciterConversionHelper.FromSciter<FilterRules, FilterSubscriptionRules>(filterRules);

                m_ApiClient.SaveUserRules(interopRules);
                ReloadFilterRules(InstalledFilterSubscriptions);
                // These notifications go through RunOnUiThread rather than OnPropertyChangedAsync,
                // so listeners run on the UI thread.
                WpfUtils.RunOnUiThread(() =>
                {
                    OnPropertyChanged(nameof(InstalledFilterSubscriptions));
                    OnPropertyChanged(nameof(FilterRules));
                    OnPropertyChanged(nameof(DnsFilterRules));
                });
            });
            Logger.InfoAfterCall();
        }

        /// <summary>
        /// Imports into the filter with id RustConstants.UserFilterId and reads that filter's rules
        /// back on the calling thread for the return value; the collection rebuild runs later on
        /// the thread pool. The returned rules reflect the import even if FilterRules or
        /// DnsFilterRules have not been rebuilt yet.
        /// </summary>
        public FilterRules ImportUserRules(string path, FilterSubscriptionType filterSubscriptionType)
        {
            Logger.InfoBeforeCall();
            var userFilterId = RustConstants.UserFilterId;
            m_ApiClient.ImportUserFilter(path, userFilterId, filterSubscriptionType);

            var rules = SciterConversionHelper.ToSciter<FilterSubscriptionRules, FilterRules>(
                m_ApiClient.GetFilterSubscriptionRules(userFilterId, filterSubscriptionType));

            FastThreadPool.SubmitTask(() =>
            {
                ReloadFilterRules(InstalledFilterSubscriptions);
                WpfUtils.RunOnUiThread(() =>
                {
                    // Standard raises FilterRules and returns; any other type raises
                    // DnsFilterRules.
                    if (filterSubscriptionType == FilterSubscriptionType.Standard)
                    {
                        OnPropertyChanged(nameof(FilterRules));
                        return;
                    }

                    OnPropertyChanged(nameof(DnsFilterRules));
                });
            });

            Logger.InfoAfterCall();

            return rules;
        }

        /// <summary>
        /// Limits service metadata reloads to one per 10 minutes of DateTimeUtils.Now. The
        /// timestamp is set only after the service call returns, so a call that throws does not
        /// start the window.
        /// </summary>
        public void ReloadMetaData()
        {
            Logger.InfoBeforeCall();

            if (DateTimeUtils.Now - m_LastMetadataReloadTime < TimeSpan.FromMinutes(MIN_RELOAD_METADATA_TIME_MIN))
            {
                Logger.Info("Previous ReloadMetaData call was executed less than 10 minutes ago. Skipping this one.");
                return;
            }

            m_ApiClient.ReloadMetaData();
            m_LastMetadataReloadTime = DateTimeUtils.Now;

            // Other components learn of the refresh through this hub message, which is published
            // asynchronously.
            m_Hub.PublishAsync(new ClientReloadFiltersMetadataMessage());

            Logger.InfoAfterCall();
        }

        /// <summary>
        /// Replaces the cached consent list with a fresh fetch; NeedConsent reads this cache.
        /// </summary>
        public void ReloadUserConsent()
        {
            m_FilterUserConsents = GetFilterUserConsents();
        }

        /// <summary>
        /// Records the user's answer for the given filters. It detaches their enable handler, sets
        /// IsEnabled, sends consent items to the service and refreshes the cache. It then pushes
        /// the state change, sets the matching installed objects and reattaches the handler. While
        /// detached, these IsEnabled writes do not re-enter the consent check or queue a second
        /// update.
        /// </summary>
        public void ApplyConsent(List<FilterSubscriptionUI> filters, bool isConsentGranted)
        {
            lock (m_SyncRoot)
            {
                var filterUserConsentItems = new List<FilterUserConsent>();

                // A local map, not m_ChangedFilterEnabledMap: these changes are pushed straight
                // away instead of through the deferred batch.
                var pendingChanges = new Dictionary<FilterSubscriptionType, Dictionary<int, bool>>();

                var filtersIdToUpdate = new HashSet<int>();
                foreach (var selectedFilter in filters)
                {
                    selectedFilter.PropertyChanged -= InstalledFilterSubscriptionOnPropertyChanged;
                }

                foreach (var selectedFilter in filters)
                {
                    selectedFilter.IsEnabled = isConsentGranted;
                    // Consent items are tagged Standard, whatever the filter's own type is.
                    filterUserConsentItems.Add(new FilterUserConsent()
                    {
                        FilterId = selectedFilter.FilterId,
                        IsUserAgreed = isConsentGranted,
                        FilterSubscriptionType = FilterSubscriptionType.Standard,
                    });

                    filtersIdToUpdate.Add(selectedFilter.FilterId);
                    AddValueToFilterChangedMap(pendingChanges, selectedFilter.Type, selectedFilter.FilterId, isConsentGranted);
                }

                SetFilterUserConsents(filterUserConsentItems);
                // The cache is refreshed right after saving, so NeedConsent sees the new answers
                // once the handlers are reattached.
                ReloadUserConsent();

                // first update state of filters in this dispatcher's iteration
                UpdateFilterSubscriptionStateInner(pendingChanges);

                // then change the values of the filters that just have been updated
                foreach (var filterSubscriptionUi in InstalledFilterSubscriptions.Where(a => filtersIdToUpdate.Contains(a.FilterId)))
                {
                    filterSubscriptionUi.IsEnabled = isConsentGranted;
                }


                foreach (var selectedFilter in filters)
                {
                    selectedFilter.PropertyChanged += InstalledFilterSubscriptionOnPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Reads the group id through FilterSubscriptionGroup, so that property must be set.
        /// </summary>
        public bool NeedConsent(FilterSubscriptionUI filter)
        {
            return NeedConsent(filter.FilterId, filter.FilterSubscriptionGroup.GroupId, filter.Type);
        }

        /// <summary>
        /// Consent can be needed only if the cache is loaded, the group id is 4, the type is
        /// Standard and annoyance blocking is not switched off (missing settings count as on). Then
        /// a stored record with the same id and type decides, and with no record consent is needed.
        /// Example: group 4, Standard, and a record with IsUserAgreed false give true.
        /// </summary>
        private bool NeedConsent(int filterId, int filterGroupId, FilterSubscriptionType filterType)
        {
            if (m_FilterUserConsents == null)
            {
                return false;
            }

            if (filterGroupId != 4 ||
                filterType != FilterSubscriptionType.Standard)
            {
                return false;
            }

            var protSettings = m_ProtectionSettingsStorage.GetValue();
            if (protSettings != null && !protSettings.IsAnnoyancesBlockingEnabled)
            {
                return false;
            }

            foreach (var userConsent in m_FilterUserConsents)
            {
                if (userConsent.FilterId == filterId && userConsent.FilterSubscriptionType == filterType)
                {
                    return !userConsent.IsUserAgreed;
                }
            }

            return true;
        }

        /// <summary>
        /// Same check, for a filter described by its installation info rather than by an installed
        /// subscription object.
        /// </summary>
        public bool CheckConsent(FilterInstallationInfoUI filterInstallation)
        {
            return NeedConsent(filterInstallation.FilterId,
                filterInstallation.FilterSubscriptionGroup.GroupId, filterInstallation.Type);
        }

        /// <summary>
        /// The lock covers only reading the reference; enumerating or changing the returned
        /// collection happens outside it.
        /// </summary>
        public RangeObservableCollection<FilterSubscriptionUI> InstalledFilterSubscriptions
        {
            get
            {
                lock (m_SyncRoot)
                {
                    return m_InstalledFilterSubscriptions;
                }
            }
        }

        /// <summary>
        /// Fetches every known subscription, installed or not, and converts each one; GetUiFilters
        /// asks the service per filter whether it is installed and enabled, so the cost grows with
        /// the catalog.
        /// </summary>
        public List<FilterSubscriptionUI> GetAllFilterSubscriptions()
        {
            Logger.InfoBeforeCall();

            var filterSubscriptions = m_ApiClient.GetAllFilterSubscriptions();
            if (filterSubscriptions == null)
            {
                Logger.Warn($"{nameof(filterSubscriptions)} is null");
                return new List<FilterSubscriptionUI>();
            }

            var filterSubscriptionGroups = m_ApiClient.GetFilterSubscriptionGroups();
            var result = GetUiFilters(filterSubscriptions, filterSubscriptionGroups, installedOnly: false);

            Logger.InfoAfterCall();

            return result;
        }

        /// <summary>
        /// Narrows the service catalog to Standard subscriptions whose ids are listed and converts
        /// each to the sciter annoyances model; ids not in the catalog are simply absent from the
        /// result.
        /// </summary>
        public List<AnnoyancesFilter> GetAnnoyancesFiltersById(List<int> filtersIds)
        {
            return m_ApiClient.GetAllFilterSubscriptions()
                .Where(filter => filtersIds.Contains(filter.FilterId)
                                 && filter.FilterType == FilterSubscriptionType.Standard)
                .Select(SciterConversionHelper.ToSciter<FilterSubscription, AnnoyancesFilter>)
                .ToList();
        }

        /// <summary>
        /// Reads the local installed collection, so the result reflects the last reload and not the
        /// service; the type is not checked.
        /// </summary>
        public List<FilterSubscriptionUI> GetEnabledFiltersById(List<int> filtersIds)
        {
            return InstalledFilterSubscriptions
                .Where(filter => filtersIds.Contains(filter.FilterId) && filter.IsEnabled)
                .ToList();
        }

        /// <summary>
        /// Returns true when the filter has no entry in consents or its entry is false.
        /// </summary>
        private static bool IsConsentGiven(Dictionary<int, bool> consents, FilterSubscription filter)
        {
            return !consents.ContainsKey(filter.FilterId) || !consents[filter.FilterId];
        }

        public List<FilterUserConsent> GetFilterUserConsents()
        {
            Logger.InfoBeforeCall();
            var result = m_ApiClient.GetFilterUserConsentItems();
            Logger.InfoAfterCall();

            return result;
        }

        public void SetFilterUserConsents(List<FilterUserConsent> filterUserConsentItems)
        {
            Logger.InfoBeforeCall();
            m_ApiClient.SetFilterUserConsent(filterUserConsentItems);
            Logger.InfoAfterCall();
        }

        public FilterSubscriptionMetaSet GetSubscriptionMetaSet(string installPath)
        {
            Logger.Info("Getting subscriptions meta set.");

            var subscriptionsMetaSet = m_ApiClient.GetSubscriptionsMetaSet(installPath);

            Logger.Info("Getting subscriptions meta set done.");

            return subscriptionsMetaSet;
        }


        /// <summary>
        /// Single-id shortcut for InstallFilterSubscriptions.
        /// </summary>
        public void InstallFilterSubscription(int filterId, FilterSubscriptionType type, bool isUserConsentNecessary)
        {
            InstallFilterSubscriptions(new List<int> { filterId }, type, isUserConsentNecessary);
        }

        /// <summary>
        /// Resolves ids against the full catalog, skips unknown and already installed ones, and
        /// sends the rest in one service call; Reload runs in finally, so a failed install still
        /// refreshes. Example: ids [1, 2, 3], where 2 is installed and 3 is unknown, send [1]. An
        /// empty remainder is still sent.
        /// </summary>
        public void InstallFilterSubscriptions(List<int> filterIds, FilterSubscriptionType type,
            bool isUserConsentNecessary)
        {
            Logger.Info($"Installing filter subscriptions.");

            var subscriptions = GetAllFilterSubscriptions();
            var idsToInstall = new List<int>();

            try
            {
                foreach (var id in filterIds)
                {
                    Logger.Verbose($"Installing filter subscription - {id}");

                    var filterToInstall = subscriptions.FirstOrDefault(filter => filter.FilterId == id && filter.Type == type);

                    if (filterToInstall == null)
                    {
                        Logger.Verbose($"Failed to find filter {id}");
                        continue;
                    }

                    var installedFilter = InstalledFilterSubscriptions.FirstOrDefault(filter => filter.FilterId == filterToInstall.FilterId && filter.Type == type);

                    if (installedFilter != null)
                    {
                        Logger.Verbose($"Filter {id} already installed");
                        continue;
                    }

                    // Sets the flag only on this local catalog object, which is discarded after
                    // the loop; the service call decides the real state.
                    filterToInstall.IsEnabled = true;

                    idsToInstall.Add(id);

                    Logger.Info($"Filter is added to installation pending list {id}");
                }

                m_ApiClient.InstallFilterSubscription(idsToInstall, type, isUserConsentNecessary);
            }
            catch (Exception ex)
            {
                Logger.Error($"Failed to install filters. Reason: {ex}");
                throw;
            }
            finally
            {
                Reload();
            }

            Logger.Info($"Filter subscriptions installed.");
        }

        /// <summary>
        /// Pushes each pending entry to the service for filters present in the installed
        /// collection, using the filter's current IsTrusted; entries for filters that are not
        /// installed are skipped without logging. It iterates a copy of each inner dictionary. With
        /// reload true, each update calls Reload, and the throttle merges those calls.
        /// </summary>
        private void UpdateFilterSubscriptionStateInner(Dictionary<FilterSubscriptionType, Dictionary<int, bool>> changedFilterSubscriptions, bool installIfMissing = false, bool reload = true)
        {
            foreach (var filterSubscriptions in changedFilterSubscriptions)
            {
                var filterSubscriptionsCopy = new Dictionary<int, bool>(filterSubscriptions.Value);
                foreach (var filterConfig in filterSubscriptionsCopy)
                {
                    var filter = InstalledFilterSubscriptions
                        .FirstOrDefault(f =>
                            f.FilterId == filterConfig.Key
                            && f.Type == filterSubscriptions.Key);

                    if (filter != null)
                    {
                        Logger.Info($"Updating state of filter subscription {filter.FilterId}: new state - {filterConfig.Value}, IsEnabled - {filter.IsEnabled}");
                        UpdateFilterSubscriptionState(
                            filter.FilterId,
                            filterConfig.Value,
                            filter.IsTrusted,
                            installIfMissing,
                            filterSubscriptions.Key,
                            reload);
                    }
                }
            }
            Logger.Info($"Updating state of filter subscription done: ${string.Join(";", changedFilterSubscriptions)}");
        }

		/// <summary>
		/// Called for a user toggle. Records the new state in the pending map. If an equal instance
		/// is not in the collection, it finds the installed one with the same id and type and
		/// copies the state onto it with its handler detached. It then queues a batch that
		/// ThreadingUtils.Defer runs after one second under this method's name.
		/// </summary>
		public void UpdateFilterSubscriptionState(FilterSubscriptionUI filterSubscription, bool installIfMissing = false,  bool reload = true)
        {
            lock (m_SyncRoot)
            {
                AddValueToFilterChangedMap(m_ChangedFilterEnabledMap, filterSubscription.Type, filterSubscription.FilterId, filterSubscription.IsEnabled);
                
                // The OR keeps a reload request from an earlier queued call, even when this call
                // passes false.
                m_PendingReload |= reload;

                // Contains uses the collection's equality; for an object from another list, the
                // installed twin is found by id and type instead.
                if (!m_InstalledFilterSubscriptions.Contains(filterSubscription))
                {
                    var existingFilterSubscription =
                        m_InstalledFilterSubscriptions.FirstOrDefault(f =>
                            f.FilterId == filterSubscription.FilterId && f.Type == filterSubscription.Type);
                    if (existingFilterSubscription != null && existingFilterSubscription.IsEnabled != filterSubscription.IsEnabled)
                    {
                        existingFilterSubscription.PropertyChanged -= InstalledFilterSubscriptionOnPropertyChanged;
                        existingFilterSubscription.IsEnabled = filterSubscription.IsEnabled;
                        existingFilterSubscription.PropertyChanged += InstalledFilterSubscriptionOnPropertyChanged;
                    }
                }
            }

            //throttle actual updating 'cause there may be a lot of requests to update state the same time
            ThreadingUtils.Defer(() =>
            {
                Dictionary<FilterSubscriptionType, Dictionary<int, bool>> snapshot;
                bool sendReload;
                lock (m_SyncRoot)
                {
                    // A deep copy, so the push works on fixed data outside the lock while new
                    // toggles keep landing in the map.
                    snapshot = m_ChangedFilterEnabledMap.ToDictionary(kv => kv.Key, kv => new Dictionary<int, bool>(kv.Value));
                    sendReload = m_PendingReload;
                    m_PendingReload = false;
                }

                Logger.Info($"Updating state of filter subscription {filterSubscription.FilterId} -- after thread deferring");
                UpdateFilterSubscriptionStateInner(snapshot, false, sendReload);

                lock (m_SyncRoot)
                {
                    // Only entries whose value still equals the snapshot are removed. Example: the
                    // snapshot holds id 7 as true, then the user sets it to false; the map keeps 7
                    // as false for the next batch.
                    RemoveProcessedEntriesFromMap(m_ChangedFilterEnabledMap, snapshot);
                }
            }, nameof(UpdateFilterSubscriptionState),
                TimeSpan.FromSeconds(1));

            // Raised right away, before the deferred push has reached the service.
            InvokeFilterSubscriptionStateUpdatedEvent();
        }

        /// <summary>
        /// Copies the values first, then on the thread pool sets IsTrusted on the installed twin
        /// and pushes the enabled and trusted state without a reload; failures are only logged.
        /// Null input is ignored with a warning.
        /// </summary>
        public void UpdateFilterSubscriptionTrustedState(FilterSubscriptionUI filterSubscription)
        {
            if (filterSubscription == null)
            {
                Logger.Warn($"{nameof(UpdateFilterSubscriptionTrustedState)}: {nameof(filterSubscription)} is null.");
                return;
            }

            var filterId = filterSubscription.FilterId;
            var type = filterSubscription.Type;
            var isTrusted = filterSubscription.IsTrusted;
            var isEnabled = filterSubscription.IsEnabled;

            FastThreadPool.SubmitTask(() =>
            {
                try
                {
                    lock (m_SyncRoot)
                    {
                        var filter = m_InstalledFilterSubscriptions.FirstOrDefault(f =>
                            f.FilterId == filterId && f.Type == type);

                        if (filter != null && filter.IsTrusted != isTrusted)
                        {
                            // Setting IsTrusted does not trigger the enable handler, which reacts
                            // only to IsEnabled.
                            filter.IsTrusted = isTrusted;
                        }
                    }

                    UpdateFilterSubscriptionState(filterId, isEnabled, isTrusted, false, type, reload: false);
                }
                catch (Exception e)
                {
                    Logger.Error($"{nameof(UpdateFilterSubscriptionTrustedState)}: failed to update trust state for filter {filterId}.", e);
                }
            });
        }

        /// <summary>
        /// Creates the inner dictionary on first use; a later value for the same type and id
        /// replaces the earlier one, so only the last requested state is sent.
        /// </summary>
        private void AddValueToFilterChangedMap(Dictionary<FilterSubscriptionType, Dictionary<int, bool>> filtersChangedMap,
            FilterSubscriptionType subscriptionType, int id, bool isEnabled)
        {
            if (!filtersChangedMap.ContainsKey(subscriptionType))
            {
                filtersChangedMap[subscriptionType] = new Dictionary<int, bool>();
            }

            filtersChangedMap[subscriptionType][id] = isEnabled;
        }

        /// <summary>
        /// Removes an entry only while the map still holds the same value as the snapshot, and
        /// drops a type whose inner map has become empty; types and ids missing from the map are
        /// skipped.
        /// </summary>
        private static void RemoveProcessedEntriesFromMap(
            Dictionary<FilterSubscriptionType, Dictionary<int, bool>> map,
            Dictionary<FilterSubscriptionType, Dictionary<int, bool>> processedSnapshot)
        {
            foreach (var kv in processedSnapshot)
            {
                if (!map.TryGetValue(kv.Key, out var innerMap))
                {
                    continue;
                }

                foreach (var entry in kv.Value)
                {
                    if (innerMap.TryGetValue(entry.Key, out var current) && current == entry.Value)
                    {
                        innerMap.Remove(entry.Key);
                    }
                }

                if (innerMap.Count == 0)
                {
                    map.Remove(kv.Key);
                }
            }
        }

        public void UpdateFilterSubscriptionState(int filterId, bool enabled, bool? trusted, bool installIfMissing, FilterSubscriptionType type, bool reload = true)
        {
            UpdateFilterSubscriptionState(new List<int> { filterId }, enabled, trusted, installIfMissing, type, reload);
        }

        /// <summary>
        /// Sends one state update for all ids, and trusted may be null. With reload true a
        /// throttled Reload follows, so several calls in a row lead to one refresh.
        /// </summary>
        public void UpdateFilterSubscriptionState(List<int> filtersIds, bool enabled, bool? trusted, bool installIfMissing, FilterSubscriptionType type, bool reload = true)
        {
            Logger.InfoBeforeCall();

            m_ApiClient.UpdateFilterSubscriptionState(filtersIds, enabled, trusted, installIfMissing, type);
            if (reload)
            {
                Reload();
            }
        }

        /// <summary>
        /// Any failure, including one from the reload, is replaced by a generic exception with a
        /// localized message, and the original exception is not attached to it.
        /// </summary>
        public void InstallCustomFilter(FilterSubscriptionMetaSet subscriptionMetaSet,
            FilterSubscriptionType type)
        {
            try
            {
                Logger.Info($"Installing custom filter subscription for {subscriptionMetaSet}.");
                m_ApiClient.InstallCustomFilter(subscriptionMetaSet, type);
                Reload();
                Logger.Info($"Custom filter subscription is installed.");
            }
            catch (Exception)
            {
                throw new Exception(Resources.InstallCustomFilterDialogErrorWhileInstalling);
            }
        }

        /// <summary>
        /// Rejects a name that any installed subscription of any type already uses, compared with
        /// ordinary case-sensitive string equality. That exception is rethrown as is, and every
        /// other failure becomes the generic localized one.
        /// </summary>
        public void InstallCustomUserFilter(string filterName, string filterDescription,
            FilterSubscriptionType type)
        {
            try
            {
                Logger.Info($"Installing custom user filter subscription with name: {filterName}; {filterDescription}");
                if (m_InstalledFilterSubscriptions.Any(s=>s.Name == filterName))
                {
                    throw new CustomFilterNameExistsException(Resources.CustomFilterNameIsAlreadyTaken);
                }
                m_ApiClient.InstallCustomUserFilter(filterName, filterDescription, type);
                Reload();
                Logger.Info($"Custom user filter subscription is installed.");
            }
            catch (CustomFilterNameExistsException)
            {
                throw;
            } 
            catch (Exception)
            {
                throw new Exception(Resources.InstallCustomFilterDialogErrorWhileInstalling);
            }
        }

        /// <summary>
        /// Removes the filter on the service first, unregisters its localized name only if the
        /// service reports it as no longer installed, then drops the object locally. The handler is
        /// detached before IsEnabled is set to false, so that write does not queue a state update
        /// for a removed filter.
        /// </summary>
        public void RemoveFilterSubscription(FilterSubscriptionUI filterSubscription, FilterSubscriptionType type)
        {
            Logger.Info($"Removing filter subscription");
            m_ApiClient.RemoveFilterSubscription(filterSubscription.FilterId, type);

            if (!m_ApiClient.IsFilterInstalled(filterSubscription.FilterId, type))
            {
                Sollenix.Commons.Localization.LocalizationHelper.UnregisterFilter(filterSubscription.FilterId, type);
            }

            lock (m_SyncRoot)
            {
                // Remove matches by the type's equality; if nothing matches, the local list stays
                // as it is until the next reload.
                InstalledFilterSubscriptions.Remove(filterSubscription);
                OnPropertyChangedAsync(nameof(InstalledFilterSubscriptions));
                filterSubscription.PropertyChanged -= InstalledFilterSubscriptionOnPropertyChanged;
                filterSubscription.IsEnabled = false;
            }

            InvokeFilterSubscriptionStateUpdatedEvent();
            Logger.Info($"Removing filter subscription done.");
        }

        /// <summary>
        /// Asks the service to check for updates, forcing the check when the developer config says
        /// so, converts the results and schedules a reload.
        /// </summary>
        public List<UpdateResult<FilterSubscriptionUI>> CheckForUpdates()
        {
            var isFilterUpdateForced = DeveloperConfigUtils.IsFilterUpdateForced;
            var updatedFilters = m_ApiClient.CheckForFilterSubscriptionsUpdate(isFilterUpdateForced);
            var results = ConvertResultsToFilterSubscriptionUi(updatedFilters);
            
            Reload();

            return results;
        }

        /// <summary>
        /// Fetches the groups once and converts each result item with enabled and installed both
        /// passed as true, keeping its update status.
        /// </summary>
        private List<UpdateResult<FilterSubscriptionUI>> ConvertResultsToFilterSubscriptionUi(List<UpdateResult<FilterSubscription>> updatedFilters)
        {
            var filterSubscriptionGroups = m_ApiClient.GetFilterSubscriptionGroups();
            var result = new List<UpdateResult<FilterSubscriptionUI>>();

            foreach (var updatedFilter in updatedFilters)
            {
                var filter = new UpdateResult<FilterSubscriptionUI>(updatedFilter.ResultItem.ToFilterSubscriptionUi(filterSubscriptionGroups, true, true),
                    updatedFilter.EntityUpdateStatus);
                result.Add(filter);
            }

            return result;
        }


        /// <summary>
        /// Applies first-run wizard choices. Standard also gets catalog filters matching keyboard
        /// layout languages that are not enabled; these ids are collected before any choice is
        /// applied. DNS gets only the wizard choices.
        /// </summary>
        public void ApplyFilterStatusesFromWizard(
            Dictionary<int, bool?> adfilterStatuses
            , Dictionary<int, bool?> dnsFiltersStatuses
        )
        {
            var adFiltersLocaleIds = GetLocaleFilterIdsToInstall();
            this.ApplyFilterStatusesInner(adfilterStatuses, FilterSubscriptionType.Standard, adFiltersLocaleIds);
            this.ApplyFilterStatusesInner(dnsFiltersStatuses, FilterSubscriptionType.Dns);
        }

        public FilterSubscriptionRules GetFilterSubscriptionRules(int filterId, FilterSubscriptionType filterType)
        {
            return m_ApiClient.GetFilterSubscriptionRules(filterId, filterType);
        }

        /// <summary>
        /// Installs the wizard ids, plus alwaysInstallIds when given, with consent required;
        /// InstallFilterSubscriptions skips ids that are already installed.
        /// </summary>
        private void ApplyFilterStatusesInner(
            Dictionary<int, bool?> filterStatuses,
            FilterSubscriptionType type,
            List<int> alwaysInstallIds = null)
        {
            var idsToInstall = GetFilterIdsToInstallFromWizard(filterStatuses);
            if (alwaysInstallIds != null)
            {
                idsToInstall.AddRange(alwaysInstallIds);
            }

            this.InstallFilterSubscriptions(idsToInstall, type, true);
        }

        /// <summary>
        /// For each choice that has a value, an installed filter with that id gets IsEnabled set
        /// with its handler detached, so no consent check or queued update follows. A missing
        /// filter is returned for install only when the choice is true, and null choices are
        /// ignored. Example: {1: true, installed; 2: true, missing; 3: false, missing; 4: null}
        /// returns [2].
        /// </summary>
        private List<int> GetFilterIdsToInstallFromWizard(Dictionary<int, bool?> filterStatuses)
        {
            var idsToInstall = new List<int>();
            var filters = new List<FilterSubscriptionUI>();

            foreach (var adStatus in filterStatuses)
            {
                if (adStatus.Value.HasValue)
                {
                    var filterId = adStatus.Key;
                    bool enabled = adStatus.Value.Value;

                    // Matches by id only, across both subscription types.
                    var installedFilter = InstalledFilterSubscriptions.FirstOrDefault(filter => filter.FilterId == filterId);
                    if (installedFilter != null)
                    {
                        filters.Add(installedFilter);
                        installedFilter.PropertyChanged -= InstalledFilterSubscriptionOnPropertyChanged;
                        installedFilter.IsEnabled = enabled;
                    }
                    else if (enabled)
                    {
                        idsToInstall.Add(filterId);
                    }
                }
            }

            // Handlers are reattached only after all the changes above are made.
            foreach (var filter in filters)
            {
                filter.PropertyChanged += InstalledFilterSubscriptionOnPropertyChanged;
            }

            return idsToInstall;
        }

        /// <summary>
        /// For each keyboard layout culture, collects catalog filters whose Languages contain its
        /// two-letter code and that are not enabled; a filter matching several layouts is added
        /// once per layout. Null layouts give an empty list.
        /// </summary>
        private List<int> GetLocaleFilterIdsToInstall()
        {
            var idsToInstall = new List<int>();
            var currentLocales = Sollenix.Commons.Culture.Localization.GetLayoutsFromKeyboard();

            if (currentLocales == null)
            {
                return idsToInstall;
            }

            var subscriptions = GetAllFilterSubscriptions();

            foreach (var currentLocale in currentLocales)
            {
                var filterIds = subscriptions
                    .Where(subscription => subscription.Languages != null
                                           && subscription.Languages.Contains(currentLocale.TwoLetterISOLanguageName)
                                           && !subscription.IsEnabled)
                    .Select(subscription => subscription.FilterId)
                    .ToList();

                if (filterIds.Any())
                {
                    idsToInstall.AddRange(filterIds);
                }
            }

            return idsToInstall;
        }

        /// <summary>
        /// The setter raises its notification on the thread pool.
        /// </summary>
        public bool IsUpdateInProcess
        {
            get { return m_IsUpdateInProcess; }
            private set
            {
                m_IsUpdateInProcess = value;
                OnPropertyChangedAsync(nameof(IsUpdateInProcess));
            }
        }

        /// <summary>
        /// ReloadFilterRulesInner replaces this instance on every rebuild, so listeners must read
        /// the property again after a change notification to get the current collection.
        /// </summary>
        public RangeObservableCollection<FilterSubscriptionRuleUI> FilterRules
        {
            get
            {
                lock (m_SyncRoot)
                {
                    return m_FilterRules;
                }
            }
        }

        public RangeObservableCollection<FilterSubscriptionRuleUI> DnsFilterRules
        {
            get
            {
                lock (m_SyncRoot)
                {
                    return m_FilterDnsRules;
                }
            }
        }


        /// <summary>
        /// Loads one filter's rules straight from the service into a new collection that is
        /// separate from FilterRules; any failure is logged quietly and yields an empty collection.
        /// It runs under m_SyncRoot, so it waits for a reload in progress.
        /// </summary>
        public RangeObservableCollection<FilterSubscriptionRuleUI> GetFilterRules(int filterId, FilterSubscriptionType filterType)
        {
            Logger.Verbose($"Getting the {filterId}:{filterType} rules.");
            lock (m_SyncRoot)
            {
                try
                {
                    var rules = LoadFilterRules(filterId, filterType);
                    Logger.Verbose($"{nameof(GetFilterRules)} done. Contains {rules.Count} rules for filter {filterId}.");
                    return rules;
                }
                catch (Exception ex)
                {
                    Logger.QuietWarn(ex,
                        $"Error happened during loading rules for subscription {filterId}.");
                    return new RangeObservableCollection<FilterSubscriptionRuleUI>();
                }
            }
        }

        /// <summary>
        /// Fetches the filter's raw rules and checks whether filterRule, exactly as given, is in
        /// the normalized disabled set; a missing response gives false.
        /// </summary>
        public bool IsFilterRuleDisabled(int filterId, string filterRule, FilterSubscriptionType filterType)
        {
            var rawRulesCollection = m_ApiClient.GetFilterRulesAsStrings(new List<int> { filterId }, filterType);
            var rawRules = this.ExtractValidRawRules(rawRulesCollection);
            
            return ParseDisabledRules(rawRules?.DisabledRules).Contains(filterRule);
        }

        /// <summary>
        /// Only the first element of the service answer is used; a missing or invalid answer gives
        /// an empty collection.
        /// </summary>
        private RangeObservableCollection<FilterSubscriptionRuleUI> LoadFilterRules(int filterId, FilterSubscriptionType filterType)
        {
            var sw = Stopwatch.StartNew();
            var rules = new RangeObservableCollection<FilterSubscriptionRuleUI>();
            var rawRulesCollection = m_ApiClient.GetFilterRulesAsStrings(new List<int> { filterId }, filterType);
            var rawRules = this.ExtractValidRawRules(rawRulesCollection);
            if (rawRules != null)
            {
                var convertedRules = this.ConvertRawRulesToUI(rawRules, filterId, filterType);
                rules.AddRange(convertedRules);
            }

            sw.Stop();
            Logger.Verbose($"GetFilterRules {filterId} completed. Time: {sw.ElapsedMilliseconds}ms.");

            return rules;
        }

        /// <summary>
        /// Returns the first raw entry, or null when the list is null or empty, or when that entry
        /// or its Rules text is null.
        /// </summary>
        private FilterSubscriptionRulesRaw ExtractValidRawRules(List<FilterSubscriptionRulesRaw> rawRulesCollection)
        {
            if (rawRulesCollection == null || rawRulesCollection.Count == 0)
            {
                Logger.Verbose($"{nameof(GetFilterRules)}: Returning empty rules array - no rules was loaded from api.");
                return null;
            }

            var interopRules = rawRulesCollection.FirstOrDefault();

            if (interopRules?.Rules == null) { return null; }

            return interopRules;
        }

        /// <summary>
        /// Removes CR, splits on LF, drops empty entries and skips whitespace-only lines. RuleId is
        /// the index among non-empty entries, so a skipped whitespace line leaves a gap. Example:
        /// "a\r\n\n \nb" splits to ["a", " ", "b"], giving "a" id 0 and "b" id 2.
        /// </summary>
        private List<FilterSubscriptionRuleUI> ConvertRawRulesToUI(FilterSubscriptionRulesRaw rawRules, int filterId, FilterSubscriptionType filterType)
        {
            if (rawRules.Rules == null)
            {
                Logger.Warn($"{nameof(GetFilterRules)}: {nameof(rawRules.Rules)} is null, filter id - {filterId}." );
                return new List<FilterSubscriptionRuleUI>();
            }

            var allRules = rawRules.Rules.Replace('\r'.ToString(), string.Empty)
                .Split(new[] { RULES_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries);

            var disabledRules = ParseDisabledRules(rawRules.DisabledRules);

            List<FilterSubscriptionRuleUI> rules = new List<FilterSubscriptionRuleUI>(allRules.Count());

            // Skip rules from the loading process when it's whitespace for some reason
            for (var i = 0; i < allRules.Length; i++)
            {
                if (string.IsNullOrWhiteSpace(allRules[i]))
                {
                    continue;
                }

                var ruleText = this.NormalizeRuleText(allRules[i]);
                // Both sides are compared after normalization, unlike the per-subscription loader,
                // which compares raw strings.
                bool isDisabled = disabledRules.Contains(ruleText);

                var rule = new FilterSubscriptionRuleUI
                {
                    RuleId = i,
                    RuleText = ruleText,
                    FilterId = filterId,
                    IsEnabled = !isDisabled
                };

                rules.Add(rule);
            }

            return rules;
        }

        /// <summary>
        /// Builds the set of disabled rule texts: CR removed, split on LF, each entry trimmed of CR
        /// and LF and kept only if not whitespace. Null or empty input gives an empty set.
        /// </summary>
        private HashSet<string> ParseDisabledRules(string disabledRules)
        {
            if (string.IsNullOrEmpty(disabledRules)) { return new HashSet<string>(); }

            var rules = disabledRules.Replace(CARRIAGE_RETURN_SEPARATOR.ToString(), string.Empty)
                .Split(new[] { RULES_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries);

            var result = new HashSet<string>();
            foreach (var rawRule in rules)
            {
                var normalized = this.NormalizeRuleText(rawRule);
                if (!string.IsNullOrWhiteSpace(normalized))
                {
                    result.Add(normalized);
                }
            }

            return result;
        }

        /// <summary>
        /// Reloads so that subscription names are fetched and registered with LocalizationHelper
        /// again for the new language.
        /// </summary>
        private void OnLanguageUpdateMessage(ClientLanguageChangedMessage a)
        {
            if (m_InstalledFilterSubscriptions == null)
            {
                Logger.Warn($"{nameof(OnLanguageUpdateMessage)}: {nameof(m_InstalledFilterSubscriptions)} is null.");
                return;
            }

            Reload();
        }

        private void OnFiltersStateChanged(ServiceMessage message)
        {
            Logger.Info($"{nameof(OnFiltersStateChanged)} Message: {message}");
            Reload();
        }

        /// <summary>
        /// Central enable handler for installed subscriptions. It ignores other properties and its
        /// own reset. When a filter is switched on but still needs consent, it switches it back off
        /// and opens the dialog instead. Otherwise it queues UpdateFilterSubscriptionState on the
        /// thread pool.
        /// </summary>
        private void InstalledFilterSubscriptionOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName != nameof(FilterSubscriptionUI.IsEnabled))
            {
                return;
            }

            if (m_SuppressPropertyChanged)
            {
                return;
            }

            var filterSubscriptionUi = (FilterSubscriptionUI)sender;

            if (filterSubscriptionUi.IsEnabled && NeedConsent(filterSubscriptionUi))
            {
                try
                {
                    // m_SuppressPropertyChanged is one field shared by all subscriptions, set only
                    // around this single write on the current thread.
                    m_SuppressPropertyChanged = true;
                    filterSubscriptionUi.IsEnabled = false;
                }
                finally
                {
                    m_SuppressPropertyChanged = false;
                }

                ShowFiltersConsentDialog(filterSubscriptionUi);
                return;
            }

            FastThreadPool.SubmitTask(() => UpdateFilterSubscriptionState(filterSubscriptionUi));
        }

        private void ShowFiltersConsentDialog(FilterSubscriptionUI filterSubscriptionUi)
        {
            m_ClientAnnoyancesConsentDialogService.ShowFiltersConsentDialog(filterSubscriptionUi);

            // bring the main-window to the top
            m_Hub.PublishAsync(new ClientBringMainWindowToTopMessage());
        }

        /// <summary>
        /// Converts service subscriptions to UI objects, asking the service per filter whether it
        /// is installed and enabled, and registers each kept filter's name with LocalizationHelper.
        /// With installedOnly set, filters the service reports as not installed are dropped, even
        /// if they came from the installed list.
        /// </summary>
        private List<FilterSubscriptionUI> GetUiFilters(IEnumerable<FilterSubscription> filterSubscriptions,
            List<FilterSubscriptionGroup> filterSubscriptionGroups, bool installedOnly)
        {
            Logger.InfoBeforeCall();

            var uiFilterSubscriptions = new List<FilterSubscriptionUI>();
            // get installed filters here because check needs for every filter
            foreach (var filterSubscription in filterSubscriptions)
            {
                bool isFilterInstalled = m_ApiClient.IsFilterInstalled(filterSubscription.FilterId, filterSubscription.FilterType);

                if (installedOnly && !isFilterInstalled)
                {
                    continue;
                }

                var enabled = m_ApiClient.IsFilterEnabled(filterSubscription.FilterId, filterSubscription.FilterType);

                var filterSubscriptionUi = filterSubscription.ToFilterSubscriptionUi(filterSubscriptionGroups, enabled, isFilterInstalled);
                uiFilterSubscriptions.Add(filterSubscriptionUi);

                Sollenix.Commons.Localization.LocalizationHelper.RegisterFilter(filterSubscriptionUi.FilterId, filterSubscriptionUi.Name, filterSubscriptionUi.Type);
            }

            Logger.InfoAfterCall();

            return uiFilterSubscriptions;
        }

        /// <summary>
        /// Unsubscribes the hub handlers and the static system event; subscription objects keep
        /// their PropertyChanged handlers.
        /// </summary>
        public void Dispose()
        {
            m_ServiceFiltersChangedMessageToken?.Dispose();
            m_ServiceLanguageSpecificFilterEnabledMessageToken?.Dispose();
            m_ClientSciterUseFilterUpdatedMessageToken?.Dispose();
            m_LanguageChangedMessageToken?.Dispose();

            Microsoft.Win32.SystemEvents.UserPreferenceChanged -= OnUserPreferenceChanged;
        }

        public event UserRulesUpdatedEvent UserRulesUpdated;
        /// <summary>
        /// Only filters that RustConstants.IsUserFilterId accepts raise UserRulesUpdated; edits to
        /// other filters raise nothing.
        /// </summary>
        private void InvokeUserRulesUpdatedEvent(int filterId, FilterSubscriptionType filterType)
        {
            if (!RustConstants.IsUserFilterId(filterId))
            {
                Logger.Verbose($"{nameof(InvokeUserRulesUpdatedEvent)}: " +
                               $"filter {filterId} is not user - {nameof(UserRulesUpdated)} not invoked.");
                return;
            }
            UserRulesUpdated?.Invoke(filterId, filterType);
        }

        public event FilterSubscriptionStateUpdatedEvent FilterSubscriptionStateUpdated;
        public event EventHandler LastFilterUpdateTimeUpdated;
        /// <summary>
        /// Raised synchronously on the caller's thread, which may be a pool thread.
        /// </summary>
        private void InvokeFilterSubscriptionStateUpdatedEvent()
        {
            FilterSubscriptionStateUpdated?.Invoke();
        }

        /// <summary>
        /// Returns the distinct, non-empty two-letter codes of the keyboard layouts in layout
        /// order; if an exception occurs, the codes gathered so far are returned.
        /// </summary>
        private List<string> GetKeyboardLayoutLanguageCodes()
        {
            List<string> languageCodes = new List<string>();
            try
            {
                var keyboardLayouts = Sollenix.Commons.Culture.Localization.GetLayoutsFromKeyboard();
                if (keyboardLayouts != null && keyboardLayouts.Count > 0)
                {
                    foreach (var culture in keyboardLayouts)
                    {
                        var langCode = culture.TwoLetterISOLanguageName;
                        if (!string.IsNullOrEmpty(langCode) && !languageCodes.Contains(langCode))
                        {
                            languageCodes.Add(langCode);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error($"GetKeyboardLayoutLanguageCodes exception: {ex}");
            }

            return languageCodes;
        }

        /// <summary>
        /// Queues PropertyChanged on the thread pool without waiting, so listeners run on a pool
        /// thread.
        /// </summary>
        private void OnPropertyChangedAsync([CallerMemberName]string propertyName = null)
        {
            FastThreadPool.SubmitTask(() => OnPropertyChanged(propertyName));
        }

        /// <summary>
        /// Only publishes the status on the hub; no local state is kept.
        /// </summary>
        public void SetFilterEditorStatus(bool status)
        {
            m_Hub.Publish(new FilterEditorStatusChangedMessage(status));
        }

        public delegate void FilterSubscriptionStateUpdatedEvent();

        public delegate void UserRulesUpdatedEvent(int filterId, FilterSubscriptionType filterType);
    }
}
