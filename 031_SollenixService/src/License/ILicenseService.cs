using Sollenix.Global.Model.License;

namespace Sollenix.Service.License
{
    /// <summary>
    /// License service
    /// </summary>
    public interface ILicenseService
    {
        /// <summary>
        /// Gets license key
        /// </summary>
        LicenseInfo LicenseInfo { get; set; }

        /// <summary>
        /// Enters license key
        /// </summary>
        /// <param name="licenseKey">Provided license key</param>
        void EnterLicenseKey(string licenseKey);

        /// <summary>
        /// Gets affiliate identifier
        /// </summary>
        /// <returns>Affilate identifier</returns>
        string GetAffiliateId();

        /// <summary>
        /// Gets application identifier
        /// </summary>
        /// <returns>Application identifier</returns>
        string GetApplicationId();

        /// <summary>
        /// Resets license
        /// </summary>
        void ResetLicense();

        /// <summary>
        /// Поверяет статус лицензии
        /// </summary>
        void CheckLicenseStatus();
    }
}
