/*
 * Base WPF validation rule for numeric input: Validate turns the bound value into an int and asks
 * the subclass's IsValid whether it passes, returning ErrorMessage as the failure text when it
 * does not.
 */
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using Sollenix.Commons.Utils;
using NumberUtils = Sollenix.Commons.Utils.NumberUtils;

namespace Sollenix.UI.Validators
{
    public abstract class AbstractNumberValidationRule : ValidationRule
    {
        private string _errorMessage;

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected AbstractNumberValidationRule()
        {
        }

        protected abstract bool IsValid(int inputNumber);

        public string ErrorMessage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _errorMessage;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _errorMessage = value;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // A null value becomes an empty string before conversion, and int.MinValue is passed
            // to ToInt as its default argument, so IsValid implementations should expect that
            // number for input ToInt cannot read.
            int n = NumberUtils.ToInt((value ?? string.Empty).ToString(), int.MinValue);
            return IsValid(n) ? new ValidationResult(true, null) : new ValidationResult(false, ErrorMessage);
        }
    }
}
