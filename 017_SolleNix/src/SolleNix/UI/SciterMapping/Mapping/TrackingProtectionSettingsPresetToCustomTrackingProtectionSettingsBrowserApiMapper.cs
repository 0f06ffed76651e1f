/*
 * Copies the three browser-API privacy flags between the protobuf tracking protection preset and
 * its UI section, in both directions.
 */
using SolleNix.Sciter.Types;
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Protobuf;
using SolleNix.Utils.HashUtils;

namespace Sollenix.UI.SciterMapping.Mapping;

[CreatesMappingFor(typeof(CustomTrackingProtectionSettingsBrowserAPI))]
[SupportedVersionHash(-1341292171)]
public class TrackingProtectionSettingsPresetToCustomTrackingProtectionSettingsBrowserApiMapper : AutoMapper<TrackingProtectionSettingsPreset, CustomTrackingProtectionSettingsBrowserAPI>
{
    protected override void MapInternal(TrackingProtectionSettingsPreset source, CustomTrackingProtectionSettingsBrowserAPI target)
    {
        // This is the only renamed field: the preset's BlockWebRtc appears in the UI as
        // PreventWebRtcIpLeak, so both overloads must stay paired on it.
        target.PreventWebRtcIpLeak = source.BlockWebRtc;
        target.BlockBrowserPushApi = source.BlockBrowserPushApi;
        target.BlockBrowserLocationApi = source.BlockBrowserLocationApi;
    }

    /// <summary>
    /// Writes only these three preset fields and leaves the rest of the shared preset to the other
    /// section mappers.
    /// </summary>
    protected override void MapInternal(CustomTrackingProtectionSettingsBrowserAPI source, TrackingProtectionSettingsPreset target)
    {
        target.BlockWebRtc = source.PreventWebRtcIpLeak;
        target.BlockBrowserPushApi = source.BlockBrowserPushApi;
        target.BlockBrowserLocationApi = source.BlockBrowserLocationApi;
    }
}
