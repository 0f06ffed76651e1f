/*
 * Declares a getter and an OperationResult-returning setter for BrowsingSecuritySettings.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IBrowsingSecuritySettingsService
	{
		BrowsingSecuritySettings GetBrowserSecuritySettings(EmptyValue obj);

		OperationResult SetBrowserSecuritySettings(BrowsingSecuritySettings obj);
	}
}
