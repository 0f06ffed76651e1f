/*
 * Converts the flat stealth mode settings into a tracking protection preset and back. A few flags
 * are copied directly. Five nested groups are each handled by an injected mapper that reads from
 * or writes to the whole flat settings object: first-party and third-party cookie
 * self-destruction, referer hiding, user agent hiding and IP masking. Going forward, each group is
 * built as a new object. Going back, every group mapper writes into the same target in turn.
 */
using SolleNix.Utils.HashUtils;
using Sollenix.Commons.Mapping;
using Sollenix.Commons.Model.Enums;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;

namespace Sollenix.Service.Mappers;

[SupportedVersionHash(1999939736)]
public class StealthModeToTrackingProtectionSettingsMapper : AutoMapper<StealthModeSettings, TrackingProtectionSettingsPreset>
{
    /// <summary>
    /// Each of these mappers converts between the whole StealthModeSettings and one nested group of
    /// the preset.
    /// </summary>
    private readonly IMapper<StealthModeSettings, SelfDestructionOfFirstPartyCookiesSettings> _firstPartyCookiesSettingsMapper;
    private readonly IMapper<StealthModeSettings, SelfDestructionOfThirdPartyCookiesSettings> _thirdPartyCookiesSettingsMapper;
    private readonly IMapper<StealthModeSettings, HideRefererSettings> _hideRefererSettingsMapper;
    private readonly IMapper<StealthModeSettings, HideUserAgentSettings> _hideUserAgentSettingsMapper;
    private readonly IMapper<StealthModeSettings, MaskIpAddressSettings> _maskIpAddressSettingsMapper;

    public StealthModeToTrackingProtectionSettingsMapper(
        IMapper<StealthModeSettings, SelfDestructionOfFirstPartyCookiesSettings> firstPartyCookiesSettingsMapper,
        IMapper<StealthModeSettings, SelfDestructionOfThirdPartyCookiesSettings> thirdPartyCookiesSettingsMapper,
        IMapper<StealthModeSettings, HideRefererSettings> hideRefererSettingsMapper,
        IMapper<StealthModeSettings, HideUserAgentSettings> hideUserAgentSettingsMapper,
        IMapper<StealthModeSettings, MaskIpAddressSettings> maskIpAddressSettingsMapper)
    {
        _firstPartyCookiesSettingsMapper = firstPartyCookiesSettingsMapper;
        _thirdPartyCookiesSettingsMapper = thirdPartyCookiesSettingsMapper;
        _hideRefererSettingsMapper = hideRefererSettingsMapper;
        _hideUserAgentSettingsMapper = hideUserAgentSettingsMapper;
        _maskIpAddressSettingsMapper = maskIpAddressSettingsMapper;
    }

    protected override void MapInternal(StealthModeSettings source, TrackingProtectionSettingsPreset target)
    {
        target.DisableWapPushMessageRoutingService = source.DisableWAPPushMessageRoutingService;
        target.BlockTrackers = source.BlockTrackers;
        target.StripUrl = source.StripUrl;
        // Each group mapper reads the entire source and returns a new object, replacing any group
        // already on the target.
        target.SelfDestructionOfFirstPartyCookiesSettings = _firstPartyCookiesSettingsMapper.Map(source);
        target.SelfDestructionOfThirdPartyCookiesSettings = _thirdPartyCookiesSettingsMapper.Map(source);
        target.HideRefererSettings = _hideRefererSettingsMapper.Map(source);
        target.MaskIpAddressSettings = _maskIpAddressSettingsMapper.Map(source);
        target.HideUserAgentSettings = _hideUserAgentSettingsMapper.Map(source);
        target.DisableWindowsRecall = source.DisableWindowsRecall;
    }

    protected override void MapInternal(TrackingProtectionSettingsPreset source, StealthModeSettings target)
    {
        target.DisableWAPPushMessageRoutingService = source.DisableWapPushMessageRoutingService;
        target.StripUrl = source.StripUrl;
        target.BlockTrackers = source.BlockTrackers;
        // Each group is written into the same flat target in place, in this order. If two mappers
        // touched the same property, the later one would win, so changing the order can change the
        // result.
        _firstPartyCookiesSettingsMapper.Map(source.SelfDestructionOfFirstPartyCookiesSettings, target);
        _thirdPartyCookiesSettingsMapper.Map(source.SelfDestructionOfThirdPartyCookiesSettings, target);
        _hideRefererSettingsMapper.Map(source.HideRefererSettings, target);
        _maskIpAddressSettingsMapper.Map(source.MaskIpAddressSettings, target);
        _hideUserAgentSettingsMapper.Map(source.HideUserAgentSettings, target);
        // DisableWindowsRecall is written after all the group mappers have run, so none of them
        // can overwrite it.
        target.DisableWindowsRecall = source.DisableWindowsRecall;
    }
}
