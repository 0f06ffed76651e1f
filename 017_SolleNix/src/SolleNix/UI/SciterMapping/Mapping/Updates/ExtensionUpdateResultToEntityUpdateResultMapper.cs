/*
 * Turns the update result for one userscript extension into the Sciter EntityUpdateResult and
 * back. It copies the name and version from the script's metadata and converts the update status
 * between the service and Sciter EntityUpdateStatus enums with BidirectionalMappingHelper.
 */
namespace Sollenix.UI.SciterMapping.Mapping.Updates
{
    using Sollenix.Commons.Mapping;
    using Sollenix.Global.Model.Protobuf;
    using Sollenix.Global.Model.Userscripts;
    using Sollenix.Service.Models.Model.Update;
    using SolleNix.Sciter.Types;
    using SolleNix.Utils.HashUtils;
    using UI.Model;

    /// <summary>
    /// Mapping filter subscription; to browser entity;
    /// </summary>
    [CreatesMappingFor(typeof(EntityUpdateResult))]
    [SupportedVersionHash(-1825358399)]
    public class ExtensionUpdateResultToEntityUpdateResultMapper :
        MapperBase<UpdateResult<UserscriptInfo>, EntityUpdateResult>
    {
        /// <inheritdoc />
        protected override void MapInternal(UpdateResult<UserscriptInfo> source, EntityUpdateResult target)
        {
            // Name and version are read through ResultItem.Meta, so both ResultItem and its Meta
            // must be non-null for this to run without a NullReferenceException.
            target.Name = source.ResultItem.Meta.Name;
            target.Version = source.ResultItem.Meta.Version;
            target.UpdateStatus = BidirectionalMappingHelper.Convert<Sollenix.Service.Models.EntityUpdateStatus, SolleNix.Sciter.Types.EntityUpdateStatus>(
                    source.EntityUpdateStatus);
        }

        /// <inheritdoc />
        protected override void MapInternal(EntityUpdateResult source, UpdateResult<UserscriptInfo> target)
        {
            // The reverse writes into target's existing ResultItem.Meta rather than creating one,
            // so target must already carry both objects.
            target.ResultItem.Meta.Name = source.Name;
            target.ResultItem.Meta.Version = source.Version;
            target.EntityUpdateStatus = BidirectionalMappingHelper.Convert<SolleNix.Sciter.Types.EntityUpdateStatus, Sollenix.Service.Models.EntityUpdateStatus>(
                    source.UpdateStatus);
        }
    }
}
