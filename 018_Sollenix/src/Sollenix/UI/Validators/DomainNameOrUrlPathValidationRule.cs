using ValidationUtils = SolleNix.Utils.Rules.ValidationUtils;
using System;
using Sollenix.Commons.Utils;
using Sollenix.UI.Validators;

namespace Sollenix.UI.Validators
{
    /// <summary>
    /// Checks if input string is valid url or file path
    /// </summary>
    public class DomainNameOrUrlPathValidationRule : AbstractStringValidationRule
    {
        protected override bool IsValid(String inputString)
        {
            // Null or whitespace input passes only if IsValidUrl accepts it, because the URL check
            // runs whenever the first test fails.
            return (!String.IsNullOrWhiteSpace(inputString) && ValidationUtils.IsValidUrlOrFilePath(inputString))
                   || ValidationUtils.IsValidUrl(inputString);
        }
    }
}
