/*
 * Converts the update result for one filter subscription to the Sciter EntityUpdateResult and
 * back. It copies the name and version from the subscription and converts the status enum with
 * SciterConversionHelper.
 */
namespace Sollenix.UI.SciterMapping.Mapping.Updates
{
    using Commons.Mapping;
    using Sollenix.Service.Models.Model.Update;
    using Sollenix.UI.Sciter;
    using SolleNix.Sciter.Types;
    using SolleNix.Utils.HashUtils;
    using UI.Model;

    /// <summary>
    /// Mapping filter subscription; to browser entity;
    /// </summary>
    [CreatesMappingFor(typeof(EntityUpdateResult))]
    [SupportedVersionHash(-1825358399)]
    public class FilterUpdateResultToEntityUpdateResultMapper :
        MapperBase<UpdateResult<FilterSubscriptionUI>, EntityUpdateResult>
    {
        /// <inheritdoc />
        protected override void MapInternal(UpdateResult<FilterSubscriptionUI> source, EntityUpdateResult target)
        {
            // The base mapper runs first, and then name, version and status are set explicitly, so
            // these assignments are what remain in target.
            base.MapInternal(source, target);
            target.Name = source.ResultItem.Name;
            target.Version = source.ResultItem.Version;
            target.UpdateStatus =
                SciterConversionHelper.ConvertEnum<Sollenix.Service.Models.EntityUpdateStatus, EntityUpdateStatus>(source.EntityUpdateStatus);
        }

        /// <inheritdoc />
        protected override void MapInternal(EntityUpdateResult source, UpdateResult<FilterSubscriptionUI> target)
        {
            target.EntityUpdateStatus = SciterConversionHelper.ConvertEnum<EntityUpdateStatus, Sollenix.Service.Models.EntityUpdateStatus>(source.UpdateStatus);
            // ResultItem on target is written in place, so it must already exist. This reverse
            // method does not call the base mapper.
            target.ResultItem.Name = source.Name;
            target.ResultItem.Version = source.Version;
        }
    }
}
