/*
 * Maps the settings read from an import URL between the service model and the UI model. After the
 * base mapping, four string collections are each replaced with the source's entries. These are the
 * filter names, custom filter names, DNS filters and user script names.
 */
using SolleNix.Utils.HashUtils;
using Sollenix.Commons.Mapping;
using ServiceModelsName = Sollenix.Service.Models;
using Sollenix.UI.Models;


namespace Sollenix.UI.Mappers.ServiceMapping
{
    [SupportedVersionHash(1888425218)]

    [CreatesMappingFor(typeof(SettingsFromImportUrl))]
    public class SettingsFromImportUrlServiceMapper : AutoMapper<ServiceModelsName.SettingsFromImportUrl, SettingsFromImportUrl>
    {
        protected override void MapInternal(ServiceModelsName.SettingsFromImportUrl source, SettingsFromImportUrl target)
        {
            base.MapInternal(source, target);
            // Each collection is cleared, then filled in one call from the matching source
            // collection. The target ends up mirroring the source, and an empty source list leaves
            // that collection empty. The four pairs are independent, so their order does not
            // matter.
            target.FiltersNames.Clear();
            target.FiltersNames.Add(source.FiltersNames);
            target.CustomFiltersNames.Clear();
            target.CustomFiltersNames.Add(source.CustomFiltersNames);
            target.DnsFilters.Clear();
            target.DnsFilters.Add(source.DnsFilters);
            target.UserScriptsNames.Clear();
            target.UserScriptsNames.Add(source.UserScriptsNames);
        }		
	
        protected override void MapInternal(SettingsFromImportUrl source, ServiceModelsName.SettingsFromImportUrl target)
        {
            base.MapInternal(source, target);
            // This is the same clear-then-add pattern as the other direction. Without the clears,
            // importing into a reused service object would merge old and new names, and duplicates
            // could appear.
            target.FiltersNames.Clear();
            target.FiltersNames.Add(source.FiltersNames);
            target.CustomFiltersNames.Clear();
            target.CustomFiltersNames.Add(source.CustomFiltersNames);
            target.DnsFilters.Clear();
            target.DnsFilters.Add(source.DnsFilters);
            target.UserScriptsNames.Clear();
            target.UserScriptsNames.Add(source.UserScriptsNames);
        }
	}
}
