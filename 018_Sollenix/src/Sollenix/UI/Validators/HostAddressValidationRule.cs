/*
 * Accepts a host given as an IPv4 address, an IPv6 address or a domain name; null or empty input
 * passes unchecked.
 */
using System.Windows.Controls;
using SolleNix.Utils.Rules;

namespace Sollenix.UI.Validators
{
	public class HostAddressValidationRule : AbstractStringValidationRule
    {
        protected override bool IsValid(string inputString)
        {
            if (!string.IsNullOrEmpty(inputString))
            {
                // The domain check runs last, on a new DomainNameValidationRule, and only after
                // both IP checks fail.
                if (!ValidationUtils.IsValidIpv4(inputString, true) && !ValidationUtils.IsValidIpv6(inputString, true) && !new DomainNameValidationRule().Validate(inputString, null).IsValid)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
