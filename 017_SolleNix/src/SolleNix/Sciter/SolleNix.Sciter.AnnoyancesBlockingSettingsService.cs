/*
 * Declares reading and writing AnnoyancesBlockingSettings plus a setter for forced filter consent;
 * both setters return an OperationResult.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IAnnoyancesBlockingSettingsService
	{
		AnnoyancesBlockingSettings GetAnnoyancesBlockingSettings(EmptyValue obj);

		OperationResult SetAnnoyancesBlockingSettings(AnnoyancesBlockingSettings obj);

		OperationResult SetForcedFiltersConsent(AnnoyancesFiltersConsentSettings obj);
	}
}
