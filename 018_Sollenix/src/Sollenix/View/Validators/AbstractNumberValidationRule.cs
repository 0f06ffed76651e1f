/*
 * Validates bound input as an integer: Validate converts the value to an int, and a subclass's
 * IsValid decides whether it passes.
 */
using Sollenix.Commons.Lang;
using System.Windows.Controls;

namespace Sollenix.View.Validators
{
    public abstract class AbstractNumberValidationRule : ValidationRule
    {
        /// <summary>
        /// Returned as the error content only when IsValid fails; a passing result carries null.
        /// </summary>
        public string ErrorMessage { get; set; }

        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            // Null becomes an empty string so that calling ToString on it cannot throw.
            string inputNumberStr = (value ?? string.Empty).ToString();
            // IsValid receives whatever NumberUtils.ToInt returns, with int.MinValue given as the
            // default argument.
            int inputNumber = NumberUtils.ToInt(inputNumberStr, int.MinValue);

            if (IsValid(inputNumber))
                return new ValidationResult(true, null);
            else
                return new ValidationResult(false, ErrorMessage);
        }

        protected abstract bool IsValid(int inputNumber);
    }
}
