/*
 * Converts anti-DPI settings in both directions between the service model and the UI model. In the
 * UI model, the two packet-split options each become a settings object with an explicit Enabled
 * flag. In the service model, a fragment size of 0 means the split is off. Going to the UI,
 * Enabled is worked out from the fragment size and the strategy. Going back, a disabled split is
 * flattened to size 0 and the preset default strategy.
 */
using SolleNix.Utils.HashUtils;
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Protobuf;
using Sollenix.UI.Models;
using ServiceModelsName = Sollenix.Service.Models;
using UISettingsModelsName = Sollenix.UI.Models;

namespace Sollenix.UI.Mappers.ServiceMapping
{
    [SupportedVersionHash(-1493212773)]
    [CreatesMappingFor(typeof(UISettingsModelsName.AntiDpiConfiguration))]
    public class AntiDpiConfigurationServiceMapper : AutoMapper<ServiceModelsName.AntiDpiConfiguration, UISettingsModelsName.AntiDpiConfiguration>
    {
        /// <summary>
        /// This override does not call base.MapInternal, so the target receives only the fields
        /// assigned here.
        /// </summary>
        protected override void MapInternal(ServiceModelsName.AntiDpiConfiguration source, UISettingsModelsName.AntiDpiConfiguration target)
        {
            target.Enabled = source.Enabled;
            target.HttpSpaceJuggling = source.HttpSpaceJuggling;

            // The strategy is converted first so that the enabled check sees the preset default
            // rather than Unknown.
            var clientHelloSplitStrategy = ToUIModel(source.ClientHelloSplitStrategy);
            target.ClientHelloSplitSettings = new UISettingsModelsName.ClientHelloSplitSettings
            {
                Enabled = IsClientHelloSplitEnabled(source.ClientHelloSplitFragmentSize, clientHelloSplitStrategy),
                FragmentSize = source.ClientHelloSplitFragmentSize,
                Strategy = clientHelloSplitStrategy
            };

            // The HTTP split has no strategy, so only a nonzero size turns it on. For example, a
            // size of 0 gives Enabled false, and a size of 512 gives Enabled true.
            target.HttpSplitSettings = new UISettingsModelsName.HttpSplitSettings
            {
                Enabled = source.HttpSplitFragmentSize != 0,
                FragmentSize = source.HttpSplitFragmentSize
            };
        }

        protected override void MapInternal(UISettingsModelsName.AntiDpiConfiguration source, ServiceModelsName.AntiDpiConfiguration target)
        {
            target.Enabled = source.Enabled;
            target.HttpSpaceJuggling = source.HttpSpaceJuggling;
            // GetFragmentSize returns 0 for a null or disabled split, so turning a split off in
            // the UI clears its size in the service model.
            target.ClientHelloSplitFragmentSize = source.ClientHelloSplitSettings.GetFragmentSize();
            target.ClientHelloSplitStrategy = GetClientHelloSplitStrategy(source.ClientHelloSplitSettings);
            target.HttpSplitFragmentSize = source.HttpSplitSettings.GetFragmentSize();
        }

        /// <summary>
        /// The cast converts by numeric value, so the members of the service enum and the UI enum
        /// must line up.
        /// </summary>
        private static UISettingsModelsName.ClientHelloSplitStrategy ToUIModel(ServiceModelsName.ClientHelloSplitStrategy strategy)
        {
            if (strategy == ServiceModelsName.ClientHelloSplitStrategy.Unknown)
                return (UISettingsModelsName.ClientHelloSplitStrategy)TrackingProtectionSettingsPreset.DefaultClientHelloSplitStrategy;

            return (UISettingsModelsName.ClientHelloSplitStrategy)strategy;
        }

        /// <summary>
        /// A null, disabled or Unknown split is sent with the preset default strategy, so the
        /// service never receives Unknown from this path.
        /// </summary>
        private static ServiceModelsName.ClientHelloSplitStrategy GetClientHelloSplitStrategy(UISettingsModelsName.ClientHelloSplitSettings settings)
        {
            if (settings == null ||
                !settings.Enabled ||
                settings.Strategy == UISettingsModelsName.ClientHelloSplitStrategy.Unknown)
                return (ServiceModelsName.ClientHelloSplitStrategy)TrackingProtectionSettingsPreset.DefaultClientHelloSplitStrategy;

            return (ServiceModelsName.ClientHelloSplitStrategy)settings.Strategy;
        }

        /// <summary>
        /// A strategy other than SplitPacketAtSpecifiedOffset counts as enabled even with size 0.
        /// For example, size 0 with SplitPacketAtSpecifiedOffset gives false, and size 40 with any
        /// strategy gives true.
        /// </summary>
        private static bool IsClientHelloSplitEnabled(uint fragmentSize, UISettingsModelsName.ClientHelloSplitStrategy strategy)
        {
            if (fragmentSize != 0u)
                return true;

            return strategy != UISettingsModelsName.ClientHelloSplitStrategy.Unknown &&
                   strategy != UISettingsModelsName.ClientHelloSplitStrategy.SplitPacketAtSpecifiedOffset;
        }
    }
}
