/*
 * Copies the WebRTC IP leak flag between the service model and the UI model of the browser API
 * tracking protection settings. Both directions assign that single property and do not call
 * base.MapInternal.
 */
using SolleNix.Utils.HashUtils;
using Sollenix.Commons.Mapping;
using ServiceModelsName = Sollenix.Service.Models;
using Sollenix.UI.Models;

namespace Sollenix.UI.Mappers.ServiceMapping
{
    [SupportedVersionHash(-1341292171)]
    [CreatesMappingFor(typeof(CustomTrackingProtectionSettingsBrowserAPI))]
	public class CustomTrackingProtectionSettingsBrowserAPIServiceMapper : AutoMapper<ServiceModelsName.CustomTrackingProtectionSettingsBrowserAPI, CustomTrackingProtectionSettingsBrowserAPI>
	{
        /// <summary>
        /// Only PreventWebRtcIpLeak is assigned, so any other property on the target keeps its
        /// previous value.
        /// </summary>
        protected override void MapInternal(ServiceModelsName.CustomTrackingProtectionSettingsBrowserAPI source, CustomTrackingProtectionSettingsBrowserAPI target)
        {
            target.PreventWebRtcIpLeak = source.PreventWebRtcIpLeak;
        }

        protected override void MapInternal(CustomTrackingProtectionSettingsBrowserAPI source, ServiceModelsName.CustomTrackingProtectionSettingsBrowserAPI target)
        {
            target.PreventWebRtcIpLeak = source.PreventWebRtcIpLeak;
        }
    }
}
