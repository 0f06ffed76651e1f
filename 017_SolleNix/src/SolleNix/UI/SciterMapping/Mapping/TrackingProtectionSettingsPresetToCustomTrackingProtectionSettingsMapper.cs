/*
 * Splits the flat protobuf tracking protection preset into five UI sections and merges them back,
 * handing each section to its own injected mapper. Going to the UI, each section object is created
 * fresh and then filled from the whole preset. Going back, each section mapper writes its own
 * fields into the one shared preset target.
 */
using SolleNix.Sciter.Types;
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Protobuf;
using SolleNix.Utils.HashUtils;

namespace Sollenix.UI.SciterMapping.Mapping;

[CreatesMappingFor(typeof(CustomTrackingProtectionSettings))]
[SupportedVersionHash(634168138)]
public class TrackingProtectionSettingsPresetToCustomTrackingProtectionSettingsMapper : AutoMapper<TrackingProtectionSettingsPreset, CustomTrackingProtectionSettings>
{
    /// <summary>
    /// Section mappers arrive through the constructor, and this class calls each one in both
    /// directions.
    /// </summary>
    private readonly IMapper<TrackingProtectionSettingsPreset, CustomTrackingProtectionSettingsGeneral> m_GeneralMapper;
    private readonly IMapper<TrackingProtectionSettingsPreset, CustomTrackingProtectionSettingsTrackingMethods> m_TrackingMethodsMapper;
    private readonly IMapper<TrackingProtectionSettingsPreset, CustomTrackingProtectionSettingsBrowserAPI> m_BrowserApiMapper;
    private readonly IMapper<TrackingProtectionSettingsPreset, CustomTrackingProtectionSettingsWindowsTracking> m_WindowsTrackingMapper;
    private readonly IMapper<TrackingProtectionSettingsPreset, CustomTrackingProtectionSettingsMiscellaneous> m_MiscellaneousMapper;

    public TrackingProtectionSettingsPresetToCustomTrackingProtectionSettingsMapper(
        IMapper<TrackingProtectionSettingsPreset, CustomTrackingProtectionSettingsGeneral> generalMapper,
        IMapper<TrackingProtectionSettingsPreset, CustomTrackingProtectionSettingsTrackingMethods> trackingMethodsMapper,
        IMapper<TrackingProtectionSettingsPreset, CustomTrackingProtectionSettingsBrowserAPI> browserApiMapper,
        IMapper<TrackingProtectionSettingsPreset, CustomTrackingProtectionSettingsWindowsTracking> windowsTrackingMapper,
        IMapper<TrackingProtectionSettingsPreset, CustomTrackingProtectionSettingsMiscellaneous> miscellaneousMapper)
    {
        m_GeneralMapper = generalMapper;
        m_TrackingMethodsMapper = trackingMethodsMapper;
        m_BrowserApiMapper = browserApiMapper;
        m_WindowsTrackingMapper = windowsTrackingMapper;
        m_MiscellaneousMapper = miscellaneousMapper;
    }

    /// <summary>
    /// Each section mapper receives the entire preset and copies out only its own fields.
    /// </summary>
    protected override void MapInternal(TrackingProtectionSettingsPreset source, CustomTrackingProtectionSettings target)
    {
        // Fresh instances replace any sections already on the target, so nothing from an earlier
        // mapping survives. They must exist before the Map calls below, which are given these
        // objects to fill.
        target.General = new CustomTrackingProtectionSettingsGeneral();
        target.TrackingMethods = new CustomTrackingProtectionSettingsTrackingMethods();
        target.BrowserApi = new CustomTrackingProtectionSettingsBrowserAPI();
        target.WindowsTracking = new CustomTrackingProtectionSettingsWindowsTracking();
        target.Miscellaneous = new CustomTrackingProtectionSettingsMiscellaneous();

        m_GeneralMapper.Map(source, target.General);
        m_TrackingMethodsMapper.Map(source, target.TrackingMethods);
        m_BrowserApiMapper.Map(source, target.BrowserApi);
        m_WindowsTrackingMapper.Map(source, target.WindowsTracking);
        m_MiscellaneousMapper.Map(source, target.Miscellaneous);
    }

    /// <summary>
    /// The source's section objects are passed straight to the section mappers. The General,
    /// TrackingMethods, BrowserApi and WindowsTracking mappers each write separate preset fields,
    /// so their call order among themselves does not change the result.
    /// </summary>
    protected override void MapInternal(CustomTrackingProtectionSettings source, TrackingProtectionSettingsPreset target)
    {
        m_GeneralMapper.Map(source.General, target);
        m_TrackingMethodsMapper.Map(source.TrackingMethods, target);
        m_BrowserApiMapper.Map(source.BrowserApi, target);
        m_WindowsTrackingMapper.Map(source.WindowsTracking, target);
        m_MiscellaneousMapper.Map(source.Miscellaneous, target);
    }
}
