/*
 * Copies the JSON network settings into the Protobuf network settings. NetSettings aliases the
 * older model because both namespaces declare a type named NetworkSettings. The unqualified name
 * here means the Protobuf model.
 */
using Sollenix.Commons.Mapping;
using Sollenix.Service.Database;
using Sollenix.Service.Models;
using NetSettings = Sollenix.Global.Model.Settings.NetworkSettings;

namespace Sollenix.Service.Upgrade.ObsoleteMigrations
{
    public class MigrateFromNetworkSettings :
        MigrateFrom<NetSettings, NetworkSettings>
    {
        private readonly IPreferencesService _json;
        private readonly IProtobufPreferenceService _protobuf;

        public MigrateFromNetworkSettings(
            IMapper<NetSettings, NetworkSettings> mapper,
            IPreferencesService preferencesService,
            IProtobufPreferenceService protobufPreferenceService
        ) : base(mapper)
        {
            _json = preferencesService;
            _protobuf = protobufPreferenceService;
        }

        protected override NetSettings LoadOldModel()
        {
            // A null result makes Migrate log a warning and leave the Protobuf store untouched.
            return _json.GetNetworkSettings();
        }

        protected override NetworkSettings Load()
        {
            return _protobuf.GetNetworkSettings();
        }

        protected override void Save(NetworkSettings newModel)
        {
            // Persists the merged or freshly mapped model produced by Migrate.
            _protobuf.SaveNetworkSettings(newModel);
        }
    }
}
