using System.Globalization;
using System.Windows.Controls;

namespace Sollenix.UI.Validators
{
    /// <summary>
    /// Base for text field rules (as AbstractNumberValidationRule is for numbers). Subclasses decide
    /// only which strings are acceptable.
    /// </summary>
    public abstract class AbstractStringValidationRule : ValidationRule
    {
        public string ErrorMessage { get; set; }

        protected abstract bool IsValid(string inputString);

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Null is validated as empty text.
            return IsValid((value ?? string.Empty).ToString()) ? new ValidationResult(true, null) : new ValidationResult(false, ErrorMessage);
        }
    }
}
