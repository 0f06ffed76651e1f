namespace Sollenix.UI.Validators
{
    using Sollenix.Global.Model.License;
    using Sollenix.Commons.Model.License;

    /// <summary>
    ///     The License key validation rule.
    /// </summary>
    public class LicenseKeyValidationRule : AbstractStringValidationRule
    {
        #region Public Methods

        /// <summary>
        ///     The is valid.
        /// </summary>
        /// <param name="key"> The key. </param>
        /// <returns> Sets if valid input. </returns>
        protected override bool IsValid(string key)
        {
            // All format rules for the key live in LicenseHelper.IsValidLicenseKey, and this rule
            // adds none of its own.
            return LicenseHelper.IsValidLicenseKey(key);
        }

        #endregion
    }
}
