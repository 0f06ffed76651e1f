/*
 * Gathers the timing values and display names for the program's periodic jobs. Most jobs have a
 * due time, a regular period and a period for the failed case. All of these are in milliseconds,
 * built as products such as 30 * 60 * 1000 = 1,800,000 for 30 minutes.
 */
namespace Sollenix.Global.Jobs
{
    public static class JobConstants
    {
        /// <summary>
        /// Unlike every other timing value here, it is not multiplied by 1000, so it is not in the
        /// same millisecond unit as the constants below and must be converted before being mixed
        /// with them.
        /// </summary>
        public const int INTERNET_NOT_AVAILABLE_DELAY_MIN = 1;

        public const int SAVING_STATISTICS_DUE_TIME = 30 * 1000; // 30 secs
        public const int SAVING_STATISTICS_PERIOD = 60 * 1000; // 1 min

        public const int CHECK_LICENSE_STATUS_DUE_TIME = 3 * 1000; // 3 secs
        public const int CHECK_LICENSE_STATUS_PERIOD = 12 * 60 * 60 * 1000;    // 12 hours
        public const int CHECK_LICENSE_STATUS_FAILED_PERIOD = 60 * 60 * 1000; // 60 minutes

        public const int CHECK_FILTERS_UPDATES_DUE_TIME = 60 * 1000; // 1 min
        public const int CHECK_FILTERS_UPDATES_PERIOD = 30 * 60 * 1000; // 30 min
        public const int CHECK_FILTERS_UPDATES_FAILED_PERIOD = 60 * 60 * 1000; // 1 hour

        public const int USERSCRIPTS_UPDATES_DUE_TIME = 30 * 60 * 1000; // 30 min
        /// <summary>
        /// The largest products, 24 * 60 * 60 * 1000 = 86,400,000, stay far below int.MaxValue
        /// (2,147,483,647), so none of these int constants overflow.
        /// </summary>
        public const int USERSCRIPTS_UPDATES_PERIOD = 24 * 60 * 60 * 1000; // 24 hours
        public const int USERSCRIPTS_UPDATES_FAILED_PERIOD = 4 * 60 * 60 * 1000; // 4 hours

        public const int CHECK_FOR_UPDATE_DUE_TIME = 30 * 60 * 1000; // 30 min
        public const int CHECK_FOR_UPDATE_PERIOD = 24 * 60 * 60 * 1000; // 24 hours
        public const int CHECK_FOR_UPDATE_FAILED_TIME = 60 * 60 * 1000; // 60 minutes

        public const int CHECK_FOR_PUSH_UPDATES_DUE_TIME = 2 * 60 * 1000; // 2 minutes
        public const int CHECK_FOR_PUSH_UPDATES_MESSAGES_PERIOD = 12 * 60 * 60 * 1000; // 12 hours
        public const int CHECK_FOR_PUSH_UPDATES_MESSAGES_FAILED_TIME = 60 * 60 * 1000; // 60 minutes

        public const int CHECK_FOR_PUSH_TO_SHOW_DUE_TIME = 3 * 60 * 1000; // 3 minutes
        public const int CHECK_FOR_PUSH_TO_SHOW_MESSAGES_PERIOD = 30 * 60 * 1000; // 30 minutes
        public const int CHECK_FOR_PUSH_TO_SHOW_MESSAGES_FAILED_TIME = 60 * 60 * 1000; // 60 minutes

        /// <summary>
        /// Plain-text names; nothing in this class pairs a name with its timing constants, so that
        /// pairing is left to the code that uses them.
        /// </summary>
        public const string JOB_CHECK_LICENSE_STATUS_NAME = "Check license";
        public const string JOB_CHECK_FILTERS_UPDATE_NAME = "Check filters update";
        public const string JOB_CHECK_USERSCRIPTS_UPDATE_NAME = "Check userscript updates";
        public const string JOB_CHECK_APPLICATION_UPDATE_NAME = "Check application updates";
        /// <summary>
        /// No due-time or period constants accompany this name in this class, unlike most of the
        /// other job names.
        /// </summary>
        public const string JOB_PERFORM_SAFEBROWSING_UPDATE_NAME = "Perform safebrowsing update";
        public const string JOB_SAVE_STATISTIC_NAME = "Saving statistic";
        public const string JOB_CHECK_FOR_PUSH_MESSAGES_UPDATES_NAME = "Check for push messages updates";
        public const string JOB_CHECK_FOR_PUSH_MESSAGES_TO_SHOW_NAME = "Check for push messages to show";
    }
}
