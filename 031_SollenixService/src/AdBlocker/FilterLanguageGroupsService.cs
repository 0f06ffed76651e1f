/*
 * Builds groups of language-tagged filters from backend filter metadata and caches them. The first
 * read of FiltersLanguageGroups fetches the metadata from the backend and builds the cache.
 * UpdateLanguageFiltersGroups rebuilds the cache from metadata it is given and schedules a
 * ServiceFilterLanguageGroupsChangedMessage. The build picks language tags by keyword prefix and
 * maps each language tag id to a set of tag ids found together on qualifying filters. Each
 * distinct set becomes a FilterLanguageGroup. Reads and rebuilds hold syncRoot, and the nested
 * lock taken when the getter loads is allowed because C# locks are reentrant.
 */
using System.Collections.Generic;
using System.Linq;
using Sollenix.Commons.Backend;
using Sollenix.Commons.Backend.Dto;
using Sollenix.Ipc.Events;
using Sollenix.Service.Models.Model.AdBlocker;
using SolleNix.Utils.Client;
using SolleNix.Utils.Collections;
using SolleNix.Utils.Ipc.Events;
using xz;
using LOG = SolleNix.Utils.Base.Logging.Logger;

namespace Sollenix.Service.AdBlocker
{
    /// <summary>
    /// Filters language group service for filters on the backend
    /// </summary>
    public class FilterLanguageGroupsService : IFilterLanguageGroupsService
    {
        private readonly IBackendClient backendClient;
        private readonly ICommunicationService communicationService;
        /// <summary>
        /// Lets Distinct treat two dictionary values as the same group only when they are the same
        /// SortedSet instance, not when they hold the same ids.
        /// </summary>
        private readonly ReferenceEqualityComparer referenceComparer;
        private FilterLanguageGroup[] filtersLanguageGroups;
        private const string LanguageTagPrefix = "lang:";
        private readonly object syncRoot = new object();

        /// <summary>
        /// Constructor
        /// </summary>
        public FilterLanguageGroupsService(IBackendClient backendClient, ICommunicationService communicationService)
        {
            this.backendClient = backendClient;
            this.communicationService = communicationService;
            referenceComparer = new ReferenceEqualityComparer();
        }

        /// <summary>
        /// Filters groups by language
        /// </summary>
        public FilterLanguageGroup[] FiltersLanguageGroups
        {
            get
            {
                lock (syncRoot)
                {
                    if (filtersLanguageGroups == null)
                    {
                        // The backend call runs while syncRoot is held, so other readers wait
                        // until loading finishes.
                        LoadFiltersMeta();
                    }

                    return filtersLanguageGroups;
                }
            }
        }

        /// <summary>
        /// Get filter meta from the backend
        /// </summary>
        private void LoadFiltersMeta()
        {
            var filtersMetaDto = backendClient.GetFiltersMeta();
            UpdateLanguageFiltersGroups(filtersMetaDto);
        }

        /// <summary>
        /// Update all language filters group from the backend via GetFiltersMeta()
        /// </summary>
        public void UpdateLanguageFiltersGroups(FiltersMetaDto filtersMetaDto)
        {
            lock (syncRoot)
            {
                var languageTagDtos = GetLanguageTags(filtersMetaDto);
                var languagesDictionary = BuildLanguagesDictionary(filtersMetaDto, languageTagDtos);
                // Several language ids can point at one shared set, so reference-distinct values
                // give one group per set. Each id is turned back into its tag's keyword with every
                // occurrence of the ahj.xY() prefix removed. First always finds the tag, because
                // the sets only hold ids taken from languageTagDtos.
                filtersLanguageGroups = languagesDictionary.Values.Distinct<SortedSet<int>>(referenceComparer).Select(group => new FilterLanguageGroup(group.Select(tagId => languageTagDtos.First(tag => tag.Id == tagId).Keyword.Replace(ahj.xY(), string.Empty)).ToArray(), filtersMetaDto, group)).ToArray();
                communicationService.Schedule(new ServiceFilterLanguageGroupsChangedMessage());
            }
        }

        private static TagDto[] GetLanguageTags(FiltersMetaDto filtersMetaDto)
        {
            // Keeps tags whose keyword starts with the ahj.xY() value. Select(tag => tag) returns
            // each tag unchanged.
            return filtersMetaDto.Tags.Where(tag => tag.Keyword.StartsWith(ahj.xY())).Select(tag => tag).ToArray();
        }

        /// <summary>
        /// Build language filters group
        /// </summary>
        private static Dictionary<int, SortedSet<int>> BuildLanguagesDictionary(FiltersMetaDto filtersMetaDto, IEnumerable<TagDto> languageTagDtos)
        {
            var ints = languageTagDtos.Select(tag => tag.Id).ToArray();
            var dictionary = new Dictionary<int, SortedSet<int>>();

            foreach (var filterMetaDto in filtersMetaDto.Filters)
            {
                // Only filters that carry tag id 10 take part in grouping.
                if (!filterMetaDto.Tags.Contains(10))
                {
                    continue;
                }

                var ints2 = filterMetaDto.Tags.Intersect(ints).ToArray();
                if (!ints2.Any())
                {
                    continue;
                }

                // Language ids that already have a key are merged into the existing set of the
                // first such key. For example, filter A with language ids {101,102} maps keys 101
                // and 102 to the set {101,102}. Filter B with {102,103} then extends that set to
                // {101,102,103} through key 102.
                var ints3 = dictionary.Keys.Intersect(ints2).ToArray();
                if (ints3.Any())
                {
                    var value = ints3.First();
                    foreach (var item in ints2)
                    {
                        dictionary[value].Add(item);
                    }
                }

                // New keys get a fresh set made only from this filter's ids. In the example, key
                // 103 maps to a new set {102,103}, which is a different instance from the one that
                // keys 101 and 102 share.
                var item2 = new SortedSet<int>(ints2);
                foreach (var item in ints2)
                {
                    if (!ints3.Contains(item))
                    {
                        dictionary[item] = item2;
                    }
                }
            }

            return dictionary;
        }
    }
}
