/*
 * Maps a grouped application between the service MultiApplication and the Sciter MultiApplication.
 * The AutoMapper base copies the matching members, and Category is converted explicitly between
 * the protobuf and Sciter ApplicationCategory enums.
 */
namespace Sollenix.UI.SciterMapping.Mapping.Statistics
{
    using Commons.Mapping;
    using Sollenix.Service.Models.Model.Statistics;
    using Sollenix.UI.Sciter;
    using SolleNix.Utils.HashUtils;

    /// <summary>
    /// Map MultiApplication model to Sciter model 
    /// </summary>
    [CreatesMappingFor(typeof(global::SolleNix.Sciter.Types.MultiApplication))]
    [SupportedVersionHash(-2083362309)]
    public class MultiApplicationToMultiApplicationScMapper : AutoMapper<MultiApplication, global::SolleNix.Sciter.Types.MultiApplication>
    {
        /// <inheritdoc />
        protected override void MapInternal(MultiApplication source, global::SolleNix.Sciter.Types.MultiApplication target)
        {
            // The base copy runs first, so the Category conversion after it is the value left in
            // target, whatever the base wrote to that member.
            base.MapInternal(source, target);
            target.Category =
                SciterConversionHelper.ConvertEnum<Global.Model.Protobuf.ApplicationCategory, global::SolleNix.Sciter.Types.ApplicationCategory>(source.Category);
        }

        /// <inheritdoc />
        protected override void MapInternal(global::SolleNix.Sciter.Types.MultiApplication source, MultiApplication target)
        {
            // The reverse uses the same order: the base copy runs, then Category is converted back
            // to the protobuf enum.
            base.MapInternal(source, target);
            target.Category =
                SciterConversionHelper.ConvertEnum<global::SolleNix.Sciter.Types.ApplicationCategory, Global.Model.Protobuf.ApplicationCategory>(
                    source.Category);
        }
    }
}
