/*
 * Converts the service's protection state and optional restart reason into the Sciter result and
 * back, translating each enum through BidirectionalMappingHelper.Convert. ProtectionState is
 * always converted. The restart reason is converted only when the source has one; otherwise the
 * target's RestartReason is left untouched.
 */
using Sollenix.Commons.Mapping;
using Sollenix.Commons.Model.Application;
using Sollenix.Service.Models.Model.Application;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.HashUtils;
using ProtectionState = Sollenix.Service.Models.ProtectionState;
using RestartReason = Sollenix.Service.Models.RestartReason;

namespace Sollenix.UI.SciterMapping.Mapping
{
    /// <summary>
    /// Maps <see cref="ProtectionStateInfo"/> to <see cref="ProtectionStateResult"/>.
    /// </summary>
    [SupportedVersionHash(545122804)]
    [CreatesMappingFor(typeof(ProtectionStateResult))]
    public class ProtectionStateInfoToProtectionStateResultMapper : MapperBase<ProtectionStateInfo, ProtectionStateResult>
    {
        /// <inheritdoc />
        protected override void MapInternal(ProtectionStateInfo source, ProtectionStateResult target)
        {
            base.MapInternal(source, target);

            // Converted before the restart-reason check, so the early return below never skips it.
            var protectionState = BidirectionalMappingHelper.Convert<ProtectionState, SolleNix.Sciter.Types.ProtectionState>(source.ProtectionState);
            target.ProtectionState = protectionState;

            // A null reason returns without clearing target.RestartReason, so a reused target
            // keeps its earlier value.
            if (!source.RestartReason.HasValue)
            {
                Logger.Verbose("Restart reason is null, no need to map it");
                return;
            }

            var restartReason = BidirectionalMappingHelper.Convert<RestartReason, SolleNix.Sciter.Types.RestartReason>(source.RestartReason.Value);
            target.RestartReason = restartReason;
        }

        /// <inheritdoc />
        protected override void MapInternal(ProtectionStateResult source, ProtectionStateInfo target)
        {
            base.MapInternal(source, target);

            var protectionState = BidirectionalMappingHelper.Convert<SolleNix.Sciter.Types.ProtectionState, ProtectionState>(source.ProtectionState);
            target.ProtectionState = protectionState;

            // This check keeps an absent reason from being converted from the field's default
            // value.
            if (!source.HasRestartReason)
            {
                Logger.Verbose("Restart reason is null, no need to map it");
                return;
            }

            // Reached only when the source reports a reason, which mirrors the HasValue check in
            // the forward direction.
            var restartReason = BidirectionalMappingHelper.Convert<SolleNix.Sciter.Types.RestartReason, RestartReason>(source.RestartReason);
            target.RestartReason = restartReason;
        }
    }
}
