using System.Runtime.CompilerServices;
using SolleNix.Utils.Logging;
using Sollenix.Global.Model.License;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;

namespace Sollenix.Helpers
{
    /// <summary>
    /// <para>
    /// Helper class provides methods related to Product license.
    /// </para>
    /// </summary>
    public abstract class LicenseHelperUI
    {
        /// <summary>
        /// <para>
        /// Gets internationalized license text.
        /// </para>
        /// </summary>
        /// <param name="licenseInfo"> For which license the text will be written. </param>
        /// <returns> Text of license. </returns>
        /// <exception cref="System.NullReferenceException"> Throws when <paramref name="licenseInfo"/> is null. </exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetLicenseText(LicenseInfoUI licenseInfo)
        {
            // The trial check comes first, so a trial licence never shows its licence type. Only
            // Expired gives the expired trial text; every other trial status, including blocked
            // ones, reads as active.
            if (LicenseHelper.IsTrial(licenseInfo.Status, licenseInfo.ApplicationKey))
            {
                return licenseInfo.Status == LicenseStatus.Expired
                    ? Resources.LicenseDialogTrialPeriodIsExpired
                    : Resources.LicenseDialogTrialPeriodIsActive;
            }

            // This is the ToString result, not a resource string, so it is not localized.
            var licenseType = licenseInfo.LicenseType.ToString();

            // Statuses not matched below keep the active wording.
            var activeStr = Resources.Active;

            if (licenseInfo.Status == LicenseStatus.Suspended ||
                licenseInfo.Status == LicenseStatus.Blocked ||
                licenseInfo.Status == LicenseStatus.Revoked)
            {
                activeStr = Resources.Blocked;
            }

            // The two status groups do not overlap, so the order of these checks does not change
            // the result.
            if (licenseInfo.Status == LicenseStatus.Expired ||
                licenseInfo.Status == LicenseStatus.Cancelled)
            {
                activeStr = Resources.Expired;
            }

            // The format string receives the type name first and the status word second.
            return string.Format(Resources.LicenseDialogLicenseTypeIs, licenseType, activeStr);
        }

        /// <summary>
        /// <para>
        /// Gets value of whether the license has experimental flag <see cref="LicenseInfoUI.ExperimentDaysToExpiration"/>.
        /// </para>
        /// </summary>
        /// <param name="info"> License info to check </param>
        /// <returns> Whether the license has experimental flag </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsExperiment(LicenseInfoUI info)
        {
            if (info == null)
            {
                Logger.Verbose("LicenseInfoUI is null");

                return false;
            }

            // Only a short trial that has not passed and still has days left qualifies; zero or
            // negative days give false. Even then, the result is true only when LicenseHelper
            // treats the status as blocked.
            if (info.UseShortTrial && !info.IsShortTrialPassed && info.ExperimentDaysToExpiration > 0)
            {
                return LicenseHelper.IsLicenseBlocked(info.Status);
            }

            return false;
        }
    }
}
