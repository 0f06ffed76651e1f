/*
 * Maps the language-specific filtering switch, the auto-detection flag and the regional filter
 * list. The list is handled through the concrete RegionalFilterSettingsMapper, since its
 * MapRegionalFilters overloads are not part of IMapper.
 */
namespace Sollenix.UI.SciterMapping.Mapping
{
    using SolleNix.Utils.HashUtils;

    using Sollenix.Commons.Mapping;
    using Sollenix.Global.Model.Settings;

    using SolleNix.Sciter.Types;

    [CreatesMappingFor(typeof(RegionalFiltersSettings))]
    [SupportedVersionHash(-1593620833)]
    public class ProtectionSettingsToRegionalFiltersSettingsMapper : AutoMapper<ProtectionSettings, RegionalFiltersSettings>
    {
        private readonly RegionalFilterSettingsMapper m_RegionalFilterMapper;

        public ProtectionSettingsToRegionalFiltersSettingsMapper(RegionalFilterSettingsMapper regionalFilterMapper)
        {
            m_RegionalFilterMapper = regionalFilterMapper;
        }

        protected override void MapInternal(ProtectionSettings source, RegionalFiltersSettings target)
        {
            target.Enabled = source.IsLanguageSpecificFilteringEnabled;
            target.AutoDetectRegionalList = source.IsLanguagesFiltersAutoDetectionEnabled;
            // Updates only the UI entries whose Uid matches a model entry; it adds or removes no
            // UI entries.
            m_RegionalFilterMapper.MapRegionalFilters(source.RegionalFilters, target.RegionalLists);
        }

        protected override void MapInternal(RegionalFiltersSettings source, ProtectionSettings target)
        {
            target.IsLanguageSpecificFilteringEnabled = source.Enabled;
            target.IsLanguagesFiltersAutoDetectionEnabled = source.AutoDetectRegionalList;
            // Replaces the whole model list. A null RegionalLists sets RegionalFilters to null.
            target.RegionalFilters = m_RegionalFilterMapper.MapRegionalFilters(source.RegionalLists);
        }
    }
}
