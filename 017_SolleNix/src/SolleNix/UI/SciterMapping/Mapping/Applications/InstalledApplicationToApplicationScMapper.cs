/*
 * Maps between the installed application model and the Sciter application type in both directions.
 * The base automapper copies the matching members, then the icon and id, whose names differ on the
 * two sides, are copied by hand.
 */
namespace Sollenix.UI.SciterMapping.Mapping.Applications
{
    using System.Diagnostics.CodeAnalysis;

    using Sollenix.Commons.Mapping;
    using Sollenix.Commons.Utils;

    using SolleNix.Sciter.Types;
    using SolleNix.Utils.HashUtils;

    /// <inheritdoc/>
    [SuppressMessage("Style", "IDE0059:Unnecessary assignment of a value", Justification = "Using of base is needed")]
    [SuppressMessage("ReSharper", "UnusedMember.Global", Justification = "All mappers are used via autoinject")]
    [SupportedVersionHash(-1387448412)]
    public class InstalledApplicationToApplicationScMapper : AutoMapper<InstalledApplication, Application>
    {
        /// <inheritdoc/>
        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Params are used in base method.")]
        protected override void MapInternal(InstalledApplication source, Application target)
        {
            // Runs first, so the explicit assignments below come last and win over anything the
            // base set for these members.
            base.MapInternal(source, target);
            target.Icon = source.IconBase64;
            target.Uid = source.Id;
        }

        /// <inheritdoc/>
        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Params are used in base method.")]
        protected override void MapInternal(Application source, InstalledApplication target)
        {
            // The same order in reverse: the base mapping first, then Icon to IconBase64 and Uid
            // to Id.
            base.MapInternal(source, target);
            target.IconBase64 = source.Icon;
            target.Id = source.Uid;
        }
    }
}
