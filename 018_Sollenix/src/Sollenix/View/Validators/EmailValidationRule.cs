/*
 * Validation rule whose string check delegates wholly to ValidationUtils.IsValidEmail.
 */
using ValidationUtils = SolleNix.Utils.Rules.ValidationUtils;
using Sollenix.Commons.Lang;
using Sollenix.UI.Validators;

namespace Sollenix.View.Validators
{
    public class EmailValidationRule : AbstractStringValidationRule
    {
        /// <summary>
        /// Overrides the base rule's test; a true result marks the bound input valid.
        /// </summary>
        protected override bool IsValid(string inputString)
        {
            return ValidationUtils.IsValidEmail(inputString);
        }
    }
}
