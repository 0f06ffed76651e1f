namespace Sollenix.UI.SciterMapping.Mapping.Updates
{
    using System;
    using System.Collections.Generic;
    using Sollenix.Commons.Mapping;
    using Sollenix.Global.Model.Userscripts;
    using Sollenix.Service.Models.Model.Update;
    using SolleNix.Sciter.Types;
    using SolleNix.Utils.HashUtils;

    /// <summary>
    /// Map filters entities update status to sciter EntitiesUpdateStatus
    /// </summary>
    [CreatesMappingFor(typeof(EntitiesUpdateResult))]
    [SupportedVersionHash(-2051453840)]
    public class ExtensionsUpdateResultsToEntitiesUpdateResultMapper : MapperBase<List<UpdateResult<UserscriptInfo>>, EntitiesUpdateResult>
    {
        /// <summary>
        /// extension update result to entity update result mapper
        /// </summary>
        private readonly IMapper<UpdateResult<UserscriptInfo>, EntityUpdateResult> m_ExtensionUpdateResultToEntityUpdateResultMapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtensionsUpdateResultsToEntitiesUpdateResultMapper"/> class.
        /// </summary>
        /// <param name="extensionUpdateResultToEntityUpdateResultMapper">extension update result to entity update result mapper</param>
        public ExtensionsUpdateResultsToEntitiesUpdateResultMapper(IMapper<UpdateResult<UserscriptInfo>, EntityUpdateResult> extensionUpdateResultToEntityUpdateResultMapper)
        {
            m_ExtensionUpdateResultToEntityUpdateResultMapper = extensionUpdateResultToEntityUpdateResultMapper;
        }

        /// <inheritdoc />
        protected override void MapInternal(List<UpdateResult<UserscriptInfo>> source, EntitiesUpdateResult target)
        {
            // The entity type tells the interface that these results belong to user scripts.
            target.Type = EntityType.Extension;
            // The element mapper converts the whole list in one call, keeping the source order.
            ICollection<EntityUpdateResult> results = m_ExtensionUpdateResultToEntityUpdateResultMapper.Map(source);
            // The per-entity results must be added before the overall status is computed, because
            // that computation reads the target list.
            target.Result.AddRange(results);
            // The overall status is derived rather than copied, using the priority rules of the
            // update status mapper.
            target.UpdateStatus = EntitiesUpdatesResultToUpdateStatusMapper.Map(target.Result);
        }

        /// <inheritdoc />
        protected override void MapInternal(EntitiesUpdateResult source, List<UpdateResult<UserscriptInfo>> target)
        {
            // The reverse direction does not restore the overall status or the entity type; only
            // the per-entity results come back.
            target.AddRange(m_ExtensionUpdateResultToEntityUpdateResultMapper.Map(source.Result));
        }
    }
}
