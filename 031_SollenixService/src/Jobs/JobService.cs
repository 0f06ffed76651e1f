namespace Sollenix.Service.Jobs
{
    using System.Collections.Generic;

    using global::Sollenix.Global;
    using global::Sollenix.Global.Jobs;
    using global::Sollenix.Ipc;

    using SolleNix.Utils.Jobs;


    using TinyIoC;

    using Sollenix.Service.Utils;

    /// <summary>
    /// The job service.
    /// </summary>
    internal class JobService : IJobService
    {
        #region Fields

        /// <summary>
        /// The job manager.
        /// </summary>
        private readonly JobManager jobManager;

        /// <summary>
        /// Service IoC container.
        /// </summary>
        private readonly TinyIoCContainer serviceIoCContainer;

        /// <summary>
        /// The scheduled jobs.
        /// </summary>
        private List<ScheduledJob> scheduledJobs;
        
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="JobService"/> class.
        /// </summary>
        /// <param name="ioCContainer">
        /// The IoC container.
        /// </param>
        /// <param name="jobManager">
        /// The job Manager.
        /// </param>
        public JobService(TinyIoCContainer ioCContainer, JobManager jobManager)
        {
            this.serviceIoCContainer = ioCContainer;
            this.jobManager = jobManager;
        }
        
        /// <inheritdoc />
        public void ScheduleJobs()
        {
            Logger.Info("Scheduling jobs.");
            
            if (this.scheduledJobs != null)
            {
                foreach (var scheduledJob in this.scheduledJobs)
                {
                    this.jobManager.ScheduleJob(scheduledJob);
                }

                return;
            }

            this.scheduledJobs = new List<ScheduledJob>();

            this.scheduledJobs.Add(
                new ScheduledJob(
                    "UpdateCheckingJob",
                    new TimeSpanBasedJobTrigger(this.serviceIoCContainer.Resolve<IConfiguration>().UpdateCheckPeriod),
                    this.CheckUpdateJobCallback));

            if (this.serviceIoCContainer.Resolve<IConfiguration>().WindowsFirewall.ControlFlag)
            {
                this.scheduledJobs.Add(new ScheduledJob(
                    "CheckWindowsFirewall",
                    new TimeSpanBasedJobTrigger(Constants.CheckWindowsFirewallPeriod),
                    this.CheckWindowsFirewallCallback));
            }

            if (this.serviceIoCContainer.Resolve<IConfiguration>().ApplicationFiltering.Enabled)
            {
                this.scheduledJobs.Add(new ScheduledJob(
                    "CheckApplicationsFilteringState",
                    new TimeSpanBasedJobTrigger(Constants.ApplicationsFilteringCheckPeriod),
                    this.CheckApplicationsFilteringCallback));
            }

            this.scheduledJobs.Add(
                new ScheduledJob(
                    "CheckScheduled",
                    new TimeSpanBasedJobTrigger(Constants.ProcessScheduledJobsPeriod),
                    this.CheckScheduledJobsCallback));

            this.scheduledJobs.Add(
                new ScheduledJob(
                    "WindowsStarted",
                    new TimeSpanBasedJobTrigger(),
                    this.WindowsStartedJobCallback));
            
            this.scheduledJobs.Add(
                new ScheduledJob(
                    "CleanDnsLogJob",
                    new TimeSpanBasedJobTrigger(Constants.CleanDnsLogJobPeriod),
                    this.CleanDnsLogJobCallback));

            this.scheduledJobs.Add(
                new ScheduledJob(
                    "FilterUpdateJob",
                    new TimeSpanBasedJobTrigger(Constants.FilterUpdateJobPeriod),
                    this.FilterUpdateJobCallback));

            foreach (var scheduledJob in this.scheduledJobs)
            {
                jobManager.ScheduleJob(scheduledJob);
            }
        }

        /// <inheritdoc />
        public void ExecuteJobNow(string jobName)
        {
            jobManager.ExecuteJobNow(jobName);
        }
        
        #region Job Callbacks

        /// <summary>
        /// The check update job callback.
        /// </summary>
        private void CheckUpdateJobCallback()
        {
            if (Helpers.IsRegistryKeyExists(
                Constants.AdministratorTmpRegKeyPath,
                Constants.IsAdministratorKeyName,
                Constants.IsAdministratorValueName))
            {
                Logger.Debug("Skipping CheckUpdateJob job.");
                return;
            }
            
            this.serviceIoCContainer.Resolve<UpdateHelper>().TryForceCheckUpdate();
        }

        /// <summary>
        /// The check windows firewall callback.
        /// </summary>
        private void CheckWindowsFirewallCallback()
        {
            this.serviceIoCContainer.Resolve<WindowsFirewallService>().CheckWindowsFirewallAsync();
        }

        /// <summary>
        /// The check applications filtering callback.
        /// </summary>
        private void CheckApplicationsFilteringCallback()
        {
            if (Helpers.IsRegistryKeyExists(
                Constants.AdministratorTmpRegKeyPath,
                Constants.IsAdministratorKeyName,
                Constants.IsAdministratorValueName))
            {
                Logger.Debug("Skipping CheckApplicationsFiltering job.");
                return;
            }

            this.serviceIoCContainer.Resolve<ApplicationFilteringService>().CheckApplicationsFiltering();
        }

        /// <summary>
        /// The check scheduled jobs callback.
        /// </summary>
        private void CheckScheduledJobsCallback()
        {
            this.serviceIoCContainer.Resolve<SettingsService>().CheckScheduledStealthMode();
            this.serviceIoCContainer.Resolve<SettingsService>().ProcessStartupMinimizedState();
            
#if !APP
            this.serviceIoCContainer.Resolve<WindowsTrackingService>().CheckTrackingState();
#endif
        }

        /// <summary>
        /// The windows started job callback.
        /// </summary>
        private void WindowsStartedJobCallback()
        {            
            Helpers.DeleteDirectory(
                Constants.AdministratorTmpRegKeyPath,
                Constants.IsAdministratorKeyName,
                Constants.IsAdministratorValueName);
        }
        
        /// <summary>
        /// The clean dns log job callback.
        /// </summary>
        private void CleanDnsLogJobCallback()
        {
            if (!this.serviceIoCContainer.Resolve<IDnsConfiguration>().DnsLogToFileOption)
            {
                return;
            }
            
            this.serviceIoCContainer.Resolve<IDnsLogService>().RotateLogFiles();
        }

        /// <summary>
        /// The filter update job callback.
        /// </summary>
        private void FilterUpdateJobCallback()
        {
            if (Helpers.IsRegistryKeyExists(
                Constants.AdministratorTmpRegKeyPath,
                Constants.IsAdministratorKeyName,
                Constants.IsAdministratorValueName))
            {
                Logger.Debug("Skipping FilterUpdateJob job.");
                return;
            }

            this.serviceIoCContainer.Resolve<IFilterService>().UpdateFiltersIfNeeded(true);
        }
                
        #endregion
    }
}
