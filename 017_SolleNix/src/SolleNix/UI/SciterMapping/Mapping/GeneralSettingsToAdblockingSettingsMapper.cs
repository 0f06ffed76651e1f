using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Settings;
using SolleNix.Sciter.Types;
using SolleNix.Utils.HashUtils;

namespace Sollenix.UI.SciterMapping.Mapping
{
    /// <summary>
    /// Maps <see cref="GeneralSettings"/> to <see cref="AdblockingSettings"/>.
    /// </summary>
    [SupportedVersionHash(1649859717)]
    [CreatesMappingFor(typeof(AdblockingSettings))]
    public class GeneralSettingsToAdblockingSettingsMapper : AutoMapper<GeneralSettings, AdblockingSettings>
    {
        /// <inheritdoc />
        protected override void MapInternal(GeneralSettings source, AdblockingSettings target)
        {
        }

        /// <inheritdoc />
        protected override void MapInternal(AdblockingSettings source, GeneralSettings target)
        {
        }
    }
}
