using System.Globalization;
using System.Windows.Controls;
using Sollenix.Burn.Commons;

namespace Sollenix.Burn.Rules
{
    public class EmailValidationRule : ValidationRule
    {
        /// <summary>
        /// Gets or sets error message.
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Checks if the given input e-mail is valid.
        /// </summary>
        /// <param name="input">Input e-mail.</param>
        /// <returns>True if e-mail is valid or empty and false otherwise.</returns>
        internal static bool IsValid(string input)
        {
            return input.IsValidEmail() || input == string.Empty;
        }

        /// <summary>
        /// Validates e-mail.
        /// </summary>
        /// <param name="value">Value that should be validate.</param>
        /// <param name="cultureInfo">Information about culture.</param>
        /// <returns>ValidationResult object.</returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (!IsValid(value as string))
            {
                return new ValidationResult(false, ErrorMessage);
            }

            return new ValidationResult(true, null);
        }
    }
}
