/*
 * Converts a service licence record into the Sciter License that the UI shows, and converts it
 * back. The key, the device counts and the expiration date are copied directly. The trial status
 * then chooses one of two shapes. With no trial (Unknown), the result carries a nested
 * LicenseInfo, plus SubscriptionInfo from the injected subscription mapper when a status exists.
 * Otherwise it carries only TrialInfo from the injected trial mapper. The reverse direction passes
 * TrialInfo to that trial mapper's reverse MapInternal, which writes TrialStatus and
 * LongTrialEndDiscountPercent onto the service record.
 */
using SolleNix.Sciter.Types;
using SolleNix.Utils.HashUtils;
using Sollenix.Commons.Mapping;
using Sollenix.Commons.Model.License;
using Sollenix.Global.Model.License;
using Sollenix.UI.Sciter;

namespace Sollenix.UI.SciterMapping.Mapping.License
{
    /// <summary>
    /// Lists both the License result and the nested Sciter LicenseInfo, which MapInternal builds
    /// inline rather than through another mapper.
    /// </summary>
    [SupportedVersionHash(706499296)]
    [CreatesMappingFor(typeof(SolleNix.Sciter.Types.License), typeof(SolleNix.Sciter.Types.LicenseInfo))]
    public class LicenseInfoToLicenseMapper : MapperBase<Global.Model.License.LicenseInfo, SolleNix.Sciter.Types.License>
    {
        /// <summary>
        /// Both injected mappers take the whole service record as input, since the trial and
        /// subscription fields sit directly on LicenseInfo.
        /// </summary>
        private readonly IMapper<Global.Model.License.LicenseInfo, TrialInfo> m_LicenseInfoToTrialInfoMapper;
        private readonly IMapper<Global.Model.License.LicenseInfo, SubscriptionInfo> m_LicenseInfoToSubscriptionInfoMapper;

        public LicenseInfoToLicenseMapper(
            IMapper<Global.Model.License.LicenseInfo, TrialInfo> licenseInfoToTrialInfoMapper,
            IMapper<Global.Model.License.LicenseInfo, SubscriptionInfo> licenseInfoToSubscriptionInfoMapper)
        {
            m_LicenseInfoToTrialInfoMapper = licenseInfoToTrialInfoMapper;
            m_LicenseInfoToSubscriptionInfoMapper = licenseInfoToSubscriptionInfoMapper;
        }

        protected override void MapInternal(Global.Model.License.LicenseInfo source, SolleNix.Sciter.Types.License target)
        {
            target.LicenseKey = source.ApplicationKey;
            target.ActiveDevices = source.ComputersCount;
            target.TotalDevices = source.MaxComputersCount;
            
            // A null expiration leaves the target's ExpirationDate as it was instead of clearing
            // it.
            if (source.ExpirationDate != null)
            {
                target.ExpirationDate = source.ExpirationDate.Value.ToSciter();
            }

            // Only a licence with no trial status (Unknown) yields licence type and status details; every other trial status
            // returns a License with only TrialInfo filled.
            if (source.TrialStatus == Global.Model.Protobuf.TrialStatus.Unknown)
            {
                target.LicenseInfo = new SolleNix.Sciter.Types.LicenseInfo
                {
                    LicenseType = SciterConversionHelper.ConvertEnum<Global.Model.License.LicenseType, SolleNix.Sciter.Types.LicenseType>(source.LicenseType),
                    LicenseStatus = SciterConversionHelper.ConvertEnum<Global.Model.License.LicenseStatus, SolleNix.Sciter.Types.LicenseStatus>(source.Status),
                    LicenseEndDiscountPercent = source.LicenseEndDiscountPercent
                };

                // SubscriptionInfo is built only when the service has a status, so this path never
                // reaches the subscription mapper's null-status warning.
                if (source.SubscriptionStatus.HasValue)
                {
                    target.LicenseInfo.SubscriptionInfo = new SubscriptionInfo();
                    target.LicenseInfo.SubscriptionInfo = m_LicenseInfoToSubscriptionInfoMapper.Map(source);
                }

                return;
            }

            // On the trial path LicenseInfo stays unset, so the screen receives TrialInfo alone.
            target.TrialInfo = m_LicenseInfoToTrialInfoMapper.Map(source);
        }

        /// <summary>
        /// The reverse direction always sets the status to Active and takes the trial state from
        /// TrialInfo, ignoring LicenseInfo and SubscriptionInfo.
        /// </summary>
        protected override void MapInternal(SolleNix.Sciter.Types.License source, Global.Model.License.LicenseInfo target)
        {
            target.ApplicationKey = source.LicenseKey;
            target.ComputersCount = source.ActiveDevices;
            target.MaxComputersCount = source.TotalDevices;
            target.Status = Global.Model.License.LicenseStatus.Active;
            // Reverse-maps TrialInfo into this same target, folding a Started or Expired status
            // plus its type back into one service TrialStatus.
            m_LicenseInfoToTrialInfoMapper.Map(source.TrialInfo, target);
            target.ExpirationDate = source.ExpirationDate.FromSciter();
        }
    }
}
