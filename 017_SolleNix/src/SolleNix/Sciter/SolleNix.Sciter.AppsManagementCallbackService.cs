/*
 * Declares one hook that delivers the full GetApplicationsResponse when managed applications
 * change.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IAppsManagementCallbackService
	{
		EmptyValue OnAppsManagementUpdated(GetApplicationsResponse obj);
	}
}
