/*
 * Copies the four general tracking flags between the protobuf preset and the UI's general section,
 * one to one under the same names in both directions.
 */
using SolleNix.Sciter.Types;
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Protobuf;
using SolleNix.Utils.HashUtils;

namespace Sollenix.UI.SciterMapping.Mapping;

[CreatesMappingFor(typeof(CustomTrackingProtectionSettingsGeneral))]
[SupportedVersionHash(202836344)]
public class TrackingProtectionSettingsPresetToCustomTrackingProtectionSettingsGeneralMapper : AutoMapper<TrackingProtectionSettingsPreset, CustomTrackingProtectionSettingsGeneral>
{
    protected override void MapInternal(TrackingProtectionSettingsPreset source, CustomTrackingProtectionSettingsGeneral target)
    {
        target.BlockTrackers = source.BlockTrackers;
        target.StripUrl = source.StripUrl;
        target.HideSearchQueries = source.HideSearchQueries;
        target.SendDoNotTrackHeader = source.SendDoNotTrackHeader;
    }

    /// <summary>
    /// Writes only these four preset fields, so the composite mapper can run it on the same preset
    /// as the other section mappers without overwriting their values.
    /// </summary>
    protected override void MapInternal(CustomTrackingProtectionSettingsGeneral source, TrackingProtectionSettingsPreset target)
    {
        target.BlockTrackers = source.BlockTrackers;
        target.StripUrl = source.StripUrl;
        target.HideSearchQueries = source.HideSearchQueries;
        target.SendDoNotTrackHeader = source.SendDoNotTrackHeader;
    }
}
