using Sollenix.Commons.Backend.Dto;
using Sollenix.Service.Models.Model.AdBlocker;

namespace Sollenix.Service.AdBlocker
{
    /// <summary>
    /// Service for managing language groups
    /// </summary>
    public interface IFilterLanguageGroupsService
    {
        /// <summary>
        /// Gets languages filters groups
        /// </summary>
        FilterLanguageGroup[] FiltersLanguageGroups { get; }

        /// <summary>
        /// Update filters metadata
        /// </summary>
        /// <param name="filtersMetaDto">Filters metadata dto</param>
        void UpdateLanguageFiltersGroups(FiltersMetaDto filtersMetaDto);
    }
}
