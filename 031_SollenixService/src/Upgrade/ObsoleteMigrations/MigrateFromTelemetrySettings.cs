/*
 * Copies the JSON telemetry settings into the Protobuf telemetry settings. The Models. prefix
 * selects the Protobuf type, while the bare TelemetrySettings is the older Global.Model.Settings
 * type.
 */
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Database;

namespace Sollenix.Service.Upgrade.ObsoleteMigrations
{
    public class MigrateFromTelemetrySettings :
        MigrateFrom<TelemetrySettings, Models.TelemetrySettings>
    {
        private readonly IPreferencesService _json;
        private readonly IProtobufPreferenceService _protobuf;

        public MigrateFromTelemetrySettings(
            IMapper<TelemetrySettings, Models.TelemetrySettings> mapper,
            IPreferencesService preferencesService,
            IProtobufPreferenceService protobufPreferenceService
        ) : base(mapper)
        {
            _json = preferencesService;
            _protobuf = protobufPreferenceService;
        }

        protected override TelemetrySettings LoadOldModel()
        {
            // A null result here means Migrate logs a warning and writes nothing.
            return _json.GetTelemetrySettings();
        }

        protected override Models.TelemetrySettings Load()
        {
            // If a telemetry model is already stored, the mapper fills it instead of building a
            // new one.
            return _protobuf.GetTelemetrySettings();
        }

        protected override void Save(Models.TelemetrySettings newModel)
        {
            _protobuf.SaveTelemetrySettings(newModel);
        }
    }
}
