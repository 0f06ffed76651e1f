/*
 * Turns filter and filter-group metadata DTOs into the domain objects FilterSubscription and
 * FilterGroup by copying fields across. Localization arrays are converted by two private
 * GetLocalizationsFromMeta overloads, and the compiler picks one by the element type passed in.
 * The subscription mapping also reduces the language entries to a plain list of language codes.
 */
using System.Collections.Generic;
using System.Linq;
using Sollenix.Domain.Filters;
using FilterInfoMetaDto = Sollenix.Global.Backend.Dto.FilterInfoMetaDto;
using FilterInfoMetaLocalization = Sollenix.Global.Backend.Dto.FilterInfoMetaLocalizationDto;

namespace Sollenix.Service.Dto
{
    public static class FilterDtoHelper
    {
        public static FilterSubscription GetFilterSubscriptionsFromMeta(FilterInfoMetaDto filtersInfoMetaDto)
        {
            // LastUpdateCheckTime and TimeUpdated are both set from the meta's LastUpdateTime, so
            // the two start out equal.
            var result = new FilterSubscription
            {
                GroupId = filtersInfoMetaDto.GroupId,
                Name = filtersInfoMetaDto.Name,
                DisplayNumber = filtersInfoMetaDto.DisplayNumber,
                FilterId = filtersInfoMetaDto.FilterId,
                Description = filtersInfoMetaDto.Description,
                Expires = filtersInfoMetaDto.Expires,
                Homepage = filtersInfoMetaDto.Homepage,
                Version = filtersInfoMetaDto.Version,
                LastUpdateCheckTime = filtersInfoMetaDto.LastUpdateTime,
                TimeUpdated = filtersInfoMetaDto.LastUpdateTime,
                Localizations = GetLocalizationsFromMeta(filtersInfoMetaDto.Localizations)
            };

            // Languages is always set to a list, which is empty when FilterLanguageDto is null;
            // entries with a null or empty Language are dropped, so "en", "", "de" gives ["en",
            // "de"].
            var langs = new List<string>();
            if (filtersInfoMetaDto.FilterLanguageDto != null)
            {
                foreach (var t in filtersInfoMetaDto.FilterLanguageDto)
                {
                    if (string.IsNullOrEmpty(t.Language))
                    {
                        continue;
                    }

                    langs.Add(t.Language);
                }
            }

            result.Languages = langs;

            return result;
        }

        /// <summary>
        /// Entries keep their source order; a null sequence makes Select throw
        /// ArgumentNullException, since only the language entries are null-checked.
        /// </summary>
        private static List<FilterLocalization> GetLocalizationsFromMeta(IEnumerable<FilterInfoMetaLocalization> filtersGroupLocalizationsMeta)
        {
            return filtersGroupLocalizationsMeta.Select(e => new FilterLocalization { Name = e.Name, Description = e.Description, LanguageCode = e.Language }).ToList();
        }

        /// <summary>
        /// The meta's GroupName becomes the group's Name.
        /// </summary>
        public static FilterGroup GetFilterGroupFromMeta(FilterGroupMetaDto filterGroupMetaDto)
        {
            var filterGroup = new FilterGroup
            {
                GroupId = filterGroupMetaDto.GroupId,
                Name = filterGroupMetaDto.GroupName,
                DisplayNumber = filterGroupMetaDto.DisplayNumber,
                Localizations = GetLocalizationsFromMeta(filterGroupMetaDto.Localizations),
            };

            return filterGroup;
        }

        /// <summary>
        /// Group localizations carry only a name and language code, with no description.
        /// </summary>
        private static List<FilterGroupLocalization> GetLocalizationsFromMeta(IEnumerable<FilterGroupMetaLocalization> filtersGroupLocalizationsMeta)
        {
            return filtersGroupLocalizationsMeta.Select(e => new FilterGroupLocalization { GroupName = e.GroupName, LanguageCode = e.Language }).ToList();
        }
    }
}
