namespace Sollenix.Commons
{
    using Newtonsoft.Json;
    using SolleNix.Utils.Json;

    /// <summary>
    /// Holds optional scheduler overrides from the job_settings section of the dev config. Each job
    /// has a period and, for some jobs, a first-run "due" delay, both in minutes. A null value
    /// means that job keeps its default timing.
    /// </summary>
    public class DevJobSettings
    {
        /// <summary>
        /// Gets or sets the check updates minute.
        /// </summary>
        [JsonProperty(PropertyName = "check_updates_min")]
        public int? CheckUpdatesMin { get; set; }

        /// <summary>
        /// Gets or sets the check userscripts minute.
        /// </summary>
        [JsonProperty(PropertyName = "check_userscripts_min")]
        public int? CheckUserscriptsMin { get; set; }

        /// <summary>
        /// Gets or sets the check userscripts minute due.
        /// </summary>
        [JsonProperty(PropertyName = "check_userscripts_due_min")]
        public int? CheckUserscriptsDueMin { get; set; }

        /// <summary>
        /// Gets or sets the check filters user minutes.
        /// </summary>
        [JsonProperty(PropertyName = "check_filters_user_min")]
        public int? CheckFiltersUserMin { get; set; }

        /// <summary>
        /// Gets or sets the check filters user minutes due
        /// </summary>
        [JsonProperty(PropertyName = "check_filters_user_due_min")]
        public int? CheckFiltersUserDueMin { get; set; }


        /// <summary>
        /// Gets or sets the check filters minute.
        /// </summary>
        [JsonProperty(PropertyName = "check_filters_min")]
        public int? CheckFiltersMin { get; set; }

        /// <summary>
        /// Gets or sets the check filters minute due.
        /// </summary>
        [JsonProperty(PropertyName = "check_filters_due_min")]
        public int? CheckFiltersDueMin { get; set; }

        /// <summary>
        /// Gets or sets the check filters differential minute due.
        /// </summary>
        [JsonProperty(PropertyName = "check_filters_diff_due_min")]
        public int? CheckFiltersDiffDueMin { get; set; }

        /// <summary>
        /// Gets or sets the check filters differential minute.
        /// </summary>
        [JsonProperty(PropertyName = "check_filters_diff_min")]
        public int? CheckFiltersDiffMin { get; set; }

        /// <summary>
        /// Gets or sets the save statistics minute.
        /// </summary>
        [JsonProperty(PropertyName = "save_statistics_min")]
        public int? SaveStatisticsMin { get; set; }

        /// <summary>
        /// Gets or sets the aggregate old statistics minute due.
        /// </summary>
        [JsonProperty(PropertyName = "aggregate_old_statistics_due_min")]
        public int? AggregateOldStatisticsDueMin { get; set; }

        /// <summary>
        /// Gets or sets the aggregate old statistics minute.
        /// </summary>
        [JsonProperty(PropertyName = "aggregate_old_statistics_interval_min")]
        public int? AggregateOldStatisticsIntervalMin { get; set; }

        /// <summary>
        /// Gets or sets the check license status minute due.
        /// </summary>
        [JsonProperty(PropertyName = "check_license_status_due_min")]
        public int? CheckLicenseStatusDueMin { get; set; }

        /// <summary>
        /// Gets or sets the check license status minute.
        /// </summary>
        [JsonProperty(PropertyName = "check_license_status_min")]
        public int? CheckLicenseStatusMin { get; set; }


        /// <summary>
        /// Gets or sets the check rate us due time minute.
        /// </summary>
        [JsonProperty(PropertyName = "check_rate_us_due_min")]
        public int? CheckRateUsDueTimeMin { get; set; }

        /// <summary>
        /// Gets or sets the check rate us period minute.
        /// </summary>
        [JsonProperty(PropertyName = "check_rate_us_period_min")]
        public int? CheckRateUsPeriodMin { get; set; }

        /// <summary>
        /// Convert job settings to string
        /// </summary>
        /// <returns>Job settings</returns>
        public override string ToString()
        {
            // Serializes with the snake_case names from the JsonProperty attributes, so the output
            // can be pasted back into the dev config.
            return this.JsonStringify();
        }
    }
}
