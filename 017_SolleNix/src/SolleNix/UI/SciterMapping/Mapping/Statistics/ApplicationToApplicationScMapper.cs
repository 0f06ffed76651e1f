/*
 * Maps an application between the protobuf model and the Sciter Application type. The AutoMapper
 * base copies the matching members, and then Category is converted between the two
 * ApplicationCategory enums.
 */
namespace Sollenix.UI.SciterMapping.Mapping.Statistics
{
    using SolleNix.Utils.Base.Logging;
    using Commons.Mapping;
    using Global.Model.Protobuf;
    using Sollenix.UI.Sciter;
    using SolleNix.Utils.HashUtils;

    /// <summary>
    /// Map Business application model to Sciter model 
    /// </summary>
    [CreatesMappingFor(typeof(global::SolleNix.Sciter.Types.Application))]
    [SupportedVersionHash(-1387448412)]
    public class ApplicationToApplicationScMapper : AutoMapper<global::Sollenix.Global.Model.Protobuf.Application, global::SolleNix.Sciter.Types.Application>
    {
        /// <inheritdoc />
        protected override void MapInternal(global::Sollenix.Global.Model.Protobuf.Application source, global::SolleNix.Sciter.Types.Application target)
        {
            // A null source is logged at verbose level and the method returns at once. The target
            // is left untouched, and neither base.MapInternal nor the Category read is reached.
            if (source == null)
            {
                Logger.Verbose("Mapping source application is null");
                return;
            }
            // Category is assigned after the base copy, so the explicit enum conversion is the
            // value that remains in target.
            base.MapInternal(source, target);
            target.Category =
                SciterConversionHelper.ConvertEnum<ApplicationCategory, global::SolleNix.Sciter.Types.ApplicationCategory>(
                    source.Category);
        }

        /// <inheritdoc />
        protected override void MapInternal(global::SolleNix.Sciter.Types.Application source, global::Sollenix.Global.Model.Protobuf.Application target)
        {
            if (source == null)
            {
                Logger.Verbose("Mapping source application is null");
                return;
            }
            base.MapInternal(source, target);
            target.Category =
                SciterConversionHelper.ConvertEnum<global::SolleNix.Sciter.Types.ApplicationCategory,
                    ApplicationCategory>(source.Category);
        }
    }
}
