/*
 * Maps the first-party cookie self-destruction settings to and from the flat stealth mode
 * settings, in both directions.
 */
using SolleNix.Utils.HashUtils;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Commons.Mapping;

namespace Sollenix.Service.Mappers;

[SupportedVersionHash(-1638361406)]
[CreatesMappingFor(typeof(StealthModeToSelfDestructionOfFirstPartyCookiesSettingsMapper))]
public class StealthModeToSelfDestructionOfFirstPartyCookiesSettingsMapper :
AutoMapper<StealthModeSettings, SelfDestructionOfFirstPartyCookiesSettings>
{
    protected override void MapInternal(StealthModeSettings source, SelfDestructionOfFirstPartyCookiesSettings target)
    {
        // The base mapping runs first, then the cookie period is copied by hand, since its
        // property name differs between the two models. This assignment comes last, so it wins.
        base.MapInternal(source, target);

        target.BlockFirstPartyCookiesPeriodMin = source.BlockFirstPartyCookiesMin;
    }

    protected override void MapInternal(SelfDestructionOfFirstPartyCookiesSettings source, StealthModeSettings target)
    {
        base.MapInternal(source, target);

        target.BlockFirstPartyCookiesMin = source.BlockFirstPartyCookiesPeriodMin;
    }
}
