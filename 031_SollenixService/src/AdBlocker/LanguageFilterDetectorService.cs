/*
 * Watches filtered page requests, infers a language for each from the request's own language code
 * or the host's top-level domain, and installs or enables language-tagged filter subscriptions
 * once that language keeps showing up. Request events go through OnRequestFiltered, then
 * CheckLanguageSpecificFilter, which records the language in a short recent-visits list and, when
 * the threshold is met, calls InstallLanguageFilter and publishes the resulting subscriptions.
 * Settings and subscription change events toggle the feature, install filters for the application
 * language, or rebuild the language-to-filter mapping. The visits list, the ignore set and the
 * mapping are shared state, and every read or write of them happens under the m_Sync lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sollenix.Commons;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Core.AGApi.urlfilter;
using Sollenix.Core.Api.ProxyServer.EventArgs;
using Sollenix.Global.Model.Settings;
using Sollenix.Ipc.Events;
using Sollenix.Network.Core;
using Sollenix.Network.Messages;
using Sollenix.Service.FilterListManager;
using Sollenix.Service.Settings;
using SolleNix.Utils.Base.DateTimeProviders;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Client;
using SolleNix.Utils.Ipc.Events;
using SolleNix.Utils.Orm;
using SolleNix.Utils.Threading;
using TinyMessenger;
using FilterSubscription = Sollenix.Commons.Model.AdBlocker.FilterSubscription;
using FilterListType = global::FilterListManager.FilterListType;
using ag_protocol_t = Sollenix.Core.AGApi.AGCApi.ag_protocol_t;

namespace Sollenix.Service.AdBlocker
{
    /// <summary>
    /// Reacts to hub messages from its constructor until Dispose unsubscribes; the public methods
    /// let callers install language filters directly.
    /// </summary>
    public class LanguageFilterDetectorService : ILanguageFilterDetectorService
    {
        // "myapp12345.co.uk" => "uk"
        // "example.com" => "com"
        // "google.in" => "in"
        // "moscow.ru" => "ru"
        private static readonly Dictionary<string, string> TldToIso639Mapping = new Dictionary<string, string>
        {
            {"ar","ar"},
            {"bh","ar"},
            {"dj","ar"},
            {"dz","ar"},
            {"eg","ar"},
            {"ly","ar"},
            {"ma","ar"},
            {"mr","ar"},
            {"sa","ar"},
            {"tn","ar"},
            {"eu","eu"},
            {"bg","bg"},
            {"by","be"},
            {"bd","bn"},
            {"in","bn"},
            {"cat","ca"},
            {"us","en"},
            {"au","en"},
            {"uk","en"},
            {"br","pt"},
            {"pt","pt"},
            {"fl","fi"},
            {"cz","cs"},
            {"dk","da"},
            {"nl","nl"},
            {"nll","nl"},
            {"de","de"},
            {"cl","es"},
            {"co","es"},
            {"cu","es"},
            {"do","es"},
            {"ec","es"},
            {"es","es"},
            {"gt","es"},
            {"hn","es"},
            {"mx","es"},
            {"ni","es"},
            {"pa","es"},
            {"pe","es"},
            {"pr","es"},
            {"py","es"},
            {"sv","es"},
            {"uy","es"},
            {"ve","es"},
            {"xn--p1ai","ru"},
            {"ru","ru"},
            {"ir","fa"},
            {"ee","et"},
            {"fi","fi"},
            {"fr","fr"},
            {"il","he"},
            {"hr","hr"},
            {"hu","hu"},
            {"am","hy"},
            {"zw","sn"},
            {"pg","tok"},
            {"id","id"},
            {"it","it"},
            {"jp","ja"},
            {"ge","ka"},
            {"kr","ko"},
            {"lt","lt"},
            {"lv","lv"},
            {"my","ms"},
            {"is","is"},
            {"no","nb"},
            {"cn","zh"},
            {"hk","zh"},
            {"mo","zh"},
            {"tw","zh"},
            {"tg","fr"},
            {"ml","bm"},
            {"pl","pl"},
            {"ro","ro"},
            {"se","sv"},
            {"sk","sk"},
            {"si","sl"},
            {"rs","sr"},
            {"th","th"},
            {"tr","tr"},
            {"vn","vi"},
            {"tz","sw"},
            {"ss","xx"}
        };

        /// <summary>
        /// The minimum number of requests for a language determined by TLD
        /// </summary>
        private const int MinVisitedSitesNumberToConsiderUsingLanguageFilters = 3;

        /// <summary>
        /// Length of host names queue used for detecting the language of web site visits history
        /// </summary>
        private const int HostsQueueLength = 10;

        /// <summary>
        /// Minimum effective top level domain length
        /// </summary>
        private const int MinTldLength = 10;

        /// <summary>
        /// The minimum ETLD length that will be processed
        /// </summary>
        private const int MinLanguageEtldLength = 8;

        /// <summary>
        /// Time limit in minutes within which the visits of one language are counted
        /// </summary>
        private const int VisitsTimeLimitMinutes = 5;

        /// <summary>
        /// Splits a regional code such as "pt-BR" so that only the part before the first dash is
        /// used as the language.
        /// </summary>
        private const char LanguageSeparator = '-';
        private readonly ITinyMessengerHub m_Hub;
        private readonly TinyMessageSubscriptionToken m_PreferenceChangedToken;
        private readonly TinyMessageSubscriptionToken m_RequestFilteredMessageToken;
        private readonly ICommunicationService m_CommunicationService;
        private readonly IFilterManagerStateService m_FilterManagerStateService;
        private readonly IProtectionSettingsService m_ProtectionSettingsService;
        private readonly IFilterSubscriptionService m_FilterSubscriptionService;
        private readonly IGeneralSettingsService m_GeneralSettingsService;
        private readonly IFilterSubscriptionStateService m_FilterSubscriptionStateService;
        /// <summary>
        /// Caches whether auto detection is on, so request handling does not recompute it from
        /// settings on each call.
        /// </summary>
        private bool m_IsEnabled;
        /// <summary>
        /// Guards m_RecentlyVisitedHosts, m_LanguagesToGnore and m_LanguageMapping, which request,
        /// settings and throttled callbacks can all reach.
        /// </summary>
        private readonly object m_Sync;
        /// <summary>
        /// Holds language codes rather than host names, in visit order, capped at HostsQueueLength
        /// entries.
        /// </summary>
        private readonly LinkedList<TimestampedHost> m_RecentlyVisitedHosts;
        /// <summary>
        /// Languages that need no further action, either because a language-tagged filter for them
        /// is already enabled and installed or because an install has just been queued for them.
        /// </summary>
        private readonly HashSet<string> m_LanguagesToGnore;
        /// <summary>
        /// Maps a language code to the ids of language-tagged subscriptions for that language that
        /// are not both enabled and installed.
        /// </summary>
        private readonly Dictionary<string, List<int>> m_LanguageMapping;

        /// <summary>
        /// Create language filter detector
        /// </summary>
        /// <param name="hub"></param>
        /// <param name="communicationService"></param>
        /// <param name="filterManagerStateService"></param>
        /// <param name="filterSubscriptionService"></param>
        /// <param name="protectionSettingsService"></param>
        /// <param name="generalSettingsService"></param>
        /// <param name="filterSubscriptionStateService"></param>
        public LanguageFilterDetectorService(ITinyMessengerHub hub,
            ICommunicationService communicationService,
            IFilterManagerStateService filterManagerStateService,
            IFilterSubscriptionService filterSubscriptionService,
            IProtectionSettingsService protectionSettingsService,
            IGeneralSettingsService generalSettingsService,
            IFilterSubscriptionStateService filterSubscriptionStateService)
        {
            Logger.InfoStartCreating(this);

            m_Sync = new object();
            m_RecentlyVisitedHosts = new LinkedList<TimestampedHost>();
            m_LanguagesToGnore = new HashSet<string>();
            m_LanguageMapping = new Dictionary<string, List<int>>();

            m_Hub = hub;
            m_CommunicationService = communicationService;
            m_FilterManagerStateService = filterManagerStateService;
            m_FilterSubscriptionService = filterSubscriptionService;
            m_FilterSubscriptionStateService = filterSubscriptionStateService;

            m_ProtectionSettingsService = protectionSettingsService;
            m_GeneralSettingsService = generalSettingsService;


            var protectionSettings = protectionSettingsService.ProtectionSettings;
            // A null settings object counts as enabled, so detection starts on when settings are
            // not yet available.
            m_IsEnabled = IsLanguageSpecificDetectionEnabled(protectionSettings);

            var filter = new PreferenceChangedMessageFilter(
                new List<PreferenceChangeType> { PreferenceChangeType.Updated, PreferenceChangeType.Added, PreferenceChangeType.Removed },
                new List<Type>
                {
                    typeof(GeneralSettings),
                    typeof(ProtectionSettings),
                    typeof(FilterSubscription)
                }
            );

            // thread-safe opertions
            m_PreferenceChangedToken = m_Hub.Subscribe<PreferenceChangedMessage>(OnPreferenceChanged, filter.Filter);
            // No message filter is given, so every RequestFilteredMessage reaches the handler,
            // which then does its own screening.
            m_RequestFilteredMessageToken = m_Hub.Subscribe<RequestFilteredMessage>(OnRequestFiltered);

            Logger.InfoCompleteCreating(this);
        }

        private void OnPreferenceChanged(PreferenceChangedMessage message)
        {
            // The subscription filter only admits GeneralSettings, ProtectionSettings and
            // FilterSubscription values, so whatever is neither settings type is treated as a
            // subscription change.
            var protectionSettings = message.PreferenceValue as ProtectionSettings;
            if (protectionSettings != null)
            {
                OnProtectionSettingsChanged(protectionSettings);
                return;
            }

            var generalSettings = message.PreferenceValue as GeneralSettings;
            if (generalSettings != null)
            {
                OnGeneralSettingsChanged(generalSettings);
                return;
            }

            OnFilterSubscriptionsChanged();
        }

        /// <summary>
        /// Checks if language specific detection flag is enabled
        /// </summary>
        /// <param name="protectionSettings"></param>
        /// <returns></returns>
        private static bool IsLanguageSpecificDetectionEnabled(ProtectionSettings protectionSettings)
        {
            // Because && binds tighter than ||, this reads as null OR (auto detection AND language
            // filtering); both flags must be true when settings exist.
            return protectionSettings == null || protectionSettings.IsLanguagesFiltersAutoDetectionEnabled
                && protectionSettings.IsLanguageSpecificFilteringEnabled;
        }

        private void OnProtectionSettingsChanged(ProtectionSettings protectionSettings)
        {
            var oldIsEnabled = IsLanguageSpecificDetectionEnabled(protectionSettings);
            // An unchanged flag is only logged, so repeated settings updates do not produce
            // repeated Info entries.
            if (oldIsEnabled == m_IsEnabled)
            {
                Logger.Verbose("LanguageFilterDetectorService.OnProtectionSettingsChanged flag not changed, isEnabled = {0}", m_IsEnabled);
                return;
            }

            m_IsEnabled = oldIsEnabled;
            Logger.Info("LanguageFilterDetectorService.OnProtectionSettingsChanged flag changed, isEnabled = {0}", m_IsEnabled);
        }

        private void OnGeneralSettingsChanged(GeneralSettings generalSettings)
        {
            // Installs filters for the application language only while detection is on;
            // EnableLanguageSpecificFilterSubscriptions does the same install without checking
            // this flag.
            if (!m_IsEnabled)
            {
                return;
            }

            InstallLanguageFilter(generalSettings.ApplicationLanguage);
        }

        private void OnFilterSubscriptionsChanged()
        {
            // Hands the mapping rebuild to ThrottleEvent.Throttle under a fixed key with a
            // five-second interval instead of rebuilding on each individual subscription change.
            ThrottleEvent.Throttle(nameof(LanguageFilterDetectorService) + ".OnFilterSubscriptionsChanged.Throttle",
                UpdateLanguageMapping, TimeSpan.FromSeconds(5));
        }

        /// <summary>
        /// Checks if it is need to enable filters by language
        /// </summary>
        public void EnableLanguageSpecificFilterSubscriptions()
        {
            // Ignores m_IsEnabled and installs filters for whatever language the general settings
            // hold.
            var generalSettings = m_GeneralSettingsService.GeneralSettings;
            InstallLanguageFilter(generalSettings.ApplicationLanguage);
        }

        /// <summary>
        /// Installs filters by list of language codes.
        /// </summary>
        /// <param name="languageCodes">List of language cfodes</param>
        public void InstallFiltersByLanguagesCodes(List<string> languageCodes)
        {
            try
            {
                // A null or empty list is logged and ignored rather than treated as an error.
                if (languageCodes == null || languageCodes.Count == 0)
                {
                    Logger.Info("LanguageFilterDetectorService.InstallFiltersByLanguagesCodes languages are not defined");
                    return;
                }

                Logger.Info("LanguageFilterDetectorService.InstallFiltersByLanguagesCodes configuring {0} filters", languageCodes.Count);

                foreach (var languageCode in languageCodes)
                {
                    // Blank entries are skipped so one bad code does not stop the remaining
                    // languages from being processed.
                    if (string.IsNullOrEmpty(languageCode))
                    {
                        continue;
                    }

                    Logger.Info("LanguageFilterDetectorService.InstallFiltersByLanguagesCodes install filters for language {0}, isPopularLanguage = true", languageCode);
                    // Each code goes through the same install path as detected languages; any
                    // exception from it is caught below, which also stops the remaining codes.
                    InstallLanguageFilter(languageCode, true);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("LanguageFilterDetectorService.InstallFiltersByLanguagesCodes error {0}", ex);
            }
        }

        /// <summary>
        /// Disposes object
        /// </summary>
        public void Dispose()
        {
            // Unsubscribing both tokens stops further settings and request callbacks from reaching
            // this instance.
            m_Hub.Unsubscribe<PreferenceChangedMessage>(m_PreferenceChangedToken);
            m_Hub.Unsubscribe<RequestFilteredMessage>(m_RequestFilteredMessageToken);
        }

        public void Reset()
        {
            var generalSettings = m_GeneralSettingsService.GeneralSettings;
            var protectionSettings = m_ProtectionSettingsService.ProtectionSettings;

            // Re-runs the three change handlers against current settings; the general settings
            // handler reads m_IsEnabled before the protection handler refreshes it.
            OnGeneralSettingsChanged(generalSettings);
            OnProtectionSettingsChanged(protectionSettings);
            OnFilterSubscriptionsChanged();
        }

        #region Requests filtered event

        /// <summary>
        /// Processes request filtered message
        /// </summary>
        /// <param name="message">Request filtered message</param>
        private void OnRequestFiltered(RequestFilteredMessage message)
        {
            // The checks run from cheapest to most specific, and any failing one ends processing
            // before the lock is taken.
            if (!m_ProtectionSettingsService.ProtectionSettings.IsAdBlockerEnabled)
            {
                Logger.Trace("LanguageFilterDetectorService.OnRequestFiltered ad blocker is disabled");
                return;
            }

            if (!m_IsEnabled)
            {
                Logger.Trace("LanguageFilterDetectorService.OnRequestFiltered is disabled");
                return;
            }

            var requestProcessedEventArgs = message.RequestProcessedEventArgsWithId.Value;
            // Only HTTP, HTTPS and WebSocket traffic is considered; any other protocol is ignored.
            if (requestProcessedEventArgs.Protocol != ag_protocol_t.AG_PROTO_HTTP &&
                requestProcessedEventArgs.Protocol != ag_protocol_t.AG_PROTO_HTTPS &&
                requestProcessedEventArgs.Protocol != ag_protocol_t.AG_PROTO_WEBSOCKET)
            {
                Logger.Trace("LanguageFilterDetectorService.OnRequestFiltered not http, https or websocket");
                return;
            }

            // code below is equivalent to: requestProcessedEventArgs.ResourceType != ResourceType.Document &&
            //                              requestProcessedEventArgs.ResourceType != ResourceType.SubDocument
            if ((requestProcessedEventArgs.ResourceType & (RequestType.DOCUMENT | RequestType.SUBDOCUMENT)) == 0)
            {
                Logger.Trace("LanguageFilterDetectorService.OnRequestFiltered not document or sub-document");
                return;
            }

            var host = requestProcessedEventArgs.Host;
            if (string.IsNullOrEmpty(host))
            {
                Logger.Warn("LanguageFilterDetectorService.OnRequestFiltered host is null");
                return;
            }

            // A request passes if either the host's TLD may be language specific or the request
            // carries its own language value; only when both fail is it dropped.
            if (!IsTldLanguageSpecific(host) && string.IsNullOrEmpty(requestProcessedEventArgs.Language))
            {
                Logger.Trace("LanguageFilterDetectorService.OnRequestFiltered Tld is not language specific and language is null");
                return;
            }

            CheckLanguageSpecificFilter(message.RequestProcessedEventArgsWithId.Value);
        }

        /// <summary>
        /// Checks if it is necessary to enable language specific filter subscription for request language
        /// </summary>
        /// <param name="requestProcessedEventArgs">Request detected event args</param>
        private void CheckLanguageSpecificFilter(RequestProcessedEventArgs requestProcessedEventArgs)
        {
            // Monitor locks are reentrant, so the nested locks taken by TryUpdateLanguageMapping
            // and InstallLanguageFilter on the same thread do not deadlock.
            lock (m_Sync)
            {
                // Builds the mapping lazily on the first request if no rebuild has populated it
                // yet.
                TryUpdateLanguageMapping();

                var language = DetermineLanguageSpecificFilter(requestProcessedEventArgs);
                if (!IsLanguageSpecificCandidate(language))
                {
                    Logger.Trace("LanguageFilterDetectorService.CheckLanguageSpecificFilter not candidate, language = {0}", language);
                    return;
                }

                // The visit is recorded before the threshold check, so the current request counts
                // toward the three visits needed.
                AddVisitedHostLanguage(language);

                if (!IsNecessaryToEnableFilters(language))
                {
                    Logger.Trace("LanguageFilterDetectorService.CheckLanguageSpecificFilter is not necessary to install filters, language = {0}", language);
                    return;
                }

                // The whole check-and-install sequence stays inside the lock, so concurrent
                // requests cannot both pass the threshold and install the same language twice.
                UpdateFiltersByLanguageCode(language);
            }
        }

        #endregion


        #region Language TLD detection


        /// <summary>
        /// Detects language by specified request
        /// </summary>
        /// <param name="requestProcessedEventArgs">Request detection event args</param>
        /// <returns>Language or null if language specific filter is not applicable</returns>
        private string DetermineLanguageSpecificFilter(RequestProcessedEventArgs requestProcessedEventArgs)
        {
            // The request's own language value wins; the TLD table is only a fallback when no
            // language is given.
            if (string.IsNullOrEmpty(requestProcessedEventArgs.Language))
            {
                return DetectLanguageSpecificFilterForTld(requestProcessedEventArgs.Host);
            }

            return GetLanguageOrDefault(requestProcessedEventArgs.Language);
        }

        /// <summary>
        /// Checks if language specific filter subscription is candidate
        /// </summary>
        /// <param name="language">Language</param>
        /// <returns>True if candidate</returns>
        private bool IsLanguageSpecificCandidate(string language)
        {
            // A language qualifies only if it is known, not already handled, and has at least one
            // filter that is not yet enabled and installed.
            return !string.IsNullOrEmpty(language)
                && !m_LanguagesToGnore.Contains(language)
                && m_LanguageMapping.ContainsKey(language); //we have ether installed or installable filters for this language
        }

        /// <summary>
        /// Adds language value to visited sites
        /// </summary>
        /// <param name="language"></param>
        private void AddVisitedHostLanguage(string language)
        {
            // The Host property is reused to store the language code, and
            // IsNecessaryToEnableFilters compares against it.
            var visitedSiteLanguage = new TimestampedHost
            {
                Host = language,
                Timestamp = DateTimeUtils.Now
            };

            m_RecentlyVisitedHosts.AddLast(visitedSiteLanguage);

            // Adding and then trimming one entry keeps at most HostsQueueLength entries; with ten
            // entries, an eleventh visit drops the oldest.
            if (m_RecentlyVisitedHosts.Count > HostsQueueLength)
            {
                m_RecentlyVisitedHosts.RemoveFirst();
            }
        }

        /// <summary>
        /// Checks if language filters is necessary for language code
        /// </summary>
        /// <param name="language">Language</param>
        /// <returns>True - should enable filters</returns>
        private bool IsNecessaryToEnableFilters(string language)
        {
            // Counts matching entries among the last ten visits of any language, so visits to
            // other languages push this language's entries out.
            var visitedHostsByLanguage = m_RecentlyVisitedHosts
                .Where(visitedHost => visitedHost.Host == language).ToList();

            if (visitedHostsByLanguage.Count < MinVisitedSitesNumberToConsiderUsingLanguageFilters)
            {
                Logger.Trace("LanguageFilterDetectorService.IsNecessaryToEnableFilters number of visited sites for language is less then min number, language = {0}, recentlyVisitedHostsCount = {1}, minVisitedSitesNumberToConsiderUsingLanguageFilters = {2}",
                    language, visitedHostsByLanguage.Count, MinVisitedSitesNumberToConsiderUsingLanguageFilters);
                return false;
            }

            // Entries are appended in time order, so the first match is the oldest counted visit.
            var firstTimestamp = visitedHostsByLanguage.First().Timestamp;
            // Matches at 12:00, 12:02 and 12:04, checked at 12:04, give 4 minutes, which is under
            // 5, so filters are enabled; if the oldest were at 11:58 the gap would be 6 minutes
            // and nothing would happen.
            var isWithinVisitsTimelimit = DateTimeUtils.Now.Subtract(firstTimestamp) < TimeSpan.FromMinutes(VisitsTimeLimitMinutes);

            return isWithinVisitsTimelimit;
        }


        /// <summary>
        /// Updates filters by specified language code
        /// </summary>
        /// <param name="language">Language code</param>
        private void UpdateFiltersByLanguageCode(string language)
        {
            // A null result means the language had no mapped filters, and the notification is
            // skipped.
            var filterSubscriptions = InstallLanguageFilter(language);
            if (filterSubscriptions == null || filterSubscriptions.Count == 0)
            {
                Logger.Warn("LanguageFilterDetectorService.UpdateFiltersByLanguageCode filter subscriptions are not received, language = {0}", language);
                return;
            }

            // Clients are told which subscriptions were acted on only when at least one was
            // returned.
            var languageSpecificFilterEnabledMessage = new ServiceLanguageSpecificFilterEnabledMessage(filterSubscriptions);
            m_CommunicationService.Publish(languageSpecificFilterEnabledMessage);
        }

        /// <summary>
        /// Returns default language if TLD is not language specific
        /// otherwise result of GetLanguage method.
        /// </summary>
        /// <param name="host">Request host</param>
        /// <returns>Language or null</returns>
        private string DetectLanguageSpecificFilterForTld(string host)
        {
            if (string.IsNullOrEmpty(host))
            {
                return null;
            }

            // No key contains a dot, so at most one key can match a given host and enumeration
            // order does not change the result.
            foreach (var data in TldToIso639Mapping)
            {
                // The leading dot stops partial matches: "example.com" ends with ".com" but not
                // with ".om".
                if (host.EndsWith("." + data.Key))
                {
                    return data.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Extracts language from language code
        /// </summary>
        /// <param name="language">Language code</param>
        /// <returns>Language</returns>
        private string GetLanguageOrDefault(string language)
        {
            // Codes without a dash, such as "de", are returned unchanged.
            if (!language.Contains(LanguageSeparator))
            {
                return language;
            }

            // "pt-BR" gives IndexOf 2 and Substring(0, 2), which is "pt".
            var lang = language.Substring(0, language.IndexOf(LanguageSeparator));
            return lang;
        }

        /// <summary>
        /// Checks if TLD could be language specific
        /// some users may browse sites in sites in Russian, but with different TLD like .org, so we can't rely just on host data
        /// </summary>
        /// <param name="host">Host</param>
        /// <returns>True - could be language-specific</returns>
        private static bool IsTldLanguageSpecific(string host)
        {
            var tld = CoreUtils.GetTld1(host);
            // The length test uses MinLanguageEtldLength against whatever CoreUtils.GetTld1
            // returns; an empty or null result counts as not language specific.
            return !string.IsNullOrEmpty(tld)
                && tld.Length >= MinLanguageEtldLength;
        }
        #endregion


        private List<FilterSubscription> InstallLanguageFilter(string language)
        {
            // Both callers shown here end up passing true for isPopularLanguage.
            return InstallLanguageFilter(language, true);
        }

        /// <summary>
        /// Installs language filter subscription
        /// </summary>
        /// <param name="language"></param>
        /// <param name="isPopularLanguage"></param>
        /// <returns></returns>
        private List<FilterSubscription> InstallLanguageFilter(string language, bool isPopularLanguage)
        {
            lock (m_Sync)
            {
                // The mapping is rebuilt from current subscription state before each install,
                // which also clears the ignore set and refills it only from enabled-and-installed
                // filters.
                UpdateLanguageMapping();

                if (language == null)
                {
                    return null;
                }

                // Unknown languages and languages with no pending filters return null, which
                // callers treat as nothing installed.
                if (!m_LanguageMapping.TryGetValue(language, out List<int> filterIdsByLanguage))
                {
                    return null;
                }

                var installedLanguageSubscriptions = new List<FilterSubscription>();
                var filterSubscriptionIdsToInstall = new List<int>();
                foreach (var filterId in filterIdsByLanguage)
                {
                    // Filters are looked up as standard filter lists, matching the Standard
                    // subscription type used below.
                    var subscription = m_FilterManagerStateService.GetFilterSubscription(filterId, FilterListType.Standard);
                    if (subscription.IsInstalled)
                    {
                        // Already installed filters are only updated, passing isPopularLanguage
                        // and the subscription's trusted flag through to
                        // UpdateFilterSubscriptionState.
                        m_FilterSubscriptionService.UpdateFilterSubscriptionState(new List<int> { filterId }, isPopularLanguage, subscription.IsTrusted, false, FilterSubscriptionType.Standard, false);
                    }
                    else
                    {
                        if (isPopularLanguage)
                        {
                            // Filters that are not installed are collected and installed in one
                            // batch after the loop, and the language is marked handled so later
                            // requests do not trigger it again before the next rebuild.
                            filterSubscriptionIdsToInstall.Add(filterId);
                            m_LanguagesToGnore.Add(language);
                        }
                    }

                    // Every mapped subscription is returned, whether it was updated, queued for
                    // install or left alone.
                    installedLanguageSubscriptions.Add(subscription);
                }

                // Called even when the list is empty, in which case there are no ids to add.
                m_FilterSubscriptionService.AddFilterSubscription(filterSubscriptionIdsToInstall, FilterSubscriptionType.Standard, true);

                return installedLanguageSubscriptions;
            }
        }

        /// <summary>
        /// Tries to update language mapping.
        /// May do nothing if mapping not created still
        /// </summary>
        private void TryUpdateLanguageMapping()
        {
            lock (m_Sync)
            {
                // Both collections are empty only before any build or when no language-tagged
                // subscriptions exist, so an existing mapping is not rebuilt on each request.
                if (m_LanguageMapping.Count == 0 && m_LanguagesToGnore.Count == 0)
                {
                    UpdateLanguageMapping();
                }
            }

        }

        /// <summary>
        /// Updates language mapping in a thread safe way
        /// </summary>
        private void UpdateLanguageMapping()
        {
            lock (m_Sync)
            {
                // Both collections are rebuilt from scratch, so languages whose filters were
                // removed or uninstalled drop out.
                m_LanguageMapping.Clear();
                m_LanguagesToGnore.Clear();

                var filterSubscriptions = m_FilterSubscriptionStateService.GetAllFilterSubscriptions();
                foreach (var filterSubscription in filterSubscriptions)
                {
                    if (filterSubscription.Languages == null || filterSubscription.Languages.Count == 0)
                    {
                        continue;
                    }

                    // Subscriptions must have languages and also carry the Language tag; either
                    // missing excludes them.
                    if (filterSubscription.Tags == null || !filterSubscription.Tags.Contains((int)FilterSubscriptionTag.Language))
                    {
                        continue;
                    }

                    var isEnabled = filterSubscription.IsEnabled;
                    var isInstalled = filterSubscription.IsInstalled;
                    // A language with an enabled and installed filter goes to the ignore set, but
                    // other unfinished filters for the same language are still mapped below.
                    if (isEnabled && isInstalled)
                    {
                        foreach (var language in filterSubscription.Languages)
                        {
                            m_LanguagesToGnore.Add(language);
                        }

                        continue;
                    }

                    foreach (var language in filterSubscription.Languages)
                    {
                        // The first filter for a language creates its list; later filters for the
                        // same language are appended to it.
                        if (!m_LanguageMapping.TryGetValue(language, out List<int> filterIds))
                        {
                            m_LanguageMapping[language] = new List<int> { filterSubscription.FilterId };
                            continue;
                        }

                        filterIds.Add(filterSubscription.FilterId);
                    }
                }
            }
        }

        /// <summary>
        /// Visited host entry with timestamp
        /// </summary>
        private class TimestampedHost
        {
            /// <summary>
            /// Visited host value
            /// </summary>
            public string Host { get; set; }

            /// <summary>
            /// Visit timestamp
            /// </summary>
            public DateTime Timestamp { get; set; }
        }
    }
}
