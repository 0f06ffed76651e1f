/*
 * Declares one hook that receives the updated AdvancedSettings object as its argument.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IAdvancedSettingsCallbackService
	{
		EmptyValue OnAdvancedSettingsUpdated(AdvancedSettings obj);
	}
}
