/*
 * Accepts a bare host name for a domain field. Blank input is rejected, the literal "localhost" is
 * accepted as is, and anything else must pass the shared URL check.
 */
namespace Sollenix.UI.Validators
{
    using System;
    using SolleNix.Utils.Rules;

    /// <summary>
    /// Represents <see cref="System.Windows.Controls.ValidationRule"/> for validating string input - domain name.
    /// </summary>
    public class DomainNameValidationRule : AbstractStringValidationRule
    {
        #region Protected methods

        /// <inheritdoc />
        protected override bool IsValid(string inputString)
        {
            if (string.IsNullOrWhiteSpace(inputString))
            {
                return false;
            }

            // This check comes before the URL check, so "localhost" passes even if that check
            // would reject it.
            if (inputString == "localhost")
            {
                return true;
            }

            if (!ValidationUtils.IsValidUrl(inputString))
            {
                return false;
            }

            // Input that is a valid URL but starts with a scheme is rejected, so the field holds
            // only the host, as in "example.com".
            if (inputString.StartsWith("http://"))
            {
                return false;
            }

            if (inputString.StartsWith("https://"))
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}
