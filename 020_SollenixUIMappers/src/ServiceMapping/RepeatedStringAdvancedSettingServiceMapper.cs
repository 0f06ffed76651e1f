/*
 * Maps an advanced setting whose value is a list of strings between the service model and the UI
 * model. The base mapping runs first, then the Value list is replaced.
 */
using SolleNix.Utils.HashUtils;
using Sollenix.Commons.Mapping;
using Sollenix.UI.Models;
using ServiceModelsName = Sollenix.Service.Models;


namespace Sollenix.UI.Mappers.ServiceMapping
{
    [SupportedVersionHash(-138299733)]

    [CreatesMappingFor(typeof(RepeatedStringAdvancedSetting))]
    public class RepeatedStringAdvancedSettingServiceMapper : AutoMapper<ServiceModelsName.RepeatedStringAdvancedSetting, RepeatedStringAdvancedSetting>
    {
        protected override void MapInternal(ServiceModelsName.RepeatedStringAdvancedSetting source, RepeatedStringAdvancedSetting target)
        {
            base.MapInternal(source, target);
            // Clearing before the bulk add makes Value a copy of the source entries. Without it,
            // mapping onto a reused target would append to the old values.
            target.Value.Clear();
            target.Value.Add(source.Value);
        }		
	
        protected override void MapInternal(RepeatedStringAdvancedSetting source, ServiceModelsName.RepeatedStringAdvancedSetting target)
        {
            base.MapInternal(source, target);
            target.Value.Clear();
            target.Value.Add(source.Value);
        }
	}
}
