/*
 * Takes the JSON protection settings and moves their ad-blocking part into the Protobuf adblocking
 * settings. The same JSON section is also read by the browsing security, extensions and parental
 * control migrations, each with its own mapper.
 */
using Sollenix.Commons.Mapping;
using Sollenix.Commons.Settings;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Database;
using Sollenix.Service.Models;

namespace Sollenix.Service.Upgrade.ObsoleteMigrations
{
    public class MigrateFromProtectionSettingsToAdblocking :
        MigrateFrom<ProtectionSettings, AdblockingSettings>
    {
        private readonly IPreferencesService _json;
        private readonly IProtobufPreferenceService _protobuf;

        public MigrateFromProtectionSettingsToAdblocking(
            IMapper<ProtectionSettings, AdblockingSettings> mapper,
            IPreferencesService preferencesService,
            IProtobufPreferenceService protobufPreferenceService
        ) : base(mapper)
        {
            _json = preferencesService;
            _protobuf = protobufPreferenceService;
        }


        protected override ProtectionSettings LoadOldModel()
        {
            // Each run reads the whole protection section again, and the mapper picks only what
            // AdblockingSettings needs.
            return _json.GetProtectionSettings();
        }

        protected override AdblockingSettings Load()
        {
            // A stored model is updated in place, so existing adblocking values the mapper does
            // not touch survive.
            return _protobuf.GetAdblockingSettings();
        }

        protected override void Save(AdblockingSettings newModel)
        {
            _protobuf.SaveAdblockingSettings(newModel);
        }
    }
}
