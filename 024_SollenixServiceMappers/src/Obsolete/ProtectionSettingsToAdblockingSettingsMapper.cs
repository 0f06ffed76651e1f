/*
 * Maps the ad blocker flag and the two regional filter flags between protection settings and the
 * service's ad-blocking settings, in both directions.
 */
using Sollenix.Commons.Mapping;
using Sollenix.Commons.Model.Enums;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Models;

namespace Sollenix.Service.Mappers.Obsolete
{
    public class ProtectionSettingsToAdblockingSettingsMapper : AutoMapper<ProtectionSettings, Models.AdblockingSettings>
    {
        protected override void MapInternal(ProtectionSettings source, Models.AdblockingSettings target)
        {
            target.Enabled = source.IsAdBlockerEnabled;

            // init If not inited
            target.RegionalFiltersSettings ??= new Models.RegionalFiltersSettings();

            // Both regional flags are written into the target's existing regional object when it
            // had one.
            target.RegionalFiltersSettings.AutoDetectRegionalList = source.IsLanguagesFiltersAutoDetectionEnabled;
            target.RegionalFiltersSettings.Enabled = source.IsLanguageSpecificFilteringEnabled;
        }

        protected override void MapInternal(Models.AdblockingSettings source, ProtectionSettings target)
        {
            target.IsAdBlockerEnabled = source.Enabled;

            var regionalFilters = source.RegionalFiltersSettings;
            // Without regional settings in the source, the target's two language filter flags stay
            // as they were.
            if (regionalFilters != null)
            {
                target.IsLanguagesFiltersAutoDetectionEnabled = regionalFilters.AutoDetectRegionalList;
                target.IsLanguageSpecificFilteringEnabled = regionalFilters.Enabled;
            }
        }
    }
}
