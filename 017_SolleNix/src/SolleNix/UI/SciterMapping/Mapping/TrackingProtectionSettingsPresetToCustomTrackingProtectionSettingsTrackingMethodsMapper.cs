/*
 * Copies the tracking-method settings between the protobuf preset and its UI section: two nested
 * cookie self-destruction objects plus two flat flags. In each direction, the nested objects are
 * rebuilt as new instances of the other side's type, copying the block flag and its PeriodMin
 * value.
 */
using SolleNix.Sciter.Types;
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Protobuf;
using SolleNix.Utils.HashUtils;

namespace Sollenix.UI.SciterMapping.Mapping;

[CreatesMappingFor(typeof(CustomTrackingProtectionSettingsTrackingMethods))]
[SupportedVersionHash(-728974241)]
public class TrackingProtectionSettingsPresetToCustomTrackingProtectionSettingsTrackingMethodsMapper : AutoMapper<TrackingProtectionSettingsPreset, CustomTrackingProtectionSettingsTrackingMethods>
{
    protected override void MapInternal(TrackingProtectionSettingsPreset source, CustomTrackingProtectionSettingsTrackingMethods target)
    {
        // A new object is needed because the two sides use different types. A null nested settings
        // object on the source makes these reads throw NullReferenceException.
        target.SelfDestructionOfThirdPartyCookiesSettings = new SolleNix.Sciter.Types.SelfDestructionOfThirdPartyCookiesSettings
        {
            BlockThirdPartyCookies = source.SelfDestructionOfThirdPartyCookiesSettings.BlockThirdPartyCookies,
            BlockThirdPartyCookiesPeriodMin = source.SelfDestructionOfThirdPartyCookiesSettings.BlockThirdPartyCookiesPeriodMin
        };
        target.SelfDestructionOfFirstPartyCookiesSettings = new SolleNix.Sciter.Types.SelfDestructionOfFirstPartyCookiesSettings
        {
            BlockFirstPartyCookies = source.SelfDestructionOfFirstPartyCookiesSettings.BlockFirstPartyCookies,
            BlockFirstPartyCookiesPeriodMin = source.SelfDestructionOfFirstPartyCookiesSettings.BlockFirstPartyCookiesPeriodMin
        };
        target.DisableThirdPartyCache = source.DisableThirdPartyCache;
        target.BlockThirdPartyAuthorization = source.BlockThirdPartyAuthorization;
    }

    /// <summary>
    /// Both nested cookie objects on the shared preset are replaced wholesale, so other values held
    /// by the preset's previous cookie objects are not carried over.
    /// </summary>
    protected override void MapInternal(CustomTrackingProtectionSettingsTrackingMethods source, TrackingProtectionSettingsPreset target)
    {
        // This is the same rebuild in reverse, producing protobuf cookie settings objects from the
        // UI section's values.
        target.SelfDestructionOfThirdPartyCookiesSettings = new Global.Model.Protobuf.SelfDestructionOfThirdPartyCookiesSettings 
        {
            BlockThirdPartyCookies = source.SelfDestructionOfThirdPartyCookiesSettings.BlockThirdPartyCookies,
            BlockThirdPartyCookiesPeriodMin = source.SelfDestructionOfThirdPartyCookiesSettings.BlockThirdPartyCookiesPeriodMin
        };
        target.SelfDestructionOfFirstPartyCookiesSettings = new Global.Model.Protobuf.SelfDestructionOfFirstPartyCookiesSettings 
        { 
            BlockFirstPartyCookies = source.SelfDestructionOfFirstPartyCookiesSettings.BlockFirstPartyCookies,
            BlockFirstPartyCookiesPeriodMin = source.SelfDestructionOfFirstPartyCookiesSettings.BlockFirstPartyCookiesPeriodMin
        };
        target.DisableThirdPartyCache = source.DisableThirdPartyCache;
        target.BlockThirdPartyAuthorization = source.BlockThirdPartyAuthorization;
    }
}
