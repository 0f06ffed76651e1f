/*
 * Copies the single extensions-enabled flag between protection settings and the service's
 * extensions settings, in both directions; the two methods are exact inverses.
 */
using Sollenix.Commons.Mapping;
using Sollenix.Commons.Model.Enums;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Models;

namespace Sollenix.Service.Mappers.Obsolete
{
    public class ProtectionSettingsToExtensionsSettingsMapper : AutoMapper<ProtectionSettings, Models.ExtensionsSettings>
    {
        protected override void MapInternal(ProtectionSettings source, Models.ExtensionsSettings target)
        {
            target.Enabled = source.IsExtensionsEnabled;
        }

        protected override void MapInternal(Models.ExtensionsSettings source, ProtectionSettings target)
        {
            target.IsExtensionsEnabled = source.Enabled;
        }
    }
}
