/*
 * Declares one payload-free hook requesting the rate-us dialog.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IRateUsCallbackService
	{
		EmptyValue OnRateUsDialogNeeded(EmptyValue obj);
	}
}
