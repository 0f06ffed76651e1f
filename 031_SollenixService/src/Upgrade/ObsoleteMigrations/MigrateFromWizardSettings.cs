/*
 * Copies the JSON wizard settings into the Protobuf wizard settings. WzSettings aliases the older
 * Global.Model.Settings type because the Protobuf model in Service.Models has the same name.
 */
using Sollenix.Commons.Mapping;
using Sollenix.Service.Database;
using Sollenix.Service.Models;
using WzSettings = Sollenix.Global.Model.Settings.WizardSettings;

namespace Sollenix.Service.Upgrade.ObsoleteMigrations
{
    public class MigrateFromWizardSettings :
        MigrateFrom<WzSettings, WizardSettings>
    {
        private readonly IPreferencesService _json;
        private readonly IProtobufPreferenceService _protobuf;

        public MigrateFromWizardSettings(
            IMapper<WzSettings, WizardSettings> mapper,
            IPreferencesService preferencesService,
            IProtobufPreferenceService protobufPreferenceService
        ) : base(mapper)
        {
            _json = preferencesService;
            _protobuf = protobufPreferenceService;
        }

        protected override WzSettings LoadOldModel()
        {
            // A null result makes Migrate stop with a warning before reading or saving the
            // Protobuf model.
            return _json.GetWizardSettings();
        }

        protected override WizardSettings Load()
        {
            return _protobuf.GetWizardSettings();
        }

        protected override void Save(WizardSettings newModel)
        {
            // Saves whichever model Migrate produced: the merged stored one or a freshly mapped
            // one.
            _protobuf.SaveWizardSettings(newModel);
        }
    }
}
