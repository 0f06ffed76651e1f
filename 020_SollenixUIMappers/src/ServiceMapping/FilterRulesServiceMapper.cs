/*
 * Maps filter rules between the service model and the UI model. The base mapping runs first. Then
 * the Rules and DisabledRules string collections are each replaced with the source's entries. Both
 * directions do this the same way.
 */
using SolleNix.Utils.HashUtils;
using Sollenix.Commons.Mapping;
using ServiceModelsName = Sollenix.Service.Models;
using Sollenix.UI.Models;

namespace Sollenix.UI.Mappers.ServiceMapping
{
    [SupportedVersionHash(6665339)]
    [CreatesMappingFor(typeof(FilterRules))]
	public class FilterRulesServiceMapper : AutoMapper<ServiceModelsName.FilterRules, FilterRules>
	{
        protected override void MapInternal(ServiceModelsName.FilterRules source, FilterRules target)
        {
			base.MapInternal(source, target);
            // Each collection is cleared, then filled with all source entries in one call. The
            // result mirrors the source rather than appending to it, even when the same target is
            // mapped more than once.
            target.Rules.Clear();
            target.Rules.Add(source.Rules);
            target.DisabledRules.Clear();
            target.DisabledRules.Add(source.DisabledRules);
        }

        protected override void MapInternal(FilterRules source, ServiceModelsName.FilterRules target)
        {
			base.MapInternal(source, target);
            target.Rules.Clear();
            target.Rules.Add(source.Rules);
            target.DisabledRules.Clear();
            target.DisabledRules.Add(source.DisabledRules);
        }
	}
}
