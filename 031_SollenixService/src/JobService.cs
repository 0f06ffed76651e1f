/*
 * Registers and runs the service's recurring background tasks through a JobManager. The
 * constructor builds a fixed list of ScheduledJob definitions. Each binds a name, timings and a
 * private callback that delegates to one injected service. Nothing runs until ScheduleJobs hands
 * every job in that list to the manager. Timings come from hard-coded defaults unless developer
 * job settings supply minute values for some jobs. The two filter callbacks share
 * GetFiltersUpdatePeriod, and CheckAntiBannerFilterUpdates also keeps _lastCheckFilters to
 * throttle itself to the user's period.
 */
using System;
using System.Collections.Generic;
using Sollenix.Commons;
using Sollenix.Service.AdBlocker;
using Sollenix.Service.Feedback;
using Sollenix.Service.License;
using Sollenix.Service.Push;
using Sollenix.Service.Settings;
using Sollenix.Service.Statistic;
using Sollenix.Service.Userscripts;
using Sollenix.Service.Jobs;
using Sollenix.Global.Jobs;
using SolleNix.Utils.Jobs;
using SolleNix.Utils.Base.DateTimeProviders;
using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;

namespace Sollenix.Service
{
    /// <summary>
    /// Service that maintains periodic tasks
    /// </summary>
    internal class JobService : IJobService, IDisposable
    {
        #region Fields
        /// <summary>
        /// Receives every job in ScheduleDefaultJobs and also serves ExecuteJobNow and Dispose.
        /// </summary>
        private readonly JobManager _jobManager;

        /// <summary>
        /// Filled once by CreateDefaultJobs in the constructor; ScheduleDefaultJobs walks it in
        /// list order, so that is the order in which jobs reach the manager.
        /// </summary>
        private List<ScheduledJob> _jobs;
        /// <summary>
        /// The license job definition, held in its own field as well as first in _jobs.
        /// </summary>
        private ScheduledJob _licenseInfoJob;
        private readonly IPushNotificationService _pushNotificationService;
        private readonly ILicenseService _licenseService;
        private readonly IFilterSubscriptionService _filterSubscriptionService;
        private readonly IUserscriptService _userscriptService;
        private readonly IStatisticsService _statisticsService;
        private readonly IRateUsService _rateUsService;
        private readonly IGeneralSettingsService _generalSettingsService;
        private readonly IManagedUsersService _managedUsersService;

