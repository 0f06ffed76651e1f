/*
 * Moves the extensions part of the JSON protection settings into the Protobuf extensions settings.
 * It is one of the migrations that read ProtectionSettings, alongside adblocking, browsing
 * security and parental control, each saving to a different Protobuf section.
 */
using Sollenix.Commons.Mapping;
using Sollenix.Commons.Settings;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Database;
using Sollenix.Service.Models;

namespace Sollenix.Service.Upgrade.ObsoleteMigrations
{
    public class MigrateFromProtectionSettingsToExtensions :
        MigrateFrom<ProtectionSettings, ExtensionsSettings>
    {
        private readonly IPreferencesService _json;
        private readonly IProtobufPreferenceService _protobuf;

        public MigrateFromProtectionSettingsToExtensions(
            IMapper<ProtectionSettings, ExtensionsSettings> mapper,
            IPreferencesService preferencesService,
            IProtobufPreferenceService protobufPreferenceService
        ) : base(mapper)
        {
            _json = preferencesService;
            _protobuf = protobufPreferenceService;
        }

        protected override ProtectionSettings LoadOldModel()
        {
            // A null result ends Migrate with a warning and skips both Load and Save.
            return _json.GetProtectionSettings();
        }

        protected override ExtensionsSettings Load()
        {
            // An existing extensions model is filled in place by the mapper, keeping fields it
            // does not map.
            return _protobuf.GetExtensionsSettings();
        }

        protected override void Save(ExtensionsSettings newModel)
        {
            _protobuf.SaveExtensionsSettings(newModel);
        }
    }
}
