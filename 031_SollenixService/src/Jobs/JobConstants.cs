namespace Sollenix.Service.Jobs
{
    /// <summary>
    /// Class for constants for each job
    /// </summary>
    public static class JobConstants
    {
        /// <summary>
        /// Milliseconds in one second.
        /// </summary>
        public const int MS_IN_SEC = 1000;

        /// <summary>
        /// Milliseconds in one minute.
        /// </summary>
        public const int MS_IN_MIN = 60 * MS_IN_SEC;

        /// <summary>
        /// Milliseconds in twelve hours.
        /// </summary>
        private const int MS_IN_TWELVE_HOURS = 12 * 60 * 60 * MS_IN_SEC;

        /// <summary>
        /// Milliseconds in one hour.
        /// </summary>
        private const int MS_IN_HOUR = 60 * 60 * MS_IN_SEC;

        /// <summary>
        /// Saving statistics job time.
        /// </summary>
        public const int SAVING_STATISTICS_DUE_TIME = MS_IN_HOUR;

        /// <summary>
        /// Saving statistics job time.
        /// </summary>
        public const int SAVING_STATISTICS_PERIOD = MS_IN_HOUR;

        /// <summary>
        /// Check license due time.
        /// </summary>
        public const int CHECK_LICENSE_STATUS_DUE_TIME = 3 * MS_IN_SEC;

        /// <summary>
        /// Check license period.
        /// </summary>
        public const int CHECK_LICENSE_STATUS_PERIOD = MS_IN_TWELVE_HOURS;

        /// <summary>
        /// Check license period during fail.
        /// </summary>
        public const int CHECK_LICENSE_STATUS_FAILED_PERIOD = MS_IN_HOUR;

        /// <summary>
        /// Check filters full updates due time.
        /// </summary>
        public const int CHECK_FILTERS_FULL_UPDATES_DUE_TIME = MS_IN_MIN;

        /// <summary>
        /// Full update period.
        /// </summary>
        public const int CHECK_FILTERS_FULL_UPDATES_PERIOD = 7 * 24 * 60 * MS_IN_MIN;

        /// <summary>
        /// Check regular filter period.
        /// </summary>
        public const int CHECK_FILTERS_UPDATES_PERIOD = 30 * MS_IN_MIN;

        /// <summary>
        /// Time during fail of filter update.
        /// </summary>
        public const int CHECK_FILTERS_UPDATES_FAILED_PERIOD = 60 * MS_IN_MIN;

        /// <summary>
        /// Time of first check userscripts updates.
        /// </summary>
        public const int USERSCRIPTS_UPDATES_DUE_TIME = 30 * MS_IN_MIN;

        /// <summary>
        /// Period of check userscripts updates.
        /// </summary>
        public const int USERSCRIPTS_UPDATES_PERIOD = 24 * 60 * MS_IN_MIN;

        /// <summary>
        /// Time during fail of Userscripts update.
        /// </summary>
        public const int USERSCRIPTS_UPDATES_FAILED_PERIOD = 4 * 60 * MS_IN_MIN;

        /// <summary>
        /// Check for push messages updates due time (Only in the first start).
        /// </summary>
        public const int CHECK_FOR_PUSH_UPDATES_DUE_TIME = 2 * MS_IN_MIN;

        /// <summary>
        /// Check for push messages updates period.
        /// </summary>
        public const int CHECK_FOR_PUSH_UPDATES_MESSAGES_PERIOD = MS_IN_TWELVE_HOURS;

        /// <summary>
        /// Check for push messages failed period,
        /// </summary>
        public const int CHECK_FOR_PUSH_UPDATES_MESSAGES_FAILED_TIME = MS_IN_HOUR;

        /// <summary>
        /// Check for push messages to show due time.
        /// </summary>
        public const int CHECK_FOR_PUSH_TO_SHOW_DUE_TIME = 3 * MS_IN_MIN;

        /// <summary>
        /// Check for push messages to show update period.
        /// </summary>
        public const int CHECK_FOR_PUSH_TO_SHOW_MESSAGES_PERIOD = 30 * MS_IN_MIN;

        /// <summary>
        /// Check for push messages to show failed period.
        /// </summary>
        public const int CHECK_FOR_PUSH_TO_SHOW_MESSAGES_FAILED_TIME = MS_IN_HOUR;

        /// <summary>
        /// Aggregate old statistics job due time.
        /// </summary>
        public const int AGGREGATE_OLD_STATISTICS_DUE_TIME = MS_IN_MIN;

        /// <summary>
        /// Aggregate old statistics job period.
        /// </summary>
        public const int AGGREGATE_OLD_STATISTICS_PERIOD = 24 * 60 * MS_IN_MIN;

        /// <summary>
        /// Check rate us job due time.
        /// </summary>
        public const int CHECK_RATE_US_DUE_TIME = 60 * MS_IN_MIN;

        /// <summary>
        /// Check rate us job period.
        /// </summary>
        public const int CHECK_RATE_US_PERIOD = 60 * MS_IN_MIN;

        /// <summary>
        /// Check managed users job due time.
        /// </summary>
        public const int CHECK_MANAGED_USERS_DUE_TIME = MS_IN_MIN;

        /// <summary>
        /// Check managed users job period.
        /// </summary>
        public const int CHECK_MANAGED_USERS_PERIOD = MS_IN_MIN;

        /// <summary>
        /// Number of days UI backup files are kept.
        /// </summary>
        public const int UI_BACKUP_FILES_RETENTION_DAYS = 30;

        /// <summary>
        /// Clean up UI backups directory job due time.
        /// </summary>
        public const int CLEANUP_UI_BACKUPS_DIRECTORY_DUE_TIME = MS_IN_MIN;

        /// <summary>
        /// Clean up UI backups directory job period.
        /// </summary>
        public const int CLEANUP_UI_BACKUPS_DIRECTORY_PERIOD = 24 * 60 * MS_IN_MIN;

        /// <summary>
        /// Job name for <see cref="IUpdateCheckJobs.CheckLicenseStatusJob"/>
        /// </summary>
        public const string JOB_CHECK_LICENSE_STATUS_NAME = "Check license";

        /// <summary>
        /// Job name for <see cref="IUpdateCheckJobs.CheckFiltersFullUpdatesJob"/>
        /// </summary>
        public const string JOB_CHECK_FILTERS_FULL_UPDATES_NAME = "Check filters full update";

        /// <summary>
        /// Job name for <see cref="IUpdateCheckJobs.CheckFiltersUpdatesJob"/>
        /// </summary>
        public const string JOB_CHECK_FILTERS_UPDATES_NAME = "Check filters regular update";

        /// <summary>
        /// Job name for <see cref="IUpdateCheckJobs.CheckDiffFiltersUpdatesJob"/>
        /// </summary>
        public const string JOB_CHECK_FILTERS_DIFF_UPDATES_NAME = "Check filters diff update";

        /// <summary>
        /// Job name for <see cref="IUpdateCheckJobs.CheckUserscriptsUpdatesJob"/>
        /// </summary>
        public const string JOB_CHECK_USERSCRIPTS_UPDATES_NAME = "Check userscript updates";

        /// <summary>
        /// Job name for <see cref="IMiscellaneousJobs.SaveAllStatisticsJob"/>
        /// </summary>
        public const string JOB_SAVE_STATISTIC_NAME = "Saving statistic";

        /// <summary>
        /// Job name for <see cref="IUpdateCheckJobs.CheckForPushUpdatesJob"/>
        /// </summary>
        public const string JOB_CHECK_FOR_PUSH_MESSAGES_UPDATES_NAME = "Check for push messages updates";

        /// <summary>
        /// Job name for <see cref="IUpdateCheckJobs.CheckForPushToShowJob"/>
        /// </summary>
        public const string JOB_CHECK_FOR_PUSH_MESSAGES_TO_SHOW_NAME = "Check for push messages to show";

        /// <summary>
        /// Job name for <see cref="IMiscellaneousJobs.CleanUpUiBackupsDirectoryJob"/>
        /// </summary>
        public const string JOB_CLEANUP_UI_BACKUPS_DIRECTORY_NAME = "Clean up UI backups directory";

        /// <summary>
        /// Job name for <see cref="IMiscellaneousJobs.AggregateOldStatisticsJob"/>
        /// </summary>
        public const string JOB_AGGREGATE_OLD_STATISTICS_NAME = "Aggregate old statistics in one entity";

        /// <summary>
        /// Job name for <see cref="IMiscellaneousJobs.CheckRateUsDialogJob"/>
        /// </summary>
        public const string JOB_CHECK_NEED_TO_SHOW_RATE_US_DIALOG_NAME = "Check need to show rate us dialog";

        /// <summary>
        /// Job name for <see cref="IManagedUsersTasks.CheckManagedUsersChangedJob"/>
        /// </summary>
        public const string JOB_CHECK_MANAGED_USERS_CHANGES_NAME = "Check managed users changes";
    }
}
