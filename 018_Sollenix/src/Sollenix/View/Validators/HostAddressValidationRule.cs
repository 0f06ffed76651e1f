/*
 * Validation rule that accepts a host given either as a URL or as an IP address.
 */
using ValidationUtils = SolleNix.Utils.Rules.ValidationUtils;
using Sollenix.Commons.Lang;
using Sollenix.UI.Validators;

namespace Sollenix.View.Validators;

public class HostAddressValidationRule : AbstractStringValidationRule
{
	protected override bool IsValid(string inputString)
	{
		// The URL check runs first; the IP check runs only when it fails.
		return ValidationUtils.IsValidUrl(inputString) || ValidationUtils.IsValidIp(inputString);
	}
}
