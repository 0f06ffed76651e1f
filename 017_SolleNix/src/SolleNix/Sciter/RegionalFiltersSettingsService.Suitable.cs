using System.Linq;
using SolleNix.Sciter.Types;
using Sollenix.UI;
using Sollenix.UI.SciterMapping;
using Sollenix.UI.SciterMapping.SciterModelMappingServices;

namespace SolleNix.Sciter
{
	/// <summary>
    /// This class is the endpoint for sciter application with all regional filter-related methods implementation.
    /// </summary>
    public class RegionalFiltersSettingsService : IRegionalFiltersSettingsService
    {
        #region fields

        /// <summary>
        /// Mapping service.
        /// </summary>
        private IMappingService<RegionalFiltersSettings> m_RegionalFiltersSettingsMappingService;
        #endregion

        /// <summary>
        /// Creates the service and resolves its dependencies.
        /// </summary>
        public RegionalFiltersSettingsService()
        {
            // The mapping service is resolved once, at construction.
            ResolveServices();
        }

        /// <summary>
        /// Resolves services via IoC.
        /// </summary>
        private void ResolveServices()
        {
            m_RegionalFiltersSettingsMappingService = ClientServiceLocator.IoC.Resolve<IMappingService<RegionalFiltersSettings>>();
        }

        /// <summary>
        /// Returns the regional filters settings.
        /// </summary>
        public RegionalFiltersSettings GetRegionalFiltersSettings(EmptyValue obj)
        {
            return m_RegionalFiltersSettingsMappingService.GetValue();
        }

        /// <summary>
        /// Sets filters settings.
        /// </summary>
        /// <param name="regionalFiltersSettings">Filter settings.</param>
        public OperationResult SetRegionalFiltersSettings(RegionalFiltersSettings regionalFiltersSettings)
        {
            return OperationHelper.Run(() => m_RegionalFiltersSettingsMappingService.SaveValue(regionalFiltersSettings));
        }

        /// <summary>
        /// Enables regional filter.
        /// </summary>
        public OperationResult EnableRegionalFilterByLanguageCode(StringValue languageCode)
        {
            // Language codes are matched against each filter's Region by exact string equality.
            return OperationHelper.Run(() => ChangeRegionalFilterState(languageCode.Value, true));
        }
        
        /// <summary>
        /// Disables regional filter.
        /// </summary>
        public OperationResult DisableRegionalFilterByLanguageCode(StringValue languageCode)
        {
            return OperationHelper.Run(() => ChangeRegionalFilterState(languageCode.Value, false));
        }

        /// <summary>
        /// Changes filter state.
        /// </summary>
        /// <param name="language">Language.</param>
        /// <param name="isEnabled">State.</param>
        private void ChangeRegionalFilterState(string language, bool isEnabled)
        {
            // First throws when no filter has this Region. Inside OperationHelper.Run that
            // surfaces as a failed result for an unknown code.
            if (m_RegionalFiltersSettingsMappingService.GetValue().RegionalLists.RegionalFilter.First(it => it.Region == language).Enabled == isEnabled)
            {
                // Returns early when the filter is already in the requested state, so ApplyChanges
                // is not called.
                return;
            }

            // The filter is looked up again on the value given to ApplyChanges, because that
            // object need not be the one read for the check.
            m_RegionalFiltersSettingsMappingService.ApplyChanges(value => value.RegionalLists.RegionalFilter.First(it => it.Region == language).Enabled = isEnabled);
        }
    }
}
