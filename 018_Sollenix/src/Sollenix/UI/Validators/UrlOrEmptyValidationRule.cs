namespace Sollenix.UI.Validators
{
    using SolleNix.Utils.Rules;

    /// <summary>
    /// Represents <see cref="System.Windows.Controls.ValidationRule"/> for validating string input - URL or empty.
    /// </summary>
    public class UrlOrEmptyValidationRule : AbstractStringValidationRule
    {
        #region Protected methods

        /// <inheritdoc />
        protected override bool IsValid(string inputString)
        {
            // Empty or null means "not set" and is accepted; whitespace still goes to the URL
            // check.
            if (string.IsNullOrEmpty(inputString))
            {
                return true;
            }

            return ValidationUtils.IsValidUrl(inputString);
        }

        #endregion
    }
}
