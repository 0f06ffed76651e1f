using System.Runtime.CompilerServices;
using Sollenix.Domain.State;

namespace Sollenix.Domain.ParentalControl
{
    /// <summary>
    /// Parental control utils class
    /// </summary>
    public static class ParentalControlUtils
    {
        /// <summary>
        /// Checks license type and returns true, when the license can be upgraded
        /// </summary>
        /// <param name="applicationKey">User activated license</param>
        /// <param name="licenseType">Last license data</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsLicensTypeUpgradable(string applicationKey, LicenseType licenseType)
        {
            // A missing key, null or empty, never allows an upgrade, whatever the license type.
            var status         = string.IsNullOrEmpty(applicationKey);
            // Only Standard and Bonus licenses count as upgradable; every other type returns false
            // even when a key is present.
            var licenseChecker = licenseType == LicenseType.Standard || licenseType == LicenseType.Bonus;
            return !status && licenseChecker;
        }

        /// <summary>
        /// Checks license data to get access to the parental control
        /// </summary>
        /// <param name="licenseStatus"></param>
        /// <param name="licenseType"></param>
        /// <returns></returns>       
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsParentalControlAllowForKey(LicenseStatus licenseStatus, LicenseType licenseType)
        {
            switch (licenseType)
            {
                // Premium and Beta always get access, whatever their status.
                case LicenseType.Premium:
                case LicenseType.Beta: return true;
                // Every other type gets access only while its status is Trial.
                default:               return licenseStatus == LicenseStatus.Trial;
            }
        }         
    }
}
