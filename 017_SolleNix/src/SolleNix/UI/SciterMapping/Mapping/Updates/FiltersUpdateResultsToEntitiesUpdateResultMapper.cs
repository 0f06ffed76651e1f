namespace Sollenix.UI.SciterMapping.Mapping.Updates
{
    using System.Collections.Generic;
    using Commons.Mapping;
    using Sollenix.Service.Models.Model.Update;
    using SolleNix.Sciter.Types;
    using SolleNix.Utils.HashUtils;
    using UI.Model;

    /// <summary>
    /// Map filters entities update status to sciter EntitiesUpdateStatus
    /// </summary>
    [CreatesMappingFor(typeof(EntitiesUpdateResult))]
    [SupportedVersionHash(-2051453840)]
    public class FiltersUpdateResultsToEntitiesUpdateResultMapper : MapperBase<List<UpdateResult<FilterSubscriptionUI>>, EntitiesUpdateResult>
    {
        /// <summary>
        /// Subscription update result to entity update result mapper
        /// </summary>
        private readonly IMapper<UpdateResult<FilterSubscriptionUI>, EntityUpdateResult> m_FilterUpdateResultToEntityUpdateResultMapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="FiltersUpdateResultsToEntitiesUpdateResultMapper"/> class.
        /// </summary>
        /// <param name="filterUpdateResultToEntityUpdateResultMapper">Subscription update result to entity update result mapper</param>
        public FiltersUpdateResultsToEntitiesUpdateResultMapper(
            IMapper<UpdateResult<FilterSubscriptionUI>, EntityUpdateResult> filterUpdateResultToEntityUpdateResultMapper)
        {
            m_FilterUpdateResultToEntityUpdateResultMapper = filterUpdateResultToEntityUpdateResultMapper;
        }

        /// <inheritdoc />
        protected override void MapInternal(List<UpdateResult<FilterSubscriptionUI>> source, EntitiesUpdateResult target)
        {
            // The entity type tells the interface that these results belong to filters.
            target.Type = EntityType.Filter;
            ICollection<EntityUpdateResult> results = m_FilterUpdateResultToEntityUpdateResultMapper.Map(source);
            // The results must be added before the overall status is computed, because that
            // computation reads the target list.
            target.Result.AddRange(results);
            // The overall status follows the update status mapper's rules. An empty list gives not
            // updated.
            target.UpdateStatus = EntitiesUpdatesResultToUpdateStatusMapper.Map(target.Result);
        }

        /// <inheritdoc />
        protected override void MapInternal(EntitiesUpdateResult source, List<UpdateResult<FilterSubscriptionUI>> target)
        {
            // The reverse direction does not restore the overall status or the entity type; only
            // the per-entity results come back.
            target.AddRange(m_FilterUpdateResultToEntityUpdateResultMapper.Map(source.Result));
        }
    }
}
