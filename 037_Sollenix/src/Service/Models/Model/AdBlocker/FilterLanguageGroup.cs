/*
 * Pairs a set of language codes with the IDs of filters picked from filter metadata; the IDs are
 * computed once in the constructor and exposed read-only for data-contract serialization.
 */
using Sollenix.Commons.Backend.Dto;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Sollenix.Service.Models.Model.AdBlocker
{
    [DataContract]
    public class FilterLanguageGroup
    {
        [DataMember]
        public string[] LanguageCodes { get; private set; }

        [DataMember]
        public int[] FilterIds { get; private set; }

        private static int[] GetParanoidFilterIds(FiltersMetaDto filtersMetaDto, SortedSet<int> tagsSet)
        {
            // Keeps filters tagged 10 that also share a tag with tagsSet, in metadata order; e.g.
            // tags {10, 7} with tagsSet {7} match, tags {10} alone does not.
            return filtersMetaDto.Filters
                .Where(f => f.Tags.Contains(10) && (f.Tags?.Intersect(tagsSet).Any() ?? false))
                .Select(f => f.FilterId)
                .ToArray();
        }

        public FilterLanguageGroup(string[] languages, FiltersMetaDto filtersMetaDto, SortedSet<int> tagsSet)
        {
            LanguageCodes = languages;
            FilterIds = GetParanoidFilterIds(filtersMetaDto, tagsSet);
        }
    }
}
