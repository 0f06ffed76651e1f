/*
 * Validation rule that accepts a string passing either the URL-or-file-path check or the plain URL
 * check.
 */
using ValidationUtils = SolleNix.Utils.Rules.ValidationUtils;
using Sollenix.Commons.Lang;
using Sollenix.UI.Validators;

namespace Sollenix.View.Validators
{
    public class DomainNameOrUrlPathValidetionRule : AbstractStringValidationRule
    {
        protected override bool IsValid(string inputString)
        {
            // Either check passing is enough, and the second runs only if the first fails.
            return ValidationUtils.IsValidUrlOrFilePath(inputString) || ValidationUtils.IsValidUrl(inputString);
        }
    }
}
