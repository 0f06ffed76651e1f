/*
 * Template for one-shot migrations that move one settings section from the JSON preferences store
 * into a Protobuf model. A subclass supplies three hooks: read the old model, read any existing
 * new model, and save the result. Migrate calls them in that order, and the injected mapper
 * translates between the two models. If the old model is null, Migrate logs a warning and stops
 * without saving anything.
 */
using SolleNix.Utils.Base.Logging;
using Sollenix.Commons.Mapping;

namespace Sollenix.Service.Upgrade.ObsoleteMigrations
{
    public abstract class MigrateFrom<TOldJsonModel, TNewProtobufModel> : IMigrateFrom<TOldJsonModel, TNewProtobufModel>, IMigrateFrom
        where TOldJsonModel : new()
        where TNewProtobufModel : new()
    {
        private readonly IMapper<TOldJsonModel, TNewProtobufModel> _mapper;

        protected abstract TOldJsonModel LoadOldModel();

        protected abstract TNewProtobufModel Load();

        protected abstract void Save(TNewProtobufModel newModel);

        protected MigrateFrom(IMapper<TOldJsonModel, TNewProtobufModel> mapper)
        {
            _mapper = mapper;
        }

        public void Migrate()
        {
            // Load the old settings model which is stored in the JSON format
            var oldModel = LoadOldModel();
            // Returning here, before Load, leaves the Protobuf store untouched. A section that is
            // missing from the JSON store is skipped rather than overwritten with defaults.
            if (oldModel == null)
            {
                Logger.Warn("[AG-28610 Hotfix] Unable to migrate {0}: null model is returned", GetType().Name);

                return;
            }

            var existingProtobufModel = Load();

            // Create a new Protobuf model or fill the existing one
            TNewProtobufModel newModel;
            // When a Protobuf model is already stored, the mapper fills it in place. Fields the
            // mapper does not set keep their stored values. Otherwise the mapper builds a fresh
            // instance from the old model.
            if (existingProtobufModel != null)
            {
                _mapper.Map(oldModel, existingProtobufModel);
                newModel = existingProtobufModel;
            }
            else
            {
                newModel = _mapper.Map(oldModel);
            }

            // Save the protobuf model
            Save(newModel);
        }
    }
}
