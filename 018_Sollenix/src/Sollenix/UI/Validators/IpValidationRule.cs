/*
 * Accepts an IPv4 or IPv6 address; null or empty input passes unchecked.
 */
using SolleNix.Utils.Rules;

namespace Sollenix.UI.Validators
{
	public class IpValidationRule : AbstractStringValidationRule
	{
		protected override bool IsValid(string inputString)
		{
			if (!string.IsNullOrEmpty(inputString))
			{
				// Both IP checks get false here, where the host rule passes true.
				if (!ValidationUtils.IsValidIpv4(inputString, false) && !ValidationUtils.IsValidIpv6(inputString, false))
				{
					return false;
				}
			}
			return true;
		}
	}
}
