/*
 * Converts anti-DPI settings between the protobuf model and the Sciter UI model in both
 * directions. On the protobuf side, each split feature is a bare fragment size, and ClientHello
 * split also has a strategy. On the UI side, each feature is a settings object with an explicit
 * Enabled flag. Going to the UI, Enabled is derived from those values. Coming back, a missing or
 * disabled section is written as fragment size 0, plus the default strategy for ClientHello, so
 * zero is how "off" is stored.
 */
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Protobuf;
using Sollenix.UI.Sciter;
using SolleNix.Utils.HashUtils;

namespace Sollenix.UI.SciterMapping.Mapping;

[CreatesMappingFor(typeof(SolleNix.Sciter.Types.AntiDpiConfiguration))]
[SupportedVersionHash(-1493212773)]
public class AntiDpiConfigurationToAntiDpiConfigurationScMapper : AutoMapper<Global.Model.Protobuf.AntiDpiConfiguration, SolleNix.Sciter.Types.AntiDpiConfiguration>
{
    protected override void MapInternal(Global.Model.Protobuf.AntiDpiConfiguration source, SolleNix.Sciter.Types.AntiDpiConfiguration target)
    {
        target.Enabled = source.Enabled;
        target.HttpSpaceJuggling = source.HttpSpaceJuggling;
        // An Unknown strategy is replaced by the preset default before it feeds both the Enabled
        // flag and the UI enum.
        var strategy = MapClientHelloSplitStrategy(source.ClientHelloSplitStrategy);

        target.ClientHelloSplitSettings = new SolleNix.Sciter.Types.ClientHelloSplitSettings
        {
            Enabled = IsClientHelloSplitEnabled(source.ClientHelloSplitFragmentSize, strategy),
            FragmentSize = source.ClientHelloSplitFragmentSize,
            Strategy = SciterConversionHelper.ConvertEnum<ClientHelloSplitStrategy, SolleNix.Sciter.Types.ClientHelloSplitStrategy>(strategy)
        };

        // HTTP split has no strategy, so a zero fragment size alone means off: 0 gives Enabled
        // false, and 512 gives Enabled true with size 512.
        target.HttpSplitSettings = new SolleNix.Sciter.Types.HttpSplitSettings
        {
            Enabled = source.HttpSplitFragmentSize != 0,
            FragmentSize = source.HttpSplitFragmentSize
        };
    }

    /// <summary>
    /// A null or disabled section is handled by the helpers below rather than read here.
    /// </summary>
    protected override void MapInternal(SolleNix.Sciter.Types.AntiDpiConfiguration source, Global.Model.Protobuf.AntiDpiConfiguration target)
    {
        target.Enabled = source.Enabled;
        target.HttpSpaceJuggling = source.HttpSpaceJuggling;
        target.ClientHelloSplitFragmentSize = GetFragmentSize(source.ClientHelloSplitSettings);
        // A disabled section yields the default strategy, not Unknown, while its fragment size is
        // written as 0.
        target.ClientHelloSplitStrategy = MapClientHelloSplitStrategy(source.ClientHelloSplitSettings);
        target.HttpSplitFragmentSize = GetFragmentSize(source.HttpSplitSettings);
    }

    private static ClientHelloSplitStrategy MapClientHelloSplitStrategy(ClientHelloSplitStrategy strategy)
    {
        return strategy == ClientHelloSplitStrategy.Unknown
            ? TrackingProtectionSettingsPreset.DefaultClientHelloSplitStrategy
            : strategy;
    }

    private static ClientHelloSplitStrategy MapClientHelloSplitStrategy(SolleNix.Sciter.Types.ClientHelloSplitSettings settings)
    {
        if (settings == null || !settings.Enabled)
        {
            return TrackingProtectionSettingsPreset.DefaultClientHelloSplitStrategy;
        }

        var strategy = SciterConversionHelper.ConvertEnum<SolleNix.Sciter.Types.ClientHelloSplitStrategy, ClientHelloSplitStrategy>(settings.Strategy);
        return strategy == ClientHelloSplitStrategy.Unknown
            ? TrackingProtectionSettingsPreset.DefaultClientHelloSplitStrategy
            : strategy;
    }

    /// <summary>
    /// The stored size of a disabled section is discarded: Enabled false with FragmentSize 256
    /// still writes 0.
    /// </summary>
    private static uint GetFragmentSize(SolleNix.Sciter.Types.ClientHelloSplitSettings settings)
    {
        return settings == null || !settings.Enabled ? 0 : settings.FragmentSize;
    }

    private static uint GetFragmentSize(SolleNix.Sciter.Types.HttpSplitSettings settings)
    {
        return settings == null || !settings.Enabled ? 0 : settings.FragmentSize;
    }

    /// <summary>
    /// Example: size 0 with Unknown gives false, while size 0 with any other strategy, or size 128
    /// with Unknown, gives true.
    /// </summary>
    private static bool IsClientHelloSplitEnabled(uint clientHelloSplitFragmentSize, ClientHelloSplitStrategy clientHelloSplitStrategy)
    {
        // Split is enabled if the fragment size is non-zero or a strategy is specified (Unknown: unspecified, off)
        return clientHelloSplitFragmentSize != 0 ||
               clientHelloSplitStrategy != ClientHelloSplitStrategy.Unknown;
    }
}
