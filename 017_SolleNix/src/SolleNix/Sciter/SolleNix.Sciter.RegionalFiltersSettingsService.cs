/*
 * Declares getting and setting RegionalFiltersSettings, and enabling or disabling a regional
 * filter identified by a language code passed as a StringValue.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IRegionalFiltersSettingsService
	{
		RegionalFiltersSettings GetRegionalFiltersSettings(EmptyValue obj);

		OperationResult SetRegionalFiltersSettings(RegionalFiltersSettings obj);

		OperationResult EnableRegionalFilterByLanguageCode(StringValue obj);

		OperationResult DisableRegionalFilterByLanguageCode(StringValue obj);
	}
}
