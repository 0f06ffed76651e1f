using System;

namespace Sollenix.Service.Applications.ApplicationsMonitoring
{
	/// <summary>
	/// Constants of the applications' update monitoring (written for the build: ApplicationsStateService
	/// reads them, no file declared them; the value is not in the first commit and follows the
	/// 25 seconds PathMonitor polls its file watcher at).
	/// </summary>
	public static class ApplicationUpdateMonitorConstants
	{
		/// <summary>
		/// Interval between checks of a monitored application's path.
		/// </summary>
		public static readonly TimeSpan UpdateCheckInterval = TimeSpan.FromSeconds(25);
	}
}
