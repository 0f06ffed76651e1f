/*
 * Converts between InstalledApplication and the protobuf Application in both directions: the base
 * mapping runs first, then the pairs whose names differ are copied by hand, IconBase64 with Icon
 * and Id with Uid.
 */
using SolleNix.Utils.HashUtils;

using Sollenix.Commons.Utils;
using Sollenix.Global.Model.Protobuf;

namespace Sollenix.Commons.Mapping
{
    using Application = Sollenix.Global.Model.Protobuf.Application;

    [SupportedVersionHash(668064391)]
    [CreatesMappingFor(typeof(Application))]
    public class InstalledApplicationToApplicationMapper : AutoMapper<InstalledApplication, Application>
    {
        protected override void MapInternal(InstalledApplication source, Application target)
        {
            // The base step runs first, so the assignments below come last and win over anything
            // it set on these properties.
            base.MapInternal(source, target);
            target.Icon = source.IconBase64;
            target.Uid = source.Id;
        }

        protected override void MapInternal(Application source, InstalledApplication target)
        {
            base.MapInternal(source, target);
            target.IconBase64 = source.Icon;
            target.Id = source.Uid;
        }
    }
}
