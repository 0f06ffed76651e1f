/*
 * Moves the browsing security part of the JSON protection settings into the Protobuf browsing
 * security settings. The ProtectionSettings source is shared with the adblocking, extensions and
 * parental control migrations. Only the mapper and the target store calls differ between them.
 */
using Sollenix.Commons.Mapping;
using Sollenix.Commons.Settings;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Database;
using Sollenix.Service.Models;

namespace Sollenix.Service.Upgrade.ObsoleteMigrations
{
    public class MigrateFromProtectionSettingsToBrowsingSecurity :
        MigrateFrom<ProtectionSettings, BrowsingSecuritySettings>
    {
        private readonly IPreferencesService _json;
        private readonly IProtobufPreferenceService _protobuf;

        public MigrateFromProtectionSettingsToBrowsingSecurity(
            IMapper<ProtectionSettings, BrowsingSecuritySettings> mapper,
            IPreferencesService preferencesService,
            IProtobufPreferenceService protobufPreferenceService
        ) : base(mapper)
        {
            _json = preferencesService;
            _protobuf = protobufPreferenceService;
        }

        protected override ProtectionSettings LoadOldModel()
        {
            // Returning null stops Migrate with a warning, so no browsing security model is saved.
            return _json.GetProtectionSettings();
        }

        protected override BrowsingSecuritySettings Load()
        {
            // When this yields a model, the mapper merges into it rather than replacing it.
            return _protobuf.GetBrowsingSecuritySettings();
        }

        protected override void Save(BrowsingSecuritySettings newModel)
        {
            _protobuf.SaveBrowsingSecuritySettings(newModel);
        }
    }
}
