/*
 * Maps parental control between protection settings and the service model. The enabled flag is
 * handled here, and the user list is passed to the injected parental control settings mapper.
 */
using Sollenix.Commons.Mapping;
using Sollenix.Commons.Model.Enums;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Models;

namespace Sollenix.Service.Mappers.Obsolete
{
    public class ProtectionSettingsToParentalControlSettingsMapper : AutoMapper<ProtectionSettings, Models.ParentalControlSettings>
    {
        private readonly IMapper<Global.Model.Settings.ParentalControlSettings, Models.ParentalControlSettings> _parentalControlSettingsMapper;

        public ProtectionSettingsToParentalControlSettingsMapper(IMapper<Global.Model.Settings.ParentalControlSettings, Models.ParentalControlSettings> parentalControlSettingsMapper)
        {
            _parentalControlSettingsMapper = parentalControlSettingsMapper;
        }

        protected override void MapInternal(ProtectionSettings source, Models.ParentalControlSettings target)
        {
            target.Enabled = source.IsParentalControlEnabled;

            var parentalSettings = source.ParentalControlSettings;
            if (parentalSettings != null)
            {
                // Fills the same target in place after the flag above is set, so both pieces land
                // on one object. Null nested settings leave the target's user list as it was.
                _parentalControlSettingsMapper.Map(parentalSettings, target);
            }
        }

        protected override void MapInternal(Models.ParentalControlSettings source, ProtectionSettings target)
        {
            target.IsParentalControlEnabled = source.Enabled;

            // Builds a new settings object from the source, which replaces whatever the target
            // held before.
            var parentalSettings = _parentalControlSettingsMapper.Map(source);

            target.ParentalControlSettings = parentalSettings;
        }
    }
}
