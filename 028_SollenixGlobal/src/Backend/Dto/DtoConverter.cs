using System;
using System.Collections.Generic;
using System.Linq;

using Sollenix.Global.Localization;
using Sollenix.Global.Model.AdBlocker;

namespace Sollenix.Global.Backend.Dto
{
    /// <summary>
    /// Common converter from DTO backend objects into client model objects
    /// </summary>
    public abstract class DtoConverter
    {
        /// <summary>
        /// Converts filter meta to filter subscription
        /// </summary>
        /// <param name="filterMetaDto">Category dto</param>
        /// <param name="filtersLocalizationMetaDto">Filters localization meta dto</param>
        /// <returns>Converted subscription object</returns>
        public static FilterSubscription FilterMetaDtoToFilterSubscription(FilterMetaDto filterMetaDto, FiltersLocalizationMetaDto filtersLocalizationMetaDto)
        {
            // A null localization object, or one with no entry for this filter's id, leads to an
            // empty localization list instead of a lookup failure. Tags and Languages are copied
            // with ToList, so both must be non-null. A missing suggested default language falls
            // back to SUGGESTED_LANGUAGE_CODE_OTHER.
            return new FilterSubscription(filterMetaDto.Filter)
            {
                FilterId = filterMetaDto.FilterId,
                Name = filterMetaDto.Name,
                Description = filterMetaDto.Description,
                Tags = filterMetaDto.Tags.ToList(),
                Group = filterMetaDto.GroupId,
                DisplayNumber = filterMetaDto.DisplayNumber,
                LanguageCodes = filterMetaDto.Languages.ToList(),
                HomePage = filterMetaDto.HomePage,
                Version = filterMetaDto.Version,
                Expires = filterMetaDto.Expires,
                ClosedBy = filterMetaDto.ClosedBy,
                Obsoletes = filterMetaDto.Obsoletes,
                AllowFilterSequences = filterMetaDto.AllowSequences,
                MaxFilterSequenceSize = filterMetaDto.SequencesMaxSize,
                FilterSequenceDelimiter = filterMetaDto.SequencesDelimiter,
                PreselectedDefaultLanguage = filterMetaDto.IsPreselectedDefaultLanguage,
                SuggestedLanguageCode = filterMetaDto.SuggestedDefaultLanguage ?? FilterSubscription.SUGGESTED_LANGUAGE_CODE_OTHER,
                Rank = filterMetaDto.Ranking,
                IsForDiscordPlatform = filterMetaDto.IsForDiscordPlatform,
                IsForWindowsNine = filterMetaDto.IsForWinNine,
                IsForWindowsTen = filterMetaDto.IsForWinTen,
                IsForWin10X = filterMetaDto.IsForWin10X,
                IsForMacos11X = filterMetaDto.IsForMac11X,
                LocalizationItems = ConvertFilterLocalizationItems(filtersLocalizationMetaDto == null || !filtersLocalizationMetaDto.FiltersLocalization.ContainsKey(filterMetaDto.FilterId) ? new Dictionary<string, FilterLocalizationItemDto>() : filtersLocalizationMetaDto.FiltersLocalization[filterMetaDto.FilterId])
            };
        }

        /// <summary>
        /// Converts FilterLocalizationItemDto to localization items
        /// </summary>
        /// <param name="localizationItems">Filter localization item DTO object</param>
        /// <returns>List of localization items</returns>
        private static List<LocalizationItem> ConvertFilterLocalizationItems(Dictionary<string, FilterLocalizationItemDto> localizationItems)
        {
            // Each dictionary key (the language code) becomes one item carrying that language's
            // name and description, so two languages give two items. An empty dictionary gives an
            // empty list, and null for the dictionary itself is never passed from this class.
            return localizationItems.Select(n => new LocalizationItem(n.Key, n.Value.Name, n.Value.Description)).ToList();
        }

        /// <summary>
        /// Converts filter group DTO object to filter subscription group
        /// </summary>
        /// <param name="groupMetaDto">Filter group DTO object</param>
        /// <param name="filterLocalizationDto">Filter group localization DTO object</param>
        /// <returns>Filter subscription group</returns>
        public static FilterSubscriptionGroup FilterGroupMetaDtoToFilterGroup(GroupMetaDto groupMetaDto, FiltersLocalizationMetaDto filterLocalizationDto)
        {
            // Works like the filter conversion: with no localization object, or no entry for this
            // group id, the group gets an empty localization list. Lookup is by the integer group
            // id, which must match the keys of the "groups" dictionary in the localization file.
            return new FilterSubscriptionGroup
            {
                GroupId = groupMetaDto.GroupId,
                GroupName = groupMetaDto.GroupName,
                DisplayNumber = groupMetaDto.DisplayNumber,
                LocalizationItems = ConvertGroupLocalizationItems(filterLocalizationDto == null || !filterLocalizationDto.GroupsLocalization.ContainsKey(groupMetaDto.GroupId) ? new Dictionary<string, FilterGroupLocalizationItemDto>() : filterLocalizationDto.GroupsLocalization[groupMetaDto.GroupId])
            };
        }

        /// <summary>
        /// Converts FilterGroupLocalizationItemDto to localization items
        /// </summary>
        /// <param name="localizationItems">Filter group localization item DTO object</param>
        /// <returns>List of localization items</returns>
        private static List<LocalizationItem> ConvertGroupLocalizationItems(Dictionary<string, FilterGroupLocalizationItemDto> localizationItems)
        {
            // Groups carry only a localized name, so each item is built from the language code and
            // the name alone, with no description.
            return localizationItems.Select(n => new LocalizationItem(n.Key, n.Value.GroupName)).ToList();
        }
    }
}
