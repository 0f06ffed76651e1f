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
    /// <summary>
    /// Converts trial status, trial type and the long-trial discount between the service licence
    /// and the screen's TrialInfo.
    /// </summary>
    [SupportedVersionHash(1975195056)]
    [CreatesMappingFor(typeof(TrialInfo))]
    public class LicenseInfoToTrialInfoMapper : MapperBase<Global.Model.License.LicenseInfo, TrialInfo>
    {
        /// <summary>
        /// The service keeps a single status, while the screen splits it into status and type. This
        /// table joins them back together, for example Ended with LimitedFeatureTrial gives
        /// LimitedModeEnded.
        /// </summary>
        private static readonly IReadOnlyDictionary<SolleNix.Sciter.Types.TrialStatus, Dictionary<TrialType, Global.Model.Protobuf.TrialStatus>> m_TrialStatusMap =
            new Dictionary<SolleNix.Sciter.Types.TrialStatus, Dictionary<TrialType, Global.Model.Protobuf.TrialStatus>>
            {
                {
                    SolleNix.Sciter.Types.TrialStatus.Ended,
                    new Dictionary<TrialType, Global.Model.Protobuf.TrialStatus>
                    {
                        { TrialType.FullAccessTrial, Global.Model.Protobuf.TrialStatus.TrialEnded },
                        { TrialType.LimitedFeatureTrial, Global.Model.Protobuf.TrialStatus.LimitedModeEnded }
                    }
                },
                {
                    SolleNix.Sciter.Types.TrialStatus.InProgress,
                    new Dictionary<TrialType, Global.Model.Protobuf.TrialStatus>
                    {
                        { TrialType.FullAccessTrial, Global.Model.Protobuf.TrialStatus.InTrial },
                        { TrialType.LimitedFeatureTrial, Global.Model.Protobuf.TrialStatus.LimitedMode }
                    }
                }
            };

        protected override void MapInternal(Global.Model.License.LicenseInfo source, TrialInfo target)
        {
            target.TrialStatus = source.TrialStatus.ConvertTrialStatus();
            target.TrialType = GetTrialType(source);
            target.LongTrialEndDiscountPercent = source.LongTrialEndDiscountPercent;
        }

        protected override void MapInternal(TrialInfo source, Global.Model.License.LicenseInfo target)
        {
            target.TrialStatus = GetTrialStatus(source);
            target.LongTrialEndDiscountPercent = source.LongTrialEndDiscountPercent;
        }

        /// <summary>
        /// An ended full trial that can still be extended is shown as a limited trial; every other
        /// status derives its type from the status alone.
        /// </summary>
        private static SolleNix.Sciter.Types.TrialType GetTrialType(Global.Model.License.LicenseInfo source)
        {
            var sourceTrialStatusIsTrialEnded = source.TrialStatus == Global.Model.Protobuf.TrialStatus.TrialEnded;
            var sourceTrialExtensionAvailabilityExists = source.TrialExtensionAvailability == TrialExtensionAvailability.Available;
            if (sourceTrialStatusIsTrialEnded && sourceTrialExtensionAvailabilityExists)
            {
                Logger.Verbose("For UI fullAccessTrial is considered limitedTrial because trial can be extended");
                return SolleNix.Sciter.Types.TrialType.LimitedFeatureTrial;
            }

            return source.TrialStatus.ConvertTrialStatusToTrialType();
        }

        /// <summary>
        /// NotInTrial or type None always map to NotInTrial. Any pair missing from the table also
        /// falls back to NotInTrial.
        /// </summary>
        private static Global.Model.Protobuf.TrialStatus GetTrialStatus(TrialInfo trialInfo)
        {
            if (trialInfo.TrialStatus == SolleNix.Sciter.Types.TrialStatus.NotInTrial || trialInfo.TrialType == SolleNix.Sciter.Types.TrialType.None)
            {
                return Global.Model.Protobuf.TrialStatus.NotInTrial;
            }

            if (m_TrialStatusMap.TryGetValue(trialInfo.TrialStatus, out var mapByTrialType))
            {
                if (mapByTrialType.TryGetValue(trialInfo.TrialType, out var status))
                {
                    return status;
                }
            }

            return Global.Model.Protobuf.TrialStatus.NotInTrial;
        }
    }
}
