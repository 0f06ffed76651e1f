/*
 * Declares one payload-free hook for updated custom tracking-protection settings.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface ITrackingProtectionSettingsCallbackService
	{
		EmptyValue OnCustomTrackingProtectionSettingsUpdated(EmptyValue obj);
	}
}
