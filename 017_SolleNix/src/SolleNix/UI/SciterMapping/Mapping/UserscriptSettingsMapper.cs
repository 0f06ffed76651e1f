/*
 * Maps only the userscript auto-detection flag into the UI ExtensionsSettings. The same UI object
 * gets its Enabled flag from ProtectionSettingsToExtensionSettingsMapper, and both mappers carry
 * the same version hash.
 */
namespace Sollenix.UI.SciterMapping.Mapping
{
    using SolleNix.Utils.HashUtils;

    using Sollenix.Commons.Mapping;
    using Sollenix.Global.Model.Settings;

    using SolleNix.Sciter.Types;

    [SupportedVersionHash(636062013)]
    public class UserscriptSettingsMapper 
        : AutoMapper<UserscriptSettings, ExtensionsSettings>
    {
        protected override void MapInternal(UserscriptSettings source, ExtensionsSettings target)
        {
            target.AutomaticallyDetectExtensions = source.IsUserscriptDetectionEnabled;
        }

        protected override void MapInternal(ExtensionsSettings source, UserscriptSettings target)
        {
            // Only the detection flag is written back to UserscriptSettings.
            target.IsUserscriptDetectionEnabled = source.AutomaticallyDetectExtensions;
        }
    }
}
