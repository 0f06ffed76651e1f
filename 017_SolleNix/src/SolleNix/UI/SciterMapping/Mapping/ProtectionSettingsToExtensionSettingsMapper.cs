/*
 * Maps only the extensions on/off flag between ProtectionSettings and ExtensionsSettings.
 */
namespace Sollenix.UI.SciterMapping.Mapping
{
    using SolleNix.Utils.HashUtils;

    using Sollenix.Commons.Mapping;
    using Sollenix.Global.Model.Settings;

    using SolleNix.Sciter.Types;

    [CreatesMappingFor(typeof(ExtensionsSettings))]
    [SupportedVersionHash(636062013)]
    public class ProtectionSettingsToExtensionSettingsMapper
        : AutoMapper<ProtectionSettings, ExtensionsSettings>
    {
        protected override void MapInternal(ProtectionSettings source, ExtensionsSettings target)
        {
            // AutomaticallyDetectExtensions on the same UI object is set by
            // UserscriptSettingsMapper, not here.
            target.Enabled = source.IsExtensionsEnabled;
        }

        protected override void MapInternal(ExtensionsSettings source, ProtectionSettings target)
        {
            // Only IsExtensionsEnabled is written back.
            target.IsExtensionsEnabled = source.Enabled;
        }
    }
}
