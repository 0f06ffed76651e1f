/*
 * Copies the JSON statistics settings into the Protobuf statistics settings. Both models are named
 * StatisticsSettings, so the Models. prefix marks the Protobuf target. The unqualified name is the
 * older type from Global.Model.Statistics.
 */
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Statistics;
using Sollenix.Service.Database;

namespace Sollenix.Service.Upgrade.ObsoleteMigrations
{
    public class MigrateFromStatisticsSettings :
        MigrateFrom<StatisticsSettings, Models.StatisticsSettings>
    {
        private readonly IPreferencesService _json;
        private readonly IProtobufPreferenceService _protobuf;

        public MigrateFromStatisticsSettings(
            IMapper<StatisticsSettings, Models.StatisticsSettings> mapper,
            IPreferencesService preferencesService,
            IProtobufPreferenceService protobufPreferenceService
        ) : base(mapper)
        {
            _json = preferencesService;
            _protobuf = protobufPreferenceService;
        }

        protected override StatisticsSettings LoadOldModel()
        {
            // A null result stops Migrate with a warning, and nothing is saved.
            return _json.GetStatisticsSettings();
        }

        protected override Models.StatisticsSettings Load()
        {
            // A non-null stored model is updated in place by the mapper.
            return _protobuf.GetStatisticsSettings();
        }

        protected override void Save(Models.StatisticsSettings newModel)
        {
            _protobuf.SaveStatisticsSettings(newModel);
        }
    }
}
