namespace Sollenix.Commons.Model.License
{
    using Sollenix.Global.Model.License;
    using GlobalLicenseStatus = Sollenix.Global.Model.License.LicenseStatus;

    /// <summary>
    ///     Helper for working with license
    /// </summary>
    public static class LicenseHelper
    {
        /// <summary>
        ///     License key minimum length
        /// </summary>
        private const int MIN_LICENSE_LENGTH = 8;

        /// <summary>
        ///     Check whether license is blocked, based on given info
        /// </summary>
        /// <param name="info">License info</param>
        /// <returns>True if license is blocked</returns>
        public static bool IsLicenseBlocked(LicenseInfo info)
        {
            // A missing info, or a missing status, counts as not blocked.
            if (info == null)
            {
                return false;
            }

            return IsLicenseBlocked(info.Status);
        }

        /// <summary>
        ///     Check whether license is blocked, based on given status
        /// </summary>
        /// <param name="status">License status</param>
        /// <returns>True if license is blocked</returns>
        public static bool IsLicenseBlocked(GlobalLicenseStatus? status)
        {
            if (status == null)
            {
                return false;
            }

            // The cast goes to the private overload, which takes a non-nullable status. Expired,
            // WrongKey and AlreadyActivated also count as blocked there.
            return IsLicenseBlocked((GlobalLicenseStatus)status);
        }

        /// <summary>
        /// Check whether license is trial, based on given info
        /// </summary>
        /// <param name="status">License status</param>
        /// <param name="key">Lkey</param>
        /// <returns>True if license is trial</returns>
        public static bool IsTrial(GlobalLicenseStatus status, string key)
        {
            // A missing key is treated as a trial, whatever the status.
            return status == GlobalLicenseStatus.Trial || string.IsNullOrEmpty(key);
        }

        /// <summary>
        /// Check whether license is expired or blocked, based on given status
        /// </summary>
        /// <param name="status">License status</param>
        /// <returns>True if license is expired or blocked</returns>
        public static bool IsExpiredOrBlocked(GlobalLicenseStatus status)
        {
            switch (status)
            {
                case GlobalLicenseStatus.Expired:
                case GlobalLicenseStatus.Blocked:
                case GlobalLicenseStatus.BlockedAppId:
                    // AlreadyActivated and WrongKey are not included here, although
                    // IsLicenseBlocked includes them.
                    return true;
            }

            return false;
        }

        /// <summary>
        ///     Check whether license key is valid
        /// </summary>
        /// <param name="key">License key</param>
        /// <returns>True if license is valid</returns>
        public static bool IsValidLicenseKey(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return false;
            }

            // This checks length only. For example, any 8-character string passes, and a
            // 7-character string fails.
            return key.Length >= MIN_LICENSE_LENGTH;
        }

        /// <summary>
        /// Check whether license is blocked or purchase, based on given info
        /// </summary>
        /// <param name="status">License status</param>
        /// <param name="key">Lkey</param>
        /// <returns>True if license is purchase</returns>
        public static bool IsPurchase(GlobalLicenseStatus status, string key)
        {
            // Expired is not in this list, but WrongKey is, and so is any missing key.
            return string.IsNullOrEmpty(key)
                   || status == GlobalLicenseStatus.Blocked
                   || status == GlobalLicenseStatus.BlockedAppId
                   || status == GlobalLicenseStatus.WrongKey;
        }

        /// <summary>
        /// Check whether license is blocked, based on given info
        /// </summary>
        /// <param name="status">License status</param>
        /// <returns>True if license is blocked</returns>
        private static bool IsLicenseBlocked(GlobalLicenseStatus status)
        {
            // This blocked set is wider than IsExpiredOrBlocked, because it also includes WrongKey
            // and AlreadyActivated.
            return status == GlobalLicenseStatus.Blocked ||
                    status == GlobalLicenseStatus.BlockedAppId ||
                    status == GlobalLicenseStatus.Expired ||
                    status == GlobalLicenseStatus.WrongKey ||
                    status == GlobalLicenseStatus.AlreadyActivated;
        }
    }
}
