/*
 * Declares a hook for updated annoyance-blocking settings and one that receives the
 * AnnoyancesFilters for which a consent dialog is forced.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IAnnoyancesBlockingSettingsCallbackService
	{
		EmptyValue OnAnnoyancesBlockingSettingsUpdated(EmptyValue obj);

		EmptyValue OnForceShowFiltersConsentDialog(AnnoyancesFilters obj);
	}
}
