/*
 * Copies the managed Windows users list between the model and the UI, using the MapToSciter and
 * MapFromSciter helpers. In the forward direction, a missing list is logged and skipped. In
 * reverse, an empty list is created first so there is something to fill.
 */
namespace Sollenix.UI.SciterMapping.Mapping
{
    using System.Diagnostics.CodeAnalysis;

    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.HashUtils;

    using Sollenix.Commons.Mapping;
    using Sollenix.Global.Model.Settings;
    using Sollenix.UI.Sciter;

    using SolleNix.Sciter.Types;

    [CreatesMappingFor(typeof(SolleNix.Sciter.Types.ParentalControlSettings))]
    [SupportedVersionHash(-524227823)]
    [ExcludeFromCodeCoverage]
    public class ParentalControlSettingsMapper
        : AutoMapper<Global.Model.Settings.ParentalControlSettings, SolleNix.Sciter.Types.ParentalControlSettings>
    {
        protected override void MapInternal(Global.Model.Settings.ParentalControlSettings source, SolleNix.Sciter.Types.ParentalControlSettings target)
        {
            // With no source list, target.Users is left as it was rather than cleared.
            if (source.ManagedUsers == null)
            {
                Logger.Warn("Managed users collection is null.");
                return;
            }

            source.ManagedUsers.MapToSciter(target.Users);
        }

        protected override void MapInternal(SolleNix.Sciter.Types.ParentalControlSettings source, Global.Model.Settings.ParentalControlSettings target)
        {
            if (target.ManagedUsers == null)
            {
                // MapFromSciter needs an existing list to fill, so a model that has none gets an
                // empty one first.
                target.ManagedUsers = new System.Collections.Generic.List<WindowsUser>();
            }

            source.Users.MapFromSciter(target.ManagedUsers);
        }
    }
}
