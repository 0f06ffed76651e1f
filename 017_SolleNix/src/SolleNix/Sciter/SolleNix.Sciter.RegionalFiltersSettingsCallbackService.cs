/*
 * Declares one payload-free hook for updated regional filter settings.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IRegionalFiltersSettingsCallbackService
	{
		EmptyValue OnRegionalFiltersSettingsUpdated(EmptyValue obj);
	}
}
