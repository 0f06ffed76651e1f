/*
 * Joins the parental control switch on ProtectionSettings with the nested user list. The list is
 * handed to the injected mapper, which has the same CreatesMappingFor type and version hash as
 * ParentalControlSettingsMapper. In both directions, the flag is set first and then the inner
 * mapper works on the same target object.
 */
namespace Sollenix.UI.SciterMapping.Mapping
{
    using SolleNix.Utils.HashUtils;

    using Sollenix.Commons.Mapping;
    using Sollenix.Global.Model.Settings;

    using SolleNix.Sciter.Types;

    [CreatesMappingFor(typeof(SolleNix.Sciter.Types.ParentalControlSettings))]
    [SupportedVersionHash(-524227823)]
    public class ProtectionSettingsToParentalControlSettingsMapper : AutoMapper<ProtectionSettings, SolleNix.Sciter.Types.ParentalControlSettings>
    {
        private readonly IMapper<Global.Model.Settings.ParentalControlSettings, SolleNix.Sciter.Types.ParentalControlSettings> m_ParentalControlSettingsMapper;

        public ProtectionSettingsToParentalControlSettingsMapper(IMapper<Global.Model.Settings.ParentalControlSettings, SolleNix.Sciter.Types.ParentalControlSettings> parentalControlSettingsMapper)
        {
            m_ParentalControlSettingsMapper = parentalControlSettingsMapper;
        }

        protected override void MapInternal(ProtectionSettings source, SolleNix.Sciter.Types.ParentalControlSettings target)
        {
            target.Enabled = source.IsParentalControlEnabled;
            // The inner mapper writes the user list into this same UI object, next to the Enabled
            // value set just above.
            m_ParentalControlSettingsMapper.Map(source.ParentalControlSettings, target);
        }

        protected override void MapInternal(SolleNix.Sciter.Types.ParentalControlSettings source, ProtectionSettings target)
        {
            target.IsParentalControlEnabled = source.Enabled;
            // Makes sure the nested model object exists, because the inner mapper writes into it
            // rather than returning a new one.
            if (target.ParentalControlSettings == null)
            {
                target.ParentalControlSettings = new Global.Model.Settings.ParentalControlSettings();
            }

            m_ParentalControlSettingsMapper.Map(source, target.ParentalControlSettings);
        }
    }
}
