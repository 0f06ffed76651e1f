/*
 * Splits the service's single trial status into the status and type of the Sciter TrialInfo, and
 * joins them back. On the way out, the status comes from ConvertTrialStatus and the type from
 * GetTrialType. GetTrialType overrides the usual conversion for an expired registered trial that
 * can still be extended. On the way in, GetTrialStatus looks the pair up in m_TrialStatusMap.
 * Because of the override, a round trip need not return the original status. For example,
 * RegisteredTrialExpired with extension Available goes out as type Short, and if it comes back as
 * Expired with Short, the table gives UnregisteredTrialExpired.
 */
using System.Collections.Generic;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.HashUtils;
using Sollenix.Commons.Mapping;
using Sollenix.Commons.Model.License;
using Sollenix.Global.Model.License;
using Sollenix.UI.Sciter;

namespace Sollenix.UI.SciterMapping.Mapping.License
{
    [SupportedVersionHash(1975195056)]
    [CreatesMappingFor(typeof(TrialInfo))]
    public class LicenseInfoToTrialInfoMapper : MapperBase<Global.Model.License.LicenseInfo, TrialInfo>
    {
        /// <summary>
        /// The service keeps a single status, while the screen splits it into status and type. This
        /// table joins them back together, for example Expired with a Short trial gives
        /// UnregisteredTrialExpired (registered trials are the long ones, as SciterConversionHelper maps them).
        /// </summary>
        private static readonly IReadOnlyDictionary<SolleNix.Sciter.Types.TrialStatus, Dictionary<TrialType, Global.Model.Protobuf.TrialStatus>> m_TrialStatusMap =
            new Dictionary<SolleNix.Sciter.Types.TrialStatus, Dictionary<TrialType, Global.Model.Protobuf.TrialStatus>>
            {
                {
                    SolleNix.Sciter.Types.TrialStatus.Expired,
                    new Dictionary<TrialType, Global.Model.Protobuf.TrialStatus>
                    {
                        { TrialType.Long, Global.Model.Protobuf.TrialStatus.RegisteredTrialExpired },
                        { TrialType.Short, Global.Model.Protobuf.TrialStatus.UnregisteredTrialExpired }
                    }
                },
                {
                    SolleNix.Sciter.Types.TrialStatus.Started,
                    new Dictionary<TrialType, Global.Model.Protobuf.TrialStatus>
                    {
                        { TrialType.Long, Global.Model.Protobuf.TrialStatus.RegisteredTrialStarted },
                        { TrialType.Short, Global.Model.Protobuf.TrialStatus.UnregisteredTrialStarted }
                    }
                }
            };

        protected override void MapInternal(Global.Model.License.LicenseInfo source, TrialInfo target)
        {
            target.TrialStatus = source.TrialStatus.ConvertTrialStatus();
            // The type depends on TrialExtensionAvailability as well as on the status.
            target.TrialType = GetTrialType(source);
            target.LongTrialEndDiscountPercent = source.LongTrialEndDiscountPercent;
        }

        protected override void MapInternal(TrialInfo source, Global.Model.License.LicenseInfo target)
        {
            target.TrialStatus = GetTrialStatus(source);
            // Only TrialStatus and the discount are written back. TrialExtensionAvailability on
            // the target is left as it was.
            target.LongTrialEndDiscountPercent = source.LongTrialEndDiscountPercent;
        }

        private static SolleNix.Sciter.Types.TrialType GetTrialType(Global.Model.License.LicenseInfo source)
        {
            // Only RegisteredTrialExpired qualifies. An expired unregistered trial keeps the
            // normal conversion even when an extension is available.
            var sourceTrialStatusIsTrialEnded = source.TrialStatus == Global.Model.Protobuf.TrialStatus.RegisteredTrialExpired;
            var sourceTrialExtensionAvailabilityExists = source.TrialExtensionAvailability == TrialExtensionAvailability.Available;
            if (sourceTrialStatusIsTrialEnded && sourceTrialExtensionAvailabilityExists)
            {
                Logger.Verbose("For UI fullAccessTrial is considered limitedTrial because trial can be extended");
                // Reporting Short lets the screen treat an expired registered trial as a limited
                // one while it can still be extended.
                return SolleNix.Sciter.Types.TrialType.Short;
            }

            // Every other case, including an expired registered trial with no extension available,
            // takes its type from the status alone.
            return source.TrialStatus.ConvertTrialStatusToTrialType();
        }

        /// <summary>
        /// An Unknown status or type always maps to Unknown (no trial). Any pair missing from the table also
        /// falls back to Unknown.
        /// </summary>
        private static Global.Model.Protobuf.TrialStatus GetTrialStatus(TrialInfo trialInfo)
        {
            if (trialInfo.TrialStatus == SolleNix.Sciter.Types.TrialStatus.Unknown || trialInfo.TrialType == SolleNix.Sciter.Types.TrialType.Unknown)
            {
                return Global.Model.Protobuf.TrialStatus.Unknown;
            }

            // The lookup has two levels: the outer key is the screen status and the inner key is
            // the trial type. Only Expired and Started have entries, each with Long and Short.
            if (m_TrialStatusMap.TryGetValue(trialInfo.TrialStatus, out var mapByTrialType))
            {
                if (mapByTrialType.TryGetValue(trialInfo.TrialType, out var status))
                {
                    return status;
                }
            }

            return Global.Model.Protobuf.TrialStatus.Unknown;
        }
    }
}
