/*
 * Declares one hook receiving updated BrowsingSecuritySettings.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IBrowsingSecuritySettingsCallbackService
	{
		EmptyValue OnBrowsingSecuritySettingsUpdated(BrowsingSecuritySettings obj);
	}
}
