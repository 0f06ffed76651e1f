/*
 * Validation rule whose string check delegates wholly to ValidationUtils.IsValidUrlOrFilePath.
 */
using ValidationUtils = SolleNix.Utils.Rules.ValidationUtils;
using Sollenix.Commons.Lang;
using Sollenix.UI.Validators;

namespace Sollenix.View.Validators
{
    public class UrlPathValidationRule : AbstractStringValidationRule
    {
        /// <summary>
        /// Unlike the domain-or-path rule, IsValidUrl is not tried here as a fallback.
        /// </summary>
        protected override bool IsValid(string inputString)
        {
            return ValidationUtils.IsValidUrlOrFilePath(inputString);
        }
    }
}