        /// <summary>
        /// Time of the last filter check done by CheckAntiBannerFilterUpdates. Starting at
        /// DateTime.MinValue lets the first run pass the period test whatever the period is.
        /// </summary>
        private DateTime _lastCheckFilters = DateTime.MinValue;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="jobManager"></param>
        /// <param name="pushNotificationService"></param>
        /// <param name="licenseService"></param>
        /// <param name="filterSubscriptionService"></param>
        /// <param name="userscriptService"></param>
        /// <param name="statisticsService"></param>
        /// <param name="rateUsService"></param>
        /// <param name="generalSettingsService"></param>
        /// <param name="managedUsersService"></param>
        public JobService(JobManager jobManager,
                          IPushNotificationService pushNotificationService,
                          ILicenseService licenseService,
                          IFilterSubscriptionService filterSubscriptionService,
                          IUserscriptService userscriptService,
                          IStatisticsService statisticsService,
                          IRateUsService rateUsService,
                          IGeneralSettingsService generalSettingsService,
                          IManagedUsersService managedUsersService)
        {
            Logger.InfoStartCreating(this);

            _jobManager = jobManager;
            _rateUsService = rateUsService;
            _pushNotificationService = pushNotificationService;
            _licenseService = licenseService;
            _filterSubscriptionService = filterSubscriptionService;
            _userscriptService = userscriptService;
            _statisticsService = statisticsService;
            _generalSettingsService = generalSettingsService;
            _managedUsersService = managedUsersService;

            Logger.Info("Creating default jobs");
            // Only builds the job definitions; none of them is scheduled until ScheduleJobs is
            // called.
            CreateDefaultJobs();

            Logger.InfoCompleteCreating(this);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Schedules jobs
        /// </summary>
        public void ScheduleJobs()
        {
            // Must be called after construction, because the constructor only creates the
            // definitions; each call passes every job in _jobs to JobManager.ScheduleJob.
            Logger.Info("[J]Scheduling jobs");
            ScheduleDefaultJobs();
            Logger.Info("[J]Jobs was scheduled");
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Builds the fixed job list with DueTime, Period and FailedJobPeriod in milliseconds;
        /// developer settings, where used, are in minutes and are scaled by minute.
        /// </summary>
        private void CreateDefaultJobs()
        {
            // Null unless the developer config is an InstanceDeveloperConfigUtils that returns job
            // settings; the as-cast and ?. turn every other case into null.
            var devJobSettings = (DeveloperConfigUtils.Config as InstanceDeveloperConfigUtils)?.GetDevJobSettings();

            // Milliseconds per minute, so a developer value such as CheckLicenseStatusMin = 5
            // becomes 300000.
            var minute = 60000;

            if (devJobSettings != null) Logger.Info("Job settings from SolleNix.ini file: {0}", devJobSettings);

            // With no developer settings the lifted multiplication yields null and ?? picks the
            // default: DueTime 3000 ms and Period 43200000 ms, which is 12 hours.
            _licenseInfoJob = new ScheduledJob
            {
                Name = "FetchLicenseInfo",
                Action = CheckLicenseStatus,
                CheckInternetAvailability = false,
                DueTime = (devJobSettings?.CheckLicenseStatusDueMin * minute) ?? 3000,
                Period = (devJobSettings?.CheckLicenseStatusMin * minute) ?? 43200000,
                //one hour
                FailedJobPeriod = 3600000
            };

            // Default timings by job Name: CheckAntiBannerUpdates uses 604800000 ms (7 days),
            // CheckAntiBannerUserFilterUpdates 1800000 ms (30 minutes), CheckUserscriptUpdates
            // 86400000 ms (24 hours) after 1800000 ms, and CheckManagedUsers 60000 ms. The push,
            // backup and managed users jobs take no developer overrides. The 30-minute job calls
            // CheckAntiBannerFilterUpdates, which skips until the user's period has passed, so its
            // real check rate follows the settings.
            _jobs = new List<ScheduledJob>
            {
                _licenseInfoJob,
                new ScheduledJob
                {
                    Name = "CheckAntiBannerUpdates",
                    Action = CheckAntiBannerUserFilterUpdates,
                    CheckInternetAvailability = true,
                    DueTime = (devJobSettings?.CheckFiltersDueMin * minute) ?? 60000,
                    Period = (devJobSettings?.CheckFiltersMin * minute) ?? 604800000,
                    //one hour
                    FailedJobPeriod = 3600000
                },
                new ScheduledJob
                {
                    Name = "CheckAntiBannerUserFilterUpdates",
                    Action = CheckAntiBannerFilterUpdates,
                    CheckInternetAvailability = true,
                    DueTime = (devJobSettings?.CheckFiltersUserDueMin * minute) ?? 60000,
                    Period = (devJobSettings?.CheckFiltersUserMin * minute) ?? 1800000,
                    //one hour
                    FailedJobPeriod = 3600000
                },
                new ScheduledJob
                {
                    Name = "CheckUserscriptUpdates",
                    Action = CheckUserscriptUpdates,
                    CheckInternetAvailability = true,
                    DueTime = (devJobSettings?.CheckUserscriptsDueMin * minute) ?? 1800000,
                    Period = (devJobSettings?.CheckUserscriptsMin * minute) ?? 86400000,
                    //four hours
                    FailedJobPeriod = 14400000
                },
                new ScheduledJob
                {
                    Name = "CheckPushNotificationsUpdates",
                    Action = CheckForPushNotificationsUpdates,
                    CheckInternetAvailability = true,
                    DueTime = 120000,
                    Period = 43200000,
                    //one hour
                    FailedJobPeriod = 3600000
                },
                new ScheduledJob
                {
                    Name = "CheckNewPushNotifications",
                    Action = CheckForPushNotificationsToShow,
                    CheckInternetAvailability = false,
                    DueTime = 180000,
                    Period = 1800000,
                    //one hour
                    FailedJobPeriod = 3600000
                },
                new ScheduledJob
                {
                    Name = "BackupExtension",
                    Action = BackupExtension,
                    CheckInternetAvailability = false,
                    DueTime = 60000,
                    Period = 86400000,
                    FailedJobPeriod = 0
                },
                new ScheduledJob
                {
                    Name = "AggregateOldStatistics",
                    Action = AggregateOldStatistics,
                    CheckInternetAvailability = false,
                    DueTime = (devJobSettings?.AggregateOldStatisticsDueMin * minute) ?? 60000,
                    Period = (devJobSettings?.AggregateOldStatisticsIntervalMin * minute) ?? 86400000,
                    FailedJobPeriod = 0
                },
                new ScheduledJob
                {
                    Name = "CheckRateUs",
                    Action = CheckRateUs,
                    CheckInternetAvailability = false,
                    DueTime = (devJobSettings?.CheckRateUsDueTimeMin * minute) ?? 3600000,
                    Period = (devJobSettings?.CheckRateUsPeriodMin * minute) ?? 3600000,
                    FailedJobPeriod = 0
                },
                new ScheduledJob
                {
                    Name = "CheckManagedUsers",
                    Action = CheckWindowsManagedUsers,
                    CheckInternetAvailability = false,
                    DueTime = 60000, // time in ms (one minutes)
                    Period = 60000, // time in ms (one minutes)
                    FailedJobPeriod = 0
                }
            };
        }

        private void CheckRateUs()
        {
            // Publishes only when the rate-us service reports that the time has come. The job
            // polls this every hour by default.
            if (!_rateUsService.IsTimeToPublishRateUsDialogMessage()) return;

            _rateUsService.PublishRateUsDialogMessage();
        }

        private void CheckWindowsManagedUsers()
        {
            _managedUsersService.CheckManagedUsersChanged();
        }

        private void BackupExtension()
        {
            // Deletes files in the UI backup directory older than 30 days.
            FileUtils.RemoveOldFilesQuietly("*", Commons.Settings.Locations.UiBackupDirectory, 30);
        }

        private void CheckLicenseStatus()
        { 
            _licenseService.CheckLicenseStatus();
        }

        /// <summary>
        /// <para>
        /// Executes job immediately.
        /// </para>
        /// </summary>
        /// <param name="jobName">Name of the job to execute.</param>
        public void ExecuteJobNow(string jobName)
        {
            // jobName must match a Name set in CreateDefaultJobs, such as "FetchLicenseInfo";
            // lookup and the handling of unknown names are up to JobManager.
            _jobManager.ExecuteJobNow(jobName);
        }

        /// <summary>
        /// Gets filters update period
        /// </summary>
        /// <param name="period">Filters update period in seconds</param>
        /// <returns>True if there was no error while retrieving the value from the settings</returns>
        private bool GetFiltersUpdatePeriod(out long period)
        {
            period = _generalSettingsService.GetFiltersUpdatePeriod();
            // -1 from settings means manual updates, and both filter callbacks then skip their
            // run. Any other value, including 0, is returned with true.
            if (period == -1)
            {
                Logger.Info("FiltersUpdatePeriod is set to manual update");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Throttles its 30-minute job to the user's period in seconds. Example: period 3600 and
        /// last check at 10:00. A run at 10:30 sees 11:00 &gt; now and skips, while a run at 11:05
        /// checks. With period 0 every run checks.
        /// </summary>
        private void CheckAntiBannerFilterUpdates()
        {
            long filtersUpdatePeriod;
            if (!GetFiltersUpdatePeriod(out filtersUpdatePeriod))
            {
                Logger.Info("Skipping CheckAntiBannerFilterUpdates");
                return;
            }

            // Uses the same DateTimeUtils UTC clock that stores _lastCheckFilters below, so the
            // comparison is between like values.
            if (_lastCheckFilters.AddSeconds(filtersUpdatePeriod) > DateTimeUtils.UtcNow)
            {
                Logger.Verbose("Skipping CheckAntiBannerFilterUpdates because it's not a time yet");
                return;
            }

            // The false argument separates this call from the one in
            // CheckAntiBannerUserFilterUpdates, which passes true after reloading metadata.
            _filterSubscriptionService.CheckFilterSubscriptionsUpdates(false, Constants.FilterSubscriptionTypes);

            // Set only after the check call returns, so if that call throws, the next run retries
            // instead of waiting a full period.
            _lastCheckFilters = DateTimeUtils.UtcNow;
            Logger.Info("LastCheckFilters was set to {0} after scheduled CheckAntibanner task", _lastCheckFilters.ToString("HH:mm:ss"));
        }

        private void CheckAntiBannerUserFilterUpdates()
        {
            long filtersUpdatePeriod;
            if (!GetFiltersUpdatePeriod(out filtersUpdatePeriod))
            {
                Logger.Info("Skipping CheckAntiBannerUserFilterUpdates");
                return;
            }

            // Metadata is reloaded before the check. This path neither reads nor updates
            // _lastCheckFilters, so it checks on every firing of its job unless updates are set to
            // manual.
            _filterSubscriptionService.ReloadMetaData();
            _filterSubscriptionService.CheckFilterSubscriptionsUpdates(true, Constants.FilterSubscriptionTypes);
        }

        private void CheckUserscriptUpdates()
        {
            _userscriptService.UpdateUserscripts(false);
        }

        private void ScheduleDefaultJobs()
        {
            foreach (var job in _jobs)
            {
                _jobManager.ScheduleJob(job);
            }
        }

        /// <summary>
        /// Stops all scheduled jobs
        /// </summary>
        public void Dispose()
        {
            // Releases the JobManager passed to the constructor; the null check covers a manager
            // that was never supplied.
            _jobManager?.Dispose();
        }

        private void CheckForPushNotificationsUpdates()
        {
            _pushNotificationService.CheckForPushNotificationsUpdates();
        }

        private void CheckForPushNotificationsToShow()
        {
            _pushNotificationService.CheckForPushNotificationsToShow();
        }

        /// <summary>
        /// Aggregates old statistics and deletes them from database
        /// </summary>
        private void AggregateOldStatistics()
        {
            _statisticsService.AggregateOldStatistics();
        }
        #endregion
    }
}
