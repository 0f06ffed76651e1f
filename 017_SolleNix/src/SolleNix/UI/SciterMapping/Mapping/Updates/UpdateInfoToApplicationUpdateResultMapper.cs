/*
 * Reports an available application update to Sciter by copying the version, its display title and
 * the update state from UpdateInfo into ApplicationUpdateResult.
 */
namespace Sollenix.UI.SciterMapping.Mapping.Updates
{
    using Commons.Mapping;
    using Sollenix.UI.Sciter;
    using SolleNix.Sciter.Types;
    using SolleNix.Updater;
    using SolleNix.Utils.HashUtils;

    /// <summary>
    /// Mapper from <see cref="UpdateInfo" /> to <see cref="ApplicationUpdateResult" /> classes
    /// </summary>
    [CreatesMappingFor(typeof(ApplicationUpdateResult))]
    [SupportedVersionHash(-1546441777)]
    public class UpdateInfoToApplicationUpdateResultMapper : MapperBase<UpdateInfo, ApplicationUpdateResult>
    {
        /// <inheritdoc />
        protected override void MapInternal(UpdateInfo source, ApplicationUpdateResult target)
        {
            base.MapInternal(source, target);
            target.AvailableVersion = source.Version;
            // VersionTitle is the human-readable version carried as AvailablePrettyVersion.
            // Neither it nor the status is mapped back in the reverse method.
            target.AvailablePrettyVersion = source.VersionTitle;
            target.UpdateStatus = SciterConversionHelper.MapToSciter(source.State);
        }

        /// <inheritdoc />
        protected override void MapInternal(ApplicationUpdateResult source, UpdateInfo target)
        {
            base.MapInternal(source, target);
            // Only the version is written back, so VersionTitle and State in target keep whatever
            // the base mapper left in them.
            target.Version = source.AvailableVersion;
        }
    }
}
