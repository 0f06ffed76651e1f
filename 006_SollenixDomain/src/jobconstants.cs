/*
 * Names and timings for the background jobs. Most job names have a due time before the first run
 * and a period between runs, and four of them also have a period used after a failure. The timing
 * values are milliseconds: TWELVE_HOURS_PERIOD is 43200000 = 12 × 60 × 60 × 1000.
 */
namespace Sollenix.Domain
{
	public static class JobConstants
	{
		/// <summary>
		/// 300000 ms is five minutes.
		/// </summary>
		public const int INTERNET_NOT_AVAILABLE_DELAY_TIME = 300000;

		public const string CHECK_FOR_CONFLICTS_JOB_NAME = "CheckForConflicts";

		public const string CHECK_APPLICATION_UPDATES_JOB_NAME = "CheckApplicationUpdates";

		public const string CHECK_FILTERS_UPDATES_JOB_NAME = "CheckFiltersUpdates";

		public const string CHECK_BROWSING_SECURITY_UPDATES_JOB_NAME = "CheckBrowsingSecurityUpdates";

		public const string USERSCRIPT_UPDATES_JOB_NAME = "UserscriptsUpdater";

		public const string CHECK_LICENSE_JOB_NAME = "CheckLicense";

		public const string CHECK_FOR_INACTIVE_AGENTS_JOB_NAME = "CheckForInactiveAgents";

		public const string CHECK_FOR_STATISTICS_TO_SAVE = "StatisticsDatabaseSaver";

		/// <summary>
		/// 15360 is 15 × 1024.
		/// </summary>
		public const int DOWNLOAD_SPEED = 15360;

		/// <summary>
		/// The first check for inactive agents comes after five minutes, then one runs every
		/// minute.
		/// </summary>
		public const int CHECK_FOR_INACTIVE_AGENTS_DUE_TIME = 300000;

		public const int CHECK_FOR_INACTIVE_AGENTS_PERIOD = 60000;

		public const int SAVING_STATISTICS_DUE_TIME = 30000;

		public const int SAVING_STATISTICS_PERIOD = 60000;

		public const int CHECK_LICENSE_STATUS_DUE_TIME = 60000;

		/// <summary>
		/// The license check runs every twelve hours, but only one hour after a failed check.
		/// </summary>
		public const int CHECK_LICENSE_STATUS_PERIOD = 43200000;

		public const int CHECK_LICENSE_STATUS_FAILED_PERIOD = 3600000;

		public const int CHECK_FILTERS_UPDATES_DUE_TIME = 60000;

		/// <summary>
		/// The normal and failed periods are both one hour, so a failure does not change the pace
		/// of filter checks.
		/// </summary>
		public const int CHECK_FILTERS_UPDATES_PERIOD = 3600000;

		public const int CHECK_FILTERS_UPDATES_FAILED_PERIOD = 3600000;

		public const int CHECK_BROWSING_SECURITY_UPDATES_DUE_TIME = 60000;

		public const int CHECK_BROWSING_SECURITY_UPDATES_PERIOD = 3600000;

		public const int CHECK_BROWSING_SECURITY_UPDATES_FAILED_PERIOD = 3600000;

		/// <summary>
		/// The first userscript check comes after 30 minutes, then one runs daily (86400000 ms is
		/// 24 hours), and every four hours (14400000 ms) after a failure.
		/// </summary>
		public const int USERSCRIPTS_UPDATES_DUE_TIME = 1800000;

		public const int USERSCRIPTS_UPDATES_PERIOD = 86400000;

		public const int USERSCRIPTS_UPDATES_FAILED_PERIOD = 14400000;

		/// <summary>
		/// The first update check comes after fifteen minutes, then one runs every twelve hours.
		/// </summary>
		public const int CHECK_FOR_UPDATE_DUE_TIME = 900000;

		public const int CHECK_FOR_UPDATE_PERIOD = 43200000;

		public const int CHECK_FOR_CONFLICTS_DUE_TIME = 3600000;

		/// <summary>
		/// 600000 ms is ten minutes.
		/// </summary>
		public const int ENABLE_APPROPRIATE_FILTERS_PERIOD_LONG = 600000;

		private const int TWELVE_HOURS_PERIOD = 43200000;

		private const int ONE_HOUR_PERIOD = 3600000;
	}
}
