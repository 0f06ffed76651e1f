/*
 * Copies the JSON DNS settings into the Protobuf DNS protection settings. The base class's Migrate
 * reads the old section, merges it into any stored Protobuf model, and saves through the hooks
 * defined here.
 */
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Database;
using Sollenix.Service.Models;

namespace Sollenix.Service.Upgrade.ObsoleteMigrations
{
    public class MigrateFromDnsSettings :
        MigrateFrom<DnsSettings, DnsProtectionSettings>
    {
        private readonly IPreferencesService _json;
        private readonly IProtobufPreferenceService _protobuf;

        public MigrateFromDnsSettings(
            IMapper<DnsSettings, DnsProtectionSettings> mapper,
            IPreferencesService preferencesService,
            IProtobufPreferenceService protobufPreferenceService
        ) : base(mapper)
        {
            _json = preferencesService;
            _protobuf = protobufPreferenceService;
        }

        protected override DnsSettings LoadOldModel()
        {
            // A null result stops Migrate with a warning, so nothing is written for DNS.
            return _json.GetDnsSettings();
        }

        protected override DnsProtectionSettings Load()
        {
            // A non-null stored model is updated in place rather than replaced by the mapper.
            return _protobuf.GetDnsProtectionSettings();
        }

        protected override void Save(DnsProtectionSettings newModel)
        {
            _protobuf.SaveDnsProtectionSettings(newModel);
        }
    }
}
