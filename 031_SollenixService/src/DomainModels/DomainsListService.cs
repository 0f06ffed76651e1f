/*
 * Keeps per-type lists of domains in the preferences store and turns them into paged views of 25
 * items for callers, along with filter rules, search results and file import and export. All reads
 * go to the preferences service through GetAvaliableDomains. AddOrUpdateDomains, DeleteDomains and
 * ImportDomainsList all end by calling SaveDomainsList. That method skips a list equal to the
 * stored one; otherwise it persists the list and then publishes a
 * ServiceDomainsListChangedMessage. Each mutating method returns a DomainsState holding the page
 * to show, the page count, the enabled count and that page's items.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using Sollenix.Global.Model.Domains;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Service.Database;
using Sollenix.Service.Mappers;
using SolleNix.Utils.Client;
using SolleNix.Utils.Ipc.Events;
using Sollenix.Ipc.Events;
using Sollenix.Service.Models.Models.SerializableMessages;

namespace Sollenix.Service.DomainModels
{
    using Domain = Sollenix.Global.Model.Protobuf.Domain;
    /// <summary>
    /// Class used to manipulate user lists of domains or filters.
    /// </summary>
    public class DomainsListService : IDomainsListService
    {
        /// <summary>
        /// Max count of displayed items on a single page.
        /// </summary>
        private const int ITEMS_PER_PAGE = 25;

        /// <summary>
        /// Index of the first page.
        /// </summary>
        private const uint FIRST_PAGE_INDEX = 0;

        /// <summary>
        /// https-stealth: Default value List of whitelisted domains
        /// </summary>
        private static readonly List<string> WhitelistedDomainsDefault = new List<string>
        {
            ServiceResources.Filters_Domains_Control_Panel,
        };

        /// <summary>
        /// Backing store for every list; read only through GetAvaliableDomains and written only in
        /// SaveDomainsList.
        /// </summary>
        private readonly IPreferencesService preferencesService;
        /// <summary>
        /// Used only to publish the change message after a list has been persisted.
        /// </summary>
        private readonly ICommunicationService communicationService;

        /// <summary>
        /// Creates new instance using given a preferences service.
        /// </summary>
        /// <param name="preferencesService">Preferences service.</param>
        /// <param name="communicationService">ICommunicationService.</param>
        public DomainsListService(IPreferencesService preferencesService, ICommunicationService communicationService)
        {
            this.preferencesService = preferencesService;
            this.communicationService = communicationService;
        }

        /// <summary>
        /// https-stealth: Gets default whitelisted domains list.
        /// </summary>
        /// <returns>Default whitelisted domains list.</returns>
        public List<string> GetDefaultHttpsDomainList()
        {
            // Returns the shared static list itself, so a caller that modifies it changes the
            // default seen by every later caller.
            return WhitelistedDomainsDefault;
        }

        /// <inheritdoc />
        public IEnumerable<string> CreateFilterRules(DomainsListType domainsListType, Func<Domain, string> domainToRuleConversion)
        {
            var domainsList = GetDomainsList(domainsListType);
            // A missing or disabled list yields null rather than an empty sequence, so callers
            // must check for null.
            if (domainsList == null || !domainsList.Enabled)
            {
                Logger.Verbose("DomainsListService CreateFilterRules of {0}: disabled or null", domainsListType);
                return null;
            }
            var domains = domainsList.Domains;
            if (domains == null || !domains.Any())
            {
                // A list that is enabled but empty also yields null.
                return null;
            }

            // The sequence is lazy: the conversion runs for each enabled domain only when the
            // result is enumerated. For example, three stored domains with two enabled give two
            // rules.
            return domainsList.Domains.Where(d => d.Enabled).Select(domainToRuleConversion);
        }

        /// <inheritdoc />
        public int GetDomainsListsFilterId(DomainsListType domainsListType)
        {
            // Delegates entirely to the static lookup on DomainsList; the store is not read.
            return DomainsList.TryGetAffiliatedFilterId(domainsListType);
        }

        /// <inheritdoc />
        public DomainsState AddOrUpdateDomains(DomainsList domainsToAddOrUpdate, uint currentPage, DomainsListType domainsListType)
        {
            Logger.InfoBeforeCall();
            // A null or empty request returns a blank state on page 0 and leaves the store
            // untouched.
            if (domainsToAddOrUpdate?.Domains == null || !domainsToAddOrUpdate.Domains.Any())
            {
                Logger.Warn("DomainsListService AddOrUpdateDomains: domainsToAddOrUpdate is null or domain list is empty");
                return CreateEmptyDomainsState();
            }

            var avaliableDomains = GetAvaliableDomains(domainsListType);

            if (avaliableDomains == null)
            {
                Logger.Verbose("DomainsListService AddOrUpdateDomains: avaliableDomains == null, create empty DomainsList instance");
                // With nothing stored yet, the new enabled list becomes the target, and it is
                // persisted below along with the added items.
                avaliableDomains = new DomainsList(enabled: true);
            }

            // dictionary with the same comparer as HashSet<string> for nodesToExclude
            var avaliableDomainDict = avaliableDomains.Domains.ToDictionary(d => d.Uid, d => d, StringComparer.OrdinalIgnoreCase);

            // Case-insensitive set of stored names, used to reject new items (unknown Uid) whose
            // name already exists, such as "Example.com" against "example.com".
            var existingDomains = new HashSet<string>(avaliableDomains.Domains.Select(d => d.Name), StringComparer.OrdinalIgnoreCase);

            // Stays true only when no incoming Uid matches a stored one. The result then jumps to
            // the last page, where appended items land; any update keeps the caller's page.
            bool isSelectedPageLast = true;

            foreach (var domain in domainsToAddOrUpdate.Domains)
            {
                Domain existingDomainItem;
                // if new list already contains a domain with same uid
                if (avaliableDomainDict.TryGetValue(domain.Uid, out existingDomainItem))
                {
                    Logger.Verbose("DomainsListService AddOrUpdateDomains: found domain with uid {0})", domain.Name);
                    // An update copies Enabled and Name onto the stored item in place; the name
                    // check below is not applied to updates.
                    existingDomainItem.Enabled = domain.Enabled;
                    existingDomainItem.Name = domain.Name;
                    // if this domain has been updated
                    isSelectedPageLast = false;
                }
                else
                {
                    Logger.Verbose("DomainsListService AddOrUpdateDomains: IsDomainExists(domain: {0})", domain.Name);
                    // if domain with same name exists in domain list continue
                    if (existingDomains.Contains(domain.Name))
                    {
                        Logger.Warn("DomainsListService AddOrUpdateDomains: skip domain, already exists");
                        // The skipped item is dropped silently; the rest of the batch is still
                        // processed.
                        continue;
                    }

                    // add new domain
                    avaliableDomains.Domains.Add(domain);
                    // Registering the Uid makes a later item in the same batch with that Uid
                    // update this newly added one instead of adding a second copy.
                    avaliableDomainDict[domain.Uid] = domain;
                }
            }

            // Persisting happens before the view is built, so the returned state reflects what was
            // saved.
            SaveDomainsList(avaliableDomains, domainsListType);
            var result = CreateDomainState(avaliableDomains, isSelectedPageLast, currentPage);
            Logger.InfoAfterCall();
            return result;
        }

        private DomainsState CreateDomainState(DomainsList avaliableDomains, bool isSelectedPageLast, uint currentPage)
        {
            // Page count is rounded up. For example, 51 domains give ceil(51 / 25) = 3 pages, so
            // the last page index is 2.
            var totalPageCount = (uint)Math.Ceiling(avaliableDomains.Domains.Count / (double)ITEMS_PER_PAGE);

            // The last page is chosen after pure additions; otherwise the caller's page is kept as
            // given, without clamping.
            uint selectedPage = isSelectedPageLast
                ? Math.Max(0, totalPageCount - 1)
                : currentPage;

            // create description for result to return
            var result = new DomainsState
            {
                CurrentPage = selectedPage,
                TotalPageCount = totalPageCount,
                TotalEnabledDomainsCount = GetEnabledDomainsCount(avaliableDomains),
                CurrentDomainsList = GetDataPage(avaliableDomains, selectedPage, ITEMS_PER_PAGE)
            };
            return result;
        }

        /// <inheritdoc />
        public DomainsState DeleteDomains(DomainsList domainsToDelete, uint currentPage, DomainsListType domainsListType)
        {
            Logger.InfoBeforeCall();

            // Read before the request check because even an empty request answers with a view of
            // the stored list.
            var avaliableDomains = GetAvaliableDomains(domainsListType);

            if (domainsToDelete?.Domains == null || !domainsToDelete.Domains.Any())
            {
                Logger.Warn("DomainsListService DeleteDomains: domainsToDelete is null or domain list is empty");
                // Nothing to delete: returns the stored list's view with the caller's page
                // clamped, and nothing is saved.
                return CreateEmptyDomainsState(avaliableDomains, currentPage);
            }

            if (avaliableDomains?.Domains == null || !avaliableDomains.Domains.Any())
            {
                Logger.Warn("DomainsListService DeleteDomains: avaliableDomains is null or empty");
                // When nothing is stored there is nothing to remove, so a blank state is returned.
                return CreateEmptyDomainsState();
            }
            // Deletion matches by name, case-insensitively; Uids in the request are ignored.
            var nodesToExclude = new HashSet<string>(domainsToDelete.Domains.Select(d => d.Name), StringComparer.OrdinalIgnoreCase);
            var filteredResults = avaliableDomains.Domains.Where(d => !nodesToExclude.Contains(d.Name)).ToList();
            // A fresh list keeps the stored Enabled flag and holds only the surviving items.
            var newDomainsList = new DomainsList
            {
                Enabled = avaliableDomains.Enabled,
                Domains = { filteredResults }
            };
            SaveDomainsList(newDomainsList, domainsListType);
            Logger.InfoAfterCall();
            // The page is clamped to the shrunken list. For example, on page 2 of a 51-item list,
            // deleting two items leaves 49 items in 2 pages, so page 1 is shown.
            return CreateEmptyDomainsState(newDomainsList, currentPage);
        }

        private static DomainsList GetDataPage(DomainsList domainsList, uint page, int countItemsPerPage)
        {
            if (domainsList?.Domains == null || !domainsList.Domains.Any())
            {
                Logger.Warn("DomainsListService GetDataPage: DomainsList == null || empty");
                // An empty page still carries the source list's Enabled flag, or false when the
                // source is null.
                return new DomainsList { Enabled = domainsList?.Enabled ?? false };
            }
            var result = new DomainsList { Enabled = domainsList.Enabled };

            // Page N covers items N*25 through N*25+24. For example, page 1 covers items 25 to 49;
            // a page past the end yields no items.
            var range = domainsList.Domains.Skip((int)page * countItemsPerPage).Take(countItemsPerPage);

            foreach (var domain in range)
            {
                // The page holds the same Domain objects as the source list, so changing them
                // changes the source.
                result.Domains.Add(domain);
            }
            return result;
        }

        private static uint GetEnabledDomainsCount(DomainsList allDomainsList)
        {
            if (allDomainsList?.Domains == null)
            {
                Logger.Warn("DomainsListService GetEnabledDomainsCount: allDomainsList == null || allDomainsList.Domains == null");
                return 0;
            }
            // Counts across the whole list passed in, not just one page.
            return (uint)allDomainsList.Domains.Count(d => d.Enabled);
        }

        private DomainsState CreateEmptyDomainsState()
        {
            // TotalEnabledDomainsCount is left at its default, and the page list is enabled but
            // empty.
            return new DomainsState
            {
                CurrentPage = 0,
                TotalPageCount = 0,
                CurrentDomainsList = new DomainsList(true)
            };
        }

        /// <inheritdoc />
        public DomainsList GetDomainsList(DomainsListType domainsListType)
        {
            // Public alias of GetAvaliableDomains; it returns whatever the store returns, null
            // included.
            return GetAvaliableDomains(domainsListType);
        }

        /// <inheritdoc />
        public void SaveDomainsList(DomainsList domainsList, DomainsListType domainsListType)
        {
            var avaliableDomains = GetDomainsList(domainsListType);

            // do nothing in case if equal
            if (avaliableDomains != null && domainsList != null && Equals(avaliableDomains, domainsList))
            {
                return;
            }

            // Persisting comes before publishing, so a listener that reloads on the message sees
            // the new list.
            preferencesService.SaveDomainsList(domainsList, domainsListType);

            var message = new ServiceDomainsListChangedMessage(domainsListType);
            communicationService.Publish(message);
        }

        /// <inheritdoc />
        public void ExportDomainsList(string path, DomainsListType domainsListType)
        {
            try
            {
                Logger.InfoBeforeCall();

                // The list type is written as the custom type tag so that an import can compare
                // it.
                var serializable = SerializableMessage<DomainsList>.Create(GetDomainsList(domainsListType))
                                                                   .SetCustomType(domainsListType);
                serializable.Serialize(path);

                Logger.InfoAfterCall();
            }
            catch (Exception exception)
            {
                // Every failure, including serialization and file errors, is logged and swallowed,
                // so the caller gets no signal that the export failed.
                Logger.Error("DomainsListService::ExportDomainsList Exception: {0}", exception);
            }
        }

        /// <inheritdoc />
        public DomainsList ImportDomainsList(string path, DomainsListType domainsListType)
        {
            Logger.InfoBeforeCall();

            try
            {
                var serializable = SerializableMessage<DomainsList>.DeserializeFromFile(path);
                // A file exported for another list type is only logged; its contents are still
                // saved under the requested type.
                if (!serializable.IsCustomTypeEqual(domainsListType))
                {
                    Logger.Info("DomainsListService::ImportDomainsList new domains list type {0}, current is {1}", serializable.CustomTypeName, domainsListType);
                }

                // A missing schema version counts as 0, and any version other than 1 only produces
                // a warning; the import continues.
                if (serializable.SchemaVersion.GetValueOrDefault() != 1u)
                {
                    Logger.Warn("DomainsListService::ImportDomainsList domains list type {0} version {1}, current is {2}", domainsListType, serializable.SchemaVersion, 1u);
                }

                // The imported list replaces the stored one through the usual compare, persist and
                // publish path.
                SaveDomainsList(serializable.Value, domainsListType);

                Logger.InfoAfterCall();
                return serializable.Value;
            }
            catch (SerializableMessageException exception)
            {
                Logger.Error("DomainsListService::ImportDomainsList Exception: {0}", exception);
                // Only SerializableMessageException is caught here, and it is rethrown after
                // logging; other exceptions propagate unlogged.
                throw;
            }
        }

        private DomainsList GetAvaliableDomains(DomainsListType domainsListType)
        {
            // Single read path for every method in this class.
            return preferencesService.GetDomainsList(domainsListType);
        }

        /// <summary>
        /// Returns inner state of domains list: current page, pages count, domains per page
        /// </summary>
        /// <param name="domainsList">Current domain list</param>
        /// <param name="currentPage">Index of the current page</param>
        /// <returns>Inner state</returns>
        private DomainsState CreateEmptyDomainsState(DomainsList domainsList, uint currentPage)
        {
            // Unlike CreateDomainState, this clamps the requested page. For example, page 5 with 3
            // pages becomes page 2, and an empty list gives page 0.
            var totalPageCount = (uint)Math.Ceiling(domainsList.Domains.Count / (double)ITEMS_PER_PAGE);

            uint selectedPage = Math.Min(currentPage, totalPageCount > 0 ? totalPageCount - 1 : FIRST_PAGE_INDEX);

            // Create description for result to return
            var result = new DomainsState
            {
                CurrentPage = selectedPage,
                TotalPageCount = totalPageCount,
                TotalEnabledDomainsCount = GetEnabledDomainsCount(domainsList),
                CurrentDomainsList = GetDataPage(domainsList, selectedPage, ITEMS_PER_PAGE)
            };
            return result;
        }

        /// <inheritdoc />
        public DomainsState GetDomainsState(uint page, string searchQuery, DomainsListType domainsListType)
        {
            // Failures are logged and rethrown, so callers still see the exception.
            try
            {
                Logger.InfoBeforeCall();
                var result = ApplySearchFilter(page, searchQuery, domainsListType);
                Logger.InfoAfterCall();
                return result;
            }
            catch (Exception exception)
            {
                Logger.Error("Exception on GetDomainsState, exception: {0}", exception);
                throw;
            }
        }

        /// <summary>
        /// Search model with given search pattern
        /// </summary>
        /// <param name="page">Page index</param>
        /// <param name="searchPattern">Pattern for filtering</param>
        /// <param name="domainsListType">Configurable type list</param>
        /// <returns> Filtered domain model </returns>
        private DomainsState ApplySearchFilter(uint page, string searchPattern, DomainsListType domainsListType)
        {
            var availableDomains = GetAvaliableDomains(domainsListType);
            if (availableDomains?.Domains == null || !availableDomains.Domains.Any())
            {
                Logger.Warn("DomainsListService ApplySearchFilter: availableDomains == null or null domains list");
                return CreateEmptyDomainsState();
            }

            // An empty or whitespace pattern keeps every domain.
            var filteredResults = availableDomains.Domains.ToList();
            if (!string.IsNullOrWhiteSpace(searchPattern))
            {
                filteredResults = availableDomains.Domains.Where(d => d.Name.ContainsIgnoreCase(searchPattern)).ToList();
            }

            // The filtered copy keeps the stored list's Enabled flag for the returned page.
            var newDomainsList = new DomainsList { Enabled = availableDomains.Enabled };
            newDomainsList.Domains.AddRange(filteredResults);

            // Paging is computed over the filtered results, not the whole list.
            var totalPageCount = (uint)Math.Ceiling(filteredResults.Count / (double)ITEMS_PER_PAGE);

            uint selectedPage = totalPageCount > 0 ? page : 0;
            // Clamps the requested page into range. For example, 30 matches give 2 pages, so a
            // request for page 4 returns page 1; with no matches the page is 0.
            selectedPage = Math.Min(totalPageCount > 0 ? totalPageCount - 1 : 0,
                                    selectedPage);

            var result = new DomainsState
            {
                CurrentPage = selectedPage,
                TotalPageCount = totalPageCount,
                TotalEnabledDomainsCount = GetEnabledDomainsCount(availableDomains),
                CurrentDomainsList = GetDataPage(newDomainsList, selectedPage, ITEMS_PER_PAGE)
            };

            return result;
        }

        /// <inheritdoc />
        public bool IsDomainExists(string domain, DomainsListType domainsListType)
        {
            try
            {
                Logger.InfoBeforeCall();

                // Blank input answers false without reading the store.
                if (string.IsNullOrWhiteSpace(domain))
                {
                    Logger.Info("DomainsListService IsDomainExists: domain parameter is null or empty");
                    return false;
                }

                // Surrounding whitespace is trimmed, so " example.com " matches "example.com";
                // case is ignored by the comparison below.
                domain = domain.Trim().ToLowerInvariant();

                var domainsList = GetAvaliableDomains(domainsListType);

                if (domainsList == null || domainsList.Domains == null || !domainsList.Domains.Any())
                {
                    Logger.Verbose("DomainsListService IsDomainExists: domainsList == null or domains is empty");
                    return false;
                }

                // Only exact whole-name matches count; substrings do not.
                var result = domainsList.Domains.Any(d => d.Name.EqualsIgnoreCase(domain));

                Logger.InfoAfterCall();
                return result;
            }
            catch (Exception exception)
            {
                Logger.Error("Exception on isDomainExists, exception: {0}", exception);
                throw;
            }
        }
    }
}
