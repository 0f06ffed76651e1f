/*
 * Copies the annoyances section from the JSON preferences store into the Protobuf
 * annoyances-blocking settings. It wires the two stores into the hooks that MigrateFrom.Migrate
 * calls in order: old model, existing new model, then save.
 */
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Database;
using Sollenix.Service.Models;

namespace Sollenix.Service.Upgrade.ObsoleteMigrations
{
    public class MigrateFromAnnoyancesSettings :
        MigrateFrom<AnnoyancesSettings, AnnoyancesBlockingSettings>
    {
        private readonly IPreferencesService _json;
        private readonly IProtobufPreferenceService _protobuf;

        public MigrateFromAnnoyancesSettings(
            IMapper<AnnoyancesSettings, AnnoyancesBlockingSettings> mapper,
            IPreferencesService preferencesService,
            IProtobufPreferenceService protobufPreferenceService
        ) : base(mapper)
        {
            _json = preferencesService;
            _protobuf = protobufPreferenceService;
        }

        protected override AnnoyancesSettings LoadOldModel()
        {
            // If this returns null, Migrate only logs a warning, and the save below never runs.
            return _json.GetAnnoyancesSettings();
        }

        protected override AnnoyancesBlockingSettings Load()
        {
            return _protobuf.GetAnnoyancesBlockingSettings();
        }

        protected override void Save(AnnoyancesBlockingSettings newModel)
        {
            // Receives either the stored model after the mapper filled it or a freshly mapped one.
            _protobuf.SaveAnnoyancesBlockingSettings(newModel);
        }
    }
}
