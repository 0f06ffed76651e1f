/*
 * Declares one call that records the user's RateUsDialogResult.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IRateUsService
	{
		OperationResult SetUserRateUsDialogResult(RateUsDialogResult obj);
	}
}
