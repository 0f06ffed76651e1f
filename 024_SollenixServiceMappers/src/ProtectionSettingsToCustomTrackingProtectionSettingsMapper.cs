/*
 * Maps the stealth mode part of protection settings to and from a tracking protection preset. It
 * hands the nested StealthModeSettings to the injected stealth mode mapper, which fills the target
 * in place.
 */
using SolleNix.Utils.HashUtils;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Commons.Mapping;
using Sollenix.Commons.Model.Enums;

namespace Sollenix.Service.Mappers;

[SupportedVersionHash(1999939736)]
public class ProtectionSettingsToCustomTrackingProtectionSettingsMapper : AutoMapper<ProtectionSettings, TrackingProtectionSettingsPreset>
{
    private readonly IMapper<StealthModeSettings, TrackingProtectionSettingsPreset> _stealthModeSettingsMapper;

    public ProtectionSettingsToCustomTrackingProtectionSettingsMapper(IMapper<StealthModeSettings, TrackingProtectionSettingsPreset> stealthModeSettingsMapper)
    {
        _stealthModeSettingsMapper = stealthModeSettingsMapper;
    }

    protected override void MapInternal(ProtectionSettings source, TrackingProtectionSettingsPreset target)
    {
        _stealthModeSettingsMapper.Map(source.StealthModeSettings, target);
    }

    protected override void MapInternal(TrackingProtectionSettingsPreset source, ProtectionSettings target)
    {
        // Creates the nested stealth mode object when it is missing, so the mapper has something
        // to write into. An existing object is updated instead, keeping any fields the preset does
        // not cover.
        if (target.StealthModeSettings == null)
        {
            target.StealthModeSettings = new StealthModeSettings();
        }

        _stealthModeSettingsMapper.Map(source, target.StealthModeSettings);
    }
}
