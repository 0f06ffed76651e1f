/*
 * Carries only the overall annoyances blocking switch between protection settings and the
 * annoyances UI model, in both directions. The per-category members of AnnoyancesBlockingSettings
 * are set by AnnoyancesSettingsToAnnoyancesBlockingSettingsMapper.
 */
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Settings;
using SolleNix.Sciter.Types;
using SolleNix.Utils.HashUtils;

namespace Sollenix.UI.SciterMapping.Mapping
{
    /// <summary>
    /// Maps <see cref="ProtectionSettings"/> to <see cref="AnnoyancesBlockingSettings"/>.
    /// </summary>
    [SupportedVersionHash(767876523)]
    [CreatesMappingFor(typeof(AnnoyancesBlockingSettings))]
    public class ProtectionSettingsToAnnoyancesBlockingSettingsMapper : MapperBase<ProtectionSettings, AnnoyancesBlockingSettings>
    {
        /// <inheritdoc />
        protected override void MapInternal(ProtectionSettings source, AnnoyancesBlockingSettings target)
        {
            base.MapInternal(source, target);

            // Only the top-level Enabled flag is written, so category settings already on the
            // target are kept.
            target.Enabled = source.IsAnnoyancesBlockingEnabled;
        }

        /// <inheritdoc />
        protected override void MapInternal(AnnoyancesBlockingSettings source, ProtectionSettings target)
        {
            base.MapInternal(source, target);

            target.IsAnnoyancesBlockingEnabled = source.Enabled;
        }
    }
}
