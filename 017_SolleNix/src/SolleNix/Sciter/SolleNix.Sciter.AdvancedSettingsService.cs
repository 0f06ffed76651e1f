/*
 * Declares getting, setting and resetting AdvancedSettings; the set and reset calls report their
 * outcome as an OperationResult.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IAdvancedSettingsService
	{
		AdvancedSettings GetAdvancedSettings(EmptyValue obj);

		OperationResult SetAdvancedSettings(AdvancedSettings obj);

		OperationResult ResetToDefaults(EmptyValue obj);
	}
}
