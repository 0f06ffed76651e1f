/*
 * Moves the parental control part of the JSON protection settings into the Protobuf parental
 * control settings. The using alias pins ParentalControlSettings to the Service.Models type, so
 * the generic argument and the hooks refer to the Protobuf model. The same source section also
 * feeds the adblocking, browsing security and extensions migrations.
 */
using Sollenix.Commons.Mapping;
using Sollenix.Commons.Settings;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Database;
using Sollenix.Service.Models;
using ParentalControlSettings = Sollenix.Service.Models.ParentalControlSettings;

namespace Sollenix.Service.Upgrade.ObsoleteMigrations
{
    public class MigrateFromProtectionSettingsToParentalControl :
        MigrateFrom<ProtectionSettings, ParentalControlSettings>
    {
        private readonly IPreferencesService _json;
        private readonly IProtobufPreferenceService _protobuf;

        public MigrateFromProtectionSettingsToParentalControl(
            IMapper<ProtectionSettings, ParentalControlSettings> mapper,
            IPreferencesService preferencesService,
            IProtobufPreferenceService protobufPreferenceService
        ) : base(mapper)
        {
            _json = preferencesService;
            _protobuf = protobufPreferenceService;
        }

        protected override ProtectionSettings LoadOldModel()
        {
            // A null result makes Migrate log a warning and return before any Protobuf read or
            // write.
            return _json.GetProtectionSettings();
        }

        protected override ParentalControlSettings Load()
        {
            // A stored model, when present, is merged into by the mapper rather than replaced.
            return _protobuf.GetParentalControlSettings();
        }

        protected override void Save(ParentalControlSettings newModel)
        {
            _protobuf.SaveParentalControlSettings(newModel);
        }
    }
}
