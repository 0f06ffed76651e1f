/*
 * Gathers what a status request sends: application and license identity, version, locale, referral
 * values, and on/off flags for several features.
 */
namespace Sollenix.Commons.Backend.Dto
{
    public class StatusRequest
    {
        public string ApplicationId { get; set; }

        public string AppVersion { get; set; }

        public string LicenseKey { get; set; }

        public string AffiliateId { get; set; }

        public string CouponId { get; set; }

        /// <summary>
        /// Expired is a plain flag that the caller sets; nothing in this class computes it.
        /// </summary>
        public bool Expired { get; set; }

        public string AppLocale { get; set; }

        public bool SendAnonymousStatistics { get; set; }

        public string InstallerProcessChain { get; set; }

        public bool IsUsefulAdsEnabled { get; set; }

        public bool IsParentalControlEnabled { get; set; }

        public bool IsTelemetryEnabled { get; set; }

        public bool IsProtectionEnabled { get; set; }
    }
}
