/*
 * Validates an email field: Validate casts the value to string and fails with the configured
 * ErrorMessage whenever ValidationUtils.IsValidEmail rejects it.
 */
using System.Globalization;
using System.Windows.Controls;
using SolleNix.Utils.Rules;


namespace Sollenix.UI.Validators
{
    public class SupportDialogEmailValidationRule : ValidationRule
    {
        #region Public properties

        public string ErrorMessage { get; set; }
        #endregion

        protected bool IsValid(string input)
        {
            return ValidationUtils.IsValidEmail(input);
        }

        #region Overrides

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // A value that is not a string becomes null here and is passed on to IsValidEmail.
            string str=value as string;
            if (!this.IsValid(str))
            {
                return new ValidationResult(false, ErrorMessage);
            }
            // A passing result carries no error content.
            return new ValidationResult(true, null);
        }

        #endregion
    }
}
