/*
 * Keeps a cached list of regional filter groups, built from the service's filter language groups
 * and the client's installed filter subscriptions, and refreshes it when hub messages arrive.
 * RebuildRegionsList creates a fresh list with one region per language group, setting its enabled
 * flag, uid and localized name. It then hands the same groups to UpdateRegionsListInner, which
 * fills in last-update times and filter names from recommended subscriptions. The RegionsList
 * getter builds the list on first read, and the setter accepts UI edits only when the region uids
 * still match. Filter-change messages are throttled into a delayed UpdateRegionsList, and the list
 * is built and replaced under m_SyncRoot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;
using Sollenix.Ipc.Events;
using Sollenix.Service.Models.Model.AdBlocker;
using Sollenix.UI.Events;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.UI.Sciter;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Threading;
using TinyMessenger;

namespace Sollenix.UI.Service.Impl
{
    /// <summary>
    /// Provides access to user's regions list
    /// Regions list contains filters lists by region
    /// </summary>
    public class ClientRegionsListService : IClientRegionsListService, IDisposable
    {
        private readonly IUiApplicationApiClient m_ApiClient;
        private readonly IClientFilterSubscriptionService m_ClientFilterSubscriptionService;
        private readonly ITinyMessengerHub m_Hub;
        /// <summary>
        /// Stays null until the first read of RegionsList; the message handlers skip their work
        /// while it is null.
        /// </summary>
        private RegionalFiltersList m_RegionsList;
        /// <summary>
        /// Monitor locks are re-entrant, which the nested calls need: Rebuild calls
        /// UpdateRegionsListInner, which reads the RegionsList getter, and all three lock this same
        /// object.
        /// </summary>
        private readonly object m_SyncRoot = new object();

        private readonly TinyMessageSubscriptionToken m_ServiceFilterLanguageGroupsChangedMessageToken;
        private readonly TinyMessageSubscriptionToken m_ClientFilterReloadMetadataMessageToken;
        private readonly TinyMessageSubscriptionToken m_LanguageChangedMessageToken;
        private readonly TinyMessageSubscriptionToken m_ServiceFiltersChangedMessageToken;

        /// <summary>
        /// Delay and key passed to ThrottleEvent so that a burst of filter-change messages
        /// collapses into one update.
        /// </summary>
        private static readonly TimeSpan FILTERS_CHANGED_REBUILD_DELAY = TimeSpan.FromSeconds(2);
        private const string FILTERS_CHANGED_THROTTLE_KEY = "ClientRegionsListService_FiltersChanged";

        // Language key format should be consistent with FilterLanguageGroupUI.cs, see method GetLanguageResourceKey()
        private const string LANGUAGE_RESOURCE_KEY_FORMAT = "AdBlockingRegionalLists{0}LocaleName";
        /// <summary>
        /// Used for a language code that has no matching resource string.
        /// </summary>
        private const string LANGUAGE_RESOURCE_FALLBACK_KEY = "AdBlockingRegionalListsOtherLocaleName";

        /// <summary>
        /// Constructor
        /// </summary>
        public ClientRegionsListService(IUiApplicationApiClient apiClient, IClientFilterSubscriptionService clientFilterSubscriptionService, ITinyMessengerHub hub)
        {
            Logger.InfoStartCreating(this);
            m_ApiClient = apiClient;
            m_ClientFilterSubscriptionService = clientFilterSubscriptionService;
            m_Hub = hub;

            // Tokens are kept so that Dispose can unsubscribe; language-group and metadata changes
            // both force a full rebuild.
            m_ServiceFilterLanguageGroupsChangedMessageToken = hub.Subscribe<ServiceFilterLanguageGroupsChangedMessage>(_ => RebuildRegionsList());
            m_ClientFilterReloadMetadataMessageToken = hub.Subscribe<ClientReloadFiltersMetadataMessage>(_ => RebuildRegionsList());
            m_LanguageChangedMessageToken = hub.Subscribe<ClientLanguageChangedMessage>(OnLanguageUpdateMessage);
            m_ServiceFiltersChangedMessageToken = hub.Subscribe<ServiceFiltersChangedMessage>(OnFiltersChanged);
            
            Logger.InfoCompleteCreating(this);
        }

        /// <inheritdoc />
        public RegionalFiltersList RegionsList
        {
            get
            {
                lock (m_SyncRoot)
                {
                    // Lazy build on first read. Rebuild's error handling leaves at least an empty
                    // list, so the getter returns non-null after this call.
                    if (m_RegionsList == null)
                    {
                        RebuildRegionsList();
                    }

                    return m_RegionsList;
                }
            }
            set
            {
                lock (m_SyncRoot)
                {
                    // A null value is ignored with a warning and publishes nothing.
                    if (value == null)
                    {
                        Logger.Warn("Trying to set empty RegionsList");
                        return;
                    }

                    // The join pairs each current region with the incoming region that has the
                    // same Uid. If the incoming list lost a uid, the count drops: current de, fr,
                    // ru against incoming de, fr gives 2, not 3, and the setter throws.
                    if (m_RegionsList.RegionalFilter.Join(
                            value.RegionalFilter,
                            it => it.Uid,
                            it => it.Uid,
                            (left, right) =>
                            {
                                // The selector has side effects, so the copy only happens because
                                // Count() enumerates the join.
                                right.FilterIds.Clear(); right.FilterIds.Add(left.FilterIds); // List of allowed filter ids isn't synced from UI side, so we need to copy it before comparing
                                return right.Uid;
                            }).Count() != m_RegionsList.RegionalFilter.Count)
                    {
                        throw new InvalidOperationException("RegionsList IDs changed during user interaction");
                    }

                    // The incoming list, with the enabled flags set by the UI and the filter ids
                    // copied over, becomes the cached list.
                    m_RegionsList = value;
                    m_Hub.PublishAsync(new ClientRegionsListChangedMessage());
                }
            }
        }

        /// <inheritdoc />
        public void UpdateRegionsList()
        {
            try
            {
                // Groups are fetched from the service on each call. Any failure is logged and
                // swallowed, so throttled and message-driven callers never see it.
                var filterLanguageGroups = m_ApiClient.GetFiltersLanguageGroups();
                UpdateRegionsListInner(filterLanguageGroups);
            }
            catch (System.Exception ex)
            {
                SolleNix.Utils.Base.Logging.Logger.Error("Error while rebuilding list of regions from service: {0}", ex);
            }
        }
        /// <summary>
        /// Updates metadata in each regional filter: set LastUpdated time and filter names
        /// </summary>
        private void UpdateRegionsListInner(FilterLanguageGroup[] filterLanguageGroups)
        {
            lock (m_SyncRoot)
            {
                try
                {
                    // Only recommended filters should be taken into account when interacting with region filters.
                    var installedRecommendedFilterSubscriptions = m_ClientFilterSubscriptionService.GetAllFilterSubscriptions().Where(it => it.IsRecommended).ToArray();
                    var languageGroupDictionary = GetLanguageGroupsDictionary(filterLanguageGroups);

                    // Goes through the getter, which re-enters the lock and builds the list if it
                    // is still null.
                    foreach (var regionalFilter in RegionsList.RegionalFilter)
                    {
                        // A missing uid means the service's groups no longer match the cached
                        // regions. A full rebuild replaces the list and already runs this method
                        // on the fresh groups, so the loop stops here.
                        if (!languageGroupDictionary.TryGetValue(regionalFilter.Uid, out var languageFiltersIds))
                        {
                            SolleNix.Utils.Base.Logging.Logger.Warn("UpdateRegionsListInner(): Cannot find language groups corresponding to ");
                            RebuildRegionsList();
                            return;
                        }

                        var languageFilterSubscriptions = installedRecommendedFilterSubscriptions.Where(it => languageFiltersIds.Contains(it.FilterId)).ToArray();

                        // Such a region keeps its previous update time and filter names.
                        if (!languageFilterSubscriptions.Any())
                        {
                            Logger.Warn("UpdateRegionsListInner(): Cannot find filter subscriptions for locale {0}", regionalFilter.Region);
                            continue;
                        }

                        // Newest update time among the region's subscriptions: with subscriptions
                        // updated at 10:00 and 12:00, the region shows 12:00.
                        var lastUpdate = languageFilterSubscriptions.OrderByDescending(it => it.LastUpdateTime).First().LastUpdateTime;
                       
                        regionalFilter.LastUpdateTime = lastUpdate.ToSciter();
                        // Cleared before adding so that repeated updates replace the names rather
                        // than append to them.
                        regionalFilter.FilterNames.Clear();
                        regionalFilter.FilterNames.AddRange(languageFilterSubscriptions.Select(it => it.Name));
                    }
                    // Published once, after every region has been processed.
                    m_Hub.PublishAsync(new ClientRegionsListChangedMessage());
                }
                catch (System.Exception ex)
                {
                    SolleNix.Utils.Base.Logging.Logger.Error("Error while updating regions list properties: {0}", ex);
                }
            }
        }

        /// <summary>
        /// True when at least one enabled Standard subscription has a FilterId in the group. For a
        /// group with ids 5 and 7, an enabled subscription with id 7 is enough.
        /// </summary>
        private bool IsFilterGroupEnabled(int[] languageFiltersIds, List<FilterSubscriptionUI> installedFilterSubscriptions)
        {
            return installedFilterSubscriptions
                .Where(it => it.Type == FilterSubscriptionType.Standard && it.IsEnabled)
                .Select(it => it.FilterId)
                .Intersect(languageFiltersIds)
                .Any();
        }

        private List<FilterSubscriptionUI> GetInstalledFilterSubscriptions()
        {
            return m_ClientFilterSubscriptionService.GetInstalledFilterSubscriptionsFromService(FilterSubscriptionType.Standard);
        }

        private static Dictionary<string, int[]> GetLanguageGroupsDictionary(FilterLanguageGroup[] filterLanguageGroups)
        {
            // Keys use the same joined-codes format as the region Uid, so lookups match the
            // rebuild. Two groups with identical codes make ToDictionary throw, which the callers'
            // handlers log.
            return filterLanguageGroups.ToDictionary(it => LanguageCodesToIdString(it.LanguageCodes), it => it.FilterIds);
        }

        private void RebuildRegionsList()
        {
            lock (m_SyncRoot)
            {
                try
                {
                    // Built separately and assigned only after every group is added, so an
                    // exception in the loop leaves the previous list in place.
                    var newList = new RegionalFiltersList
                    {
                        Enabled = true
                    };

                    var installedFilterSubscriptions = GetInstalledFilterSubscriptions();
                    var filterLanguageGroups = m_ApiClient.GetFiltersLanguageGroups();
                    foreach (var languageGroup in filterLanguageGroups)
                    {
                        // Language group is enabled if the same filter is enabled
                        var enabled = IsFilterGroupEnabled(languageGroup.FilterIds, installedFilterSubscriptions);
                        // The region gets its own copy of the group's id array.
                        var filterIds = languageGroup.FilterIds.ToArray();

                        var regionalFilterId = LanguageCodesToIdString(languageGroup.LanguageCodes);
                        var regionalFilterLanguages = LanguageCodesToRegionString(languageGroup.LanguageCodes);
                        // FilterIds = { filterIds } is a collection initializer that calls Add on
                        // the region's existing FilterIds collection rather than assigning it.
                        var regionalFilter = new RegionalFilter { Enabled = enabled, Uid = regionalFilterId, Region = regionalFilterLanguages, FilterIds = { filterIds } };

                        newList.RegionalFilter.Add(regionalFilter);
                    }

                    m_RegionsList = newList;
                    // The same groups are passed in, so every uid lookup in UpdateRegionsListInner
                    // succeeds and it does not call back into the rebuild.
                    UpdateRegionsListInner(filterLanguageGroups);
                }
                catch (System.Exception ex)
                {
                    SolleNix.Utils.Base.Logging.Logger.Error("Error while rebuilding list of regions: {0}", ex);
                    // On failure an existing list is kept. Otherwise an empty enabled list is
                    // stored so that the getter never hands out null.
                    if (m_RegionsList != null)
                    {
                        return;
                    }

                    m_RegionsList = new RegionalFiltersList
                    {
                        Enabled = true
                    };
                }
            }
        }

        /// <summary>
        /// Disposes and nulls subscriptions to messages.
        /// </summary>
        public void Dispose()
        {
            m_ServiceFilterLanguageGroupsChangedMessageToken?.Dispose();
            m_ClientFilterReloadMetadataMessageToken?.Dispose();
            m_LanguageChangedMessageToken?.Dispose();
            m_ServiceFiltersChangedMessageToken?.Dispose();
        }

        /// <summary>
        /// Updates regions list after a few seconds if filters are changed (if this operation hasn't already scheduled).
        /// It helps if Regions List was rebuilt before filters list has been updated and the lastupdate information became outdated.
        /// </summary>
        private void OnFiltersChanged(ServiceFiltersChangedMessage messageBase)
        {
            // With no list yet, nothing has been read and there is nothing to refresh.
            if (m_RegionsList == null)
            {
                return;
            }

            // Waits FILTERS_CHANGED_REBUILD_DELAY before calling UpdateRegionsList. Per the
            // summary, this lets a list rebuilt before the filters finished updating pick up newer
            // update times.
            ThrottleEvent.Throttle(
                FILTERS_CHANGED_THROTTLE_KEY,
                UpdateRegionsList,
                FILTERS_CHANGED_REBUILD_DELAY);
        }

        private void OnLanguageUpdateMessage(ClientLanguageChangedMessage obj)
        {
            if (m_RegionsList == null)
            {
                return;
            }
            
            // The rebuild regenerates region names from resources in the new language; the update
            // then fetches groups again and reapplies metadata. Both run under one lock so the two
            // steps are not interleaved with other changes.
            lock (m_SyncRoot)
            {
                RebuildRegionsList();
                UpdateRegionsList();
            }
        }

        private static string LanguageCodesToRegionString(string[] languageCodes)
        {
            var regionalFilterLanguages = new List<string>();
            foreach (var languageCode in languageCodes)
            {
                // Upper-cases the first character to build the resource key, so "de" gives
                // AdBlockingRegionalListsDeLocaleName. An empty code makes Substring throw, which
                // the rebuild's handler logs.
                var languageKeySuffix = languageCode.Substring(0, 1).ToUpper() + languageCode.Substring(1);
                var key = string.Format(LANGUAGE_RESOURCE_KEY_FORMAT, languageKeySuffix);
                var locString = Resources.ResourceManager.GetString(key);
                if (locString != null)
                {
                    regionalFilterLanguages.Add(locString);
                }
                else
                {
                    SolleNix.Utils.Base.Logging.Logger.Warn("LanguageIdsToString(): cannot find resource string for language {0} with key {1}", languageCode, key);
                    locString = Resources.ResourceManager.GetString(LANGUAGE_RESOURCE_FALLBACK_KEY);
                    regionalFilterLanguages.Add(locString);
                }
            }
            // Localized names join in code order, so codes de and fr give their two names
            // separated by ", ".
            return string.Join(", ", regionalFilterLanguages);
        }

        private static string LanguageCodesToIdString(string[] languageCodes)
        {
            // Order-sensitive uid: codes de and fr give "de fr", which differs from "fr de".
            return string.Join(" ", languageCodes);
        }
    }
}
