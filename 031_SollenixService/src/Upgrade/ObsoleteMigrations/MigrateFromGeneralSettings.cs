/*
 * Copies the JSON general settings into the Protobuf application settings. The three hook
 * overrides connect MigrateFrom.Migrate to the two preference stores, and the injected mapper does
 * the field translation.
 */
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Database;
using Sollenix.Service.Models;

namespace Sollenix.Service.Upgrade.ObsoleteMigrations
{
    public class MigrateFromGeneralSettings :
        MigrateFrom<GeneralSettings, ApplicationSettings>
    {
        private readonly IPreferencesService _json;
        private readonly IProtobufPreferenceService _protobuf;

        public MigrateFromGeneralSettings(
            IMapper<GeneralSettings, ApplicationSettings> mapper,
            IPreferencesService preferencesService,
            IProtobufPreferenceService protobufPreferenceService
        ) : base(mapper)
        {
            _json = preferencesService;
            _protobuf = protobufPreferenceService;
        }

        protected override GeneralSettings LoadOldModel()
        {
            // A null result here ends the migration with a warning and no save.
            return _json.GetGeneralSettings();
        }

        protected override ApplicationSettings Load()
        {
            // If this returns a model, the mapper fills it in place, so application fields the
            // mapper skips keep their values.
            return _protobuf.GetApplicationSettings();
        }

        protected override void Save(ApplicationSettings newModel)
        {
            _protobuf.SaveApplicationSettings(newModel);
        }
    }
}
