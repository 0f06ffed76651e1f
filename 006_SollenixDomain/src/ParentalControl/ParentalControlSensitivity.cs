/*
 * Sensitivity levels with explicit, non-contiguous values 1, 3, 10 and 13.
 */
namespace Sollenix.Domain.ParentalControl
{
	public enum ParentalControlSensitivity
	{
		Disabled = 1,
		EarlyChildhood = 3,
		Young = 10,
		Teen = 13
	}
}
