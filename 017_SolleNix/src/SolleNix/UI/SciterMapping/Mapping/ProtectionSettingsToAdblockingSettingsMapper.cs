/*
 * Copies four ad-blocking booleans between ProtectionSettings and the UI AdblockingSettings, in
 * both directions. Only the master switch has a different name on each side: IsAdBlockerEnabled
 * pairs with Enabled. The other three keep matching names.
 */
namespace Sollenix.UI.SciterMapping.Mapping
{
    using SolleNix.Utils.HashUtils;

    using Sollenix.Commons.Mapping;
    using Sollenix.Global.Model.Settings;

    using SolleNix.Sciter.Types;

    [CreatesMappingFor(typeof(AdblockingSettings))]
    [SupportedVersionHash(1649859717)]
    public class ProtectionSettingsToAdblockingSettingsMapper : AutoMapper<ProtectionSettings, AdblockingSettings>
    {
        protected override void MapInternal(ProtectionSettings source, AdblockingSettings target)
        {
            target.Enabled = source.IsAdBlockerEnabled;
            target.BasicProtectionEnabled = source.BasicProtectionEnabled;
            target.BlockSearchAdsAndSelfPromotion = source.BlockSearchAdsAndSelfPromotion;
            target.UserRulesEnabled = source.UserRulesEnabled;
        }

        protected override void MapInternal(AdblockingSettings source, ProtectionSettings target)
        {
            // Only these four fields are written, so the other ProtectionSettings fields keep
            // their current values.
            target.IsAdBlockerEnabled = source.Enabled;
            target.BasicProtectionEnabled = source.BasicProtectionEnabled;
            target.BlockSearchAdsAndSelfPromotion = source.BlockSearchAdsAndSelfPromotion;
            target.UserRulesEnabled = source.UserRulesEnabled;
        }
    }
}
