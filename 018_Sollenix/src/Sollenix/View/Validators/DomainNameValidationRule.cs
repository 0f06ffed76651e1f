/*
 * Validation rule whose string check delegates wholly to ValidationUtils.IsValidUrl.
 */
using ValidationUtils = SolleNix.Utils.Rules.ValidationUtils;
using Sollenix.Commons.Lang;
using Sollenix.UI.Validators;

namespace Sollenix.View.Validators
{
    public class DomainNameValidationRule : AbstractStringValidationRule
    {
        /// <summary>
        /// Supplies the per-value test for the string validation base rule; true marks the input
        /// valid.
        /// </summary>
        protected override bool IsValid(string inputString)
        {
            return ValidationUtils.IsValidUrl(inputString);
        }
    }
}
