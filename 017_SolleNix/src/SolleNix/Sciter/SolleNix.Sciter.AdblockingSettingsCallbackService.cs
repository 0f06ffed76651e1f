/*
 * Declares a single notification hook, with no payload, for updated adblocking settings.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IAdblockingSettingsCallbackService
	{
		EmptyValue OnAdblockingSettingsUpdated(EmptyValue obj);
	}
}
