/*
 * Converts the miscellaneous tracking-protection preset fields between the protobuf model and the
 * UI type. The referer, user-agent and IP-masking sections are copied field by field into new
 * nested objects. The two sides shape anti-DPI differently. The model keeps the fragment sizes and
 * split strategy flat, and the UI gives each split its own Enabled flag. Mapping forward derives
 * those flags from the sizes and strategy. Mapping back turns off or missing splits into size 0
 * and the preset's default strategy, and an Unknown strategy is replaced by the default in both
 * directions.
 */
namespace Sollenix.UI.SciterMapping.Mapping
{
    using SolleNix.Utils.HashUtils;

    using Sollenix.Commons.Mapping;
    using Sollenix.Global.Model.Protobuf;
    using Sollenix.UI.Sciter;

    [SupportedVersionHash(-1025868357)]
    [CreatesMappingFor(typeof(SolleNix.Sciter.Types.CustomTrackingProtectionSettingsMiscellaneous))]
    public class TrackingProtectionSettingsPresetToCustomTrackingProtectionSettingsMiscellaneousMapper
        : AutoMapper<TrackingProtectionSettingsPreset, SolleNix.Sciter.Types.CustomTrackingProtectionSettingsMiscellaneous>
    {
        protected override void MapInternal(TrackingProtectionSettingsPreset source, SolleNix.Sciter.Types.CustomTrackingProtectionSettingsMiscellaneous target)
        {
            // The source nested sections are read directly, so each must be non-null or a
            // NullReferenceException is thrown.
            target.HideRefererSettings = new SolleNix.Sciter.Types.HideRefererSettings
            {
                RemoveReferrerFromThirdPartyRequests = source.HideRefererSettings.RemoveReferrerFromThirdPartyRequests,
                CustomReferrer = source.HideRefererSettings.CustomReferrer
            };
            target.HideUserAgentSettings = new SolleNix.Sciter.Types.HideUserAgentSettings
            {
                HideUserAgent = source.HideUserAgentSettings.HideUserAgent,
                CustomUserAgent = source.HideUserAgentSettings.CustomUserAgent
            };
            target.MaskIpAddressSettings = new SolleNix.Sciter.Types.MaskIpAddressSettings
            {
                HideIp = source.MaskIpAddressSettings.HideIp,
                CustomIp = source.MaskIpAddressSettings.CustomIp
            };

            // The strategy is normalized once so the Enabled check and the converted Strategy both
            // use the same value. A known source strategy makes Enabled true even when the
            // fragment size is 0.
            var strategy = MapClientHelloSplitStrategy(source.AntiDpiConfiguration.ClientHelloSplitStrategy);
            target.AntiDpiConfiguration = new SolleNix.Sciter.Types.AntiDpiConfiguration
            {
                Enabled = source.AntiDpiConfiguration.Enabled,
                HttpSpaceJuggling = source.AntiDpiConfiguration.HttpSpaceJuggling,
                ClientHelloSplitSettings = new SolleNix.Sciter.Types.ClientHelloSplitSettings
                {
                    Enabled = IsClientHelloSplitEnabled(source.AntiDpiConfiguration.ClientHelloSplitFragmentSize, strategy),
                    FragmentSize = source.AntiDpiConfiguration.ClientHelloSplitFragmentSize,
                    Strategy = SciterConversionHelper.ConvertEnum<ClientHelloSplitStrategy, SolleNix.Sciter.Types.ClientHelloSplitStrategy>(strategy)
                },
                HttpSplitSettings = new SolleNix.Sciter.Types.HttpSplitSettings
                {
                    Enabled = source.AntiDpiConfiguration.HttpSplitFragmentSize != 0,
                    FragmentSize = source.AntiDpiConfiguration.HttpSplitFragmentSize
                }
            };

            // This header flag is a plain copy in both directions.
            target.RemoveXClientDataHeader = source.RemoveXClientDataHeader;
        }

        protected override void MapInternal(SolleNix.Sciter.Types.CustomTrackingProtectionSettingsMiscellaneous source, TrackingProtectionSettingsPreset target)
        {
            target.HideRefererSettings = new HideRefererSettings
            {
                RemoveReferrerFromThirdPartyRequests = source.HideRefererSettings.RemoveReferrerFromThirdPartyRequests,
                CustomReferrer = source.HideRefererSettings.CustomReferrer
            };
            target.HideUserAgentSettings = new HideUserAgentSettings
            {
                HideUserAgent = source.HideUserAgentSettings.HideUserAgent,
                CustomUserAgent = source.HideUserAgentSettings.CustomUserAgent
            };
            target.MaskIpAddressSettings = new MaskIpAddressSettings
            {
                HideIp = source.MaskIpAddressSettings.HideIp,
                CustomIp = source.MaskIpAddressSettings.CustomIp
            };
            // A disabled split loses its UI size. For example, ClientHello Enabled false with
            // FragmentSize 40 is stored as size 0 with the default strategy.
            target.AntiDpiConfiguration = new AntiDpiConfiguration
            {
                Enabled = source.AntiDpiConfiguration.Enabled,
                HttpSpaceJuggling = source.AntiDpiConfiguration.HttpSpaceJuggling,
                ClientHelloSplitFragmentSize = GetFragmentSize(source.AntiDpiConfiguration.ClientHelloSplitSettings),
                ClientHelloSplitStrategy = MapClientHelloSplitStrategy(source.AntiDpiConfiguration.ClientHelloSplitSettings),
                HttpSplitFragmentSize = GetFragmentSize(source.AntiDpiConfiguration.HttpSplitSettings)
            };

            target.RemoveXClientDataHeader = source.RemoveXClientDataHeader;
        }

        private static uint GetFragmentSize(SolleNix.Sciter.Types.ClientHelloSplitSettings settings)
        {
            // The property pattern catches both null and Enabled false, and returns 0 for each.
            if (settings is not { Enabled: true })
            {
                return 0;
            }

            return settings.FragmentSize;
        }

        private static uint GetFragmentSize(SolleNix.Sciter.Types.HttpSplitSettings settings)
        {
            // Same rule as the ClientHello overload: null or off gives size 0.
            if (settings is not { Enabled: true })
            {
                return 0;
            }

            return settings.FragmentSize;
        }

        /// <summary>
        /// In current implementation on DNS side by default no CH splitting performed.
        /// While there may be as split with specific strategy implemented.
        /// So to check if chellohello split is enabled we should simply check if it is not 'NONE'.
        /// </summary>
        private static ClientHelloSplitStrategy MapClientHelloSplitStrategy(ClientHelloSplitStrategy strategy)
        {
            // Used in the forward direction only; Unknown is swapped for the preset default before
            // reaching the UI.
            if (strategy != ClientHelloSplitStrategy.Unknown)
            {
                return strategy;
            }

            return TrackingProtectionSettingsPreset.DefaultClientHelloSplitStrategy;
        }

        private static ClientHelloSplitStrategy MapClientHelloSplitStrategy(SolleNix.Sciter.Types.ClientHelloSplitSettings settings)
        {
            // When splitting is off or missing, the UI's chosen strategy is dropped and the
            // default is used.
            if (settings is not { Enabled: true })
            {
                return TrackingProtectionSettingsPreset.DefaultClientHelloSplitStrategy;
            }

            // An enabled split whose strategy converts to Unknown also falls back to the default.
            var mappedStrategy = SciterConversionHelper.ConvertEnum<SolleNix.Sciter.Types.ClientHelloSplitStrategy, ClientHelloSplitStrategy>(settings.Strategy);
            if (mappedStrategy != ClientHelloSplitStrategy.Unknown)
            {
                return mappedStrategy;
            }

            return TrackingProtectionSettingsPreset.DefaultClientHelloSplitStrategy;
        }

        /// <summary>
        /// On when a fragment size is set, even with strategy none (Unknown); with size 0, on
        /// only for a real strategy. For example, size 0 with Unknown gives false, and size 40 with
        /// Unknown gives true.
        /// </summary>
        private static bool IsClientHelloSplitEnabled(uint clientHelloSplitFragmentSize, ClientHelloSplitStrategy clientHelloSplitStrategy)
        {
            // A non-zero size turns splitting on whatever the strategy.
            if (clientHelloSplitFragmentSize != 0)
            {
                return true;
            }

            return clientHelloSplitStrategy != ClientHelloSplitStrategy.Unknown;
        }
    }
}
