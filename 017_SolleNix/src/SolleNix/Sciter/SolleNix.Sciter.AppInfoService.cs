/*
 * Declares fetching AppInfo, checking for updates (which also yields AppInfo) and starting an
 * update.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IAppInfoService
	{
		AppInfo GetAppInfo(EmptyValue obj);

		AppInfo CheckForAplicationUpdates(EmptyValue obj);

		EmptyValue StartApplicationUpdate(EmptyValue obj);
	}
}
