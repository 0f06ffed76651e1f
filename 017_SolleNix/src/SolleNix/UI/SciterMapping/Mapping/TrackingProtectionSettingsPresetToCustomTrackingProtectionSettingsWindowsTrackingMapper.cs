/*
 * Copies the five Windows tracking flags between the protobuf preset and the UI's Windows tracking
 * section, one to one under the same names in both directions.
 */
using SolleNix.Sciter.Types;
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Protobuf;
using SolleNix.Utils.HashUtils;

namespace Sollenix.UI.SciterMapping.Mapping;

[CreatesMappingFor(typeof(CustomTrackingProtectionSettingsWindowsTracking))]
[SupportedVersionHash(1353872022)]
public class TrackingProtectionSettingsPresetToCustomTrackingProtectionSettingsWindowsTrackingMapper : AutoMapper<TrackingProtectionSettingsPreset, CustomTrackingProtectionSettingsWindowsTracking>
{
    /// <summary>
    /// Adding a flag means updating both overloads, or its value is lost on the round trip.
    /// </summary>
    protected override void MapInternal(TrackingProtectionSettingsPreset source, CustomTrackingProtectionSettingsWindowsTracking target)
    {
        target.DisableWindowsTelemetry = source.DisableWindowsTelemetry;
        target.TurnOffAdvertisingId = source.TurnOffAdvertisingId;
        target.DisableWindowsDefender = source.DisableWindowsDefender;
        target.DisableWapPushMessageRoutingService = source.DisableWapPushMessageRoutingService;
        target.DisableWindowsRecall = source.DisableWindowsRecall;
    }

    /// <summary>
    /// Touches only these five preset fields and leaves the rest of the shared preset to the other
    /// section mappers.
    /// </summary>
    protected override void MapInternal(CustomTrackingProtectionSettingsWindowsTracking source, TrackingProtectionSettingsPreset target)
    {
        target.DisableWindowsTelemetry = source.DisableWindowsTelemetry;
        target.TurnOffAdvertisingId = source.TurnOffAdvertisingId;
        target.DisableWindowsDefender = source.DisableWindowsDefender;
        target.DisableWapPushMessageRoutingService = source.DisableWapPushMessageRoutingService;
        target.DisableWindowsRecall = source.DisableWindowsRecall;
    }
}
