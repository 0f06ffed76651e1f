namespace SolleNix.Utils.DataAggregators
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// An aggregator over a storage service: it reads the entries to fold, builds their aggregates, deletes the
    /// originals and saves the aggregates. Subclasses say which entries, how they fold and how they are stored.
    /// </summary>
    public abstract class DataAggregatorBase<TEntity, TService> : IDataAggregator
    {
        protected DataAggregatorBase(TService preferencesService)
        {
            PreferencesService = preferencesService;
        }

        protected TService PreferencesService { get; }

        public virtual void Aggregate()
        {
            var entitiesToAggregate = GetEntitiesToAggregate();
            var aggregatedValues = AggregateEntities(entitiesToAggregate).ToList();
            DeleteEntities(entitiesToAggregate);
            SaveEntities(aggregatedValues);
        }

        protected abstract List<TEntity> GetEntitiesToAggregate();

        protected abstract IEnumerable<TEntity> AggregateEntities(IEnumerable<TEntity> entitiesToAggregate);

        protected abstract void DeleteEntities(IEnumerable<TEntity> entitiesToDelete);

        protected abstract void SaveEntities(IEnumerable<TEntity> entitiesToSave);
    }
}
