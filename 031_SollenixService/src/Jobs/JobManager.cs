namespace Sollenix.Service.Jobs
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    using SolleNix.Utils.Logging;
    using global::Sollenix.Global.Jobs;

    /// <summary>
    /// The job manager.
    /// </summary>
    public class JobManager : IDisposable
    {
        #region Fields

        /// <summary>
        /// The jobs poll timer.
        /// </summary>
        private readonly Timer jobsPollTimer;

        /// <summary>
        /// The jobs sync.
        /// </summary>
        private readonly object jobsSync;
        
        /// <summary>
        /// The jobs.
        /// </summary>
        private readonly Dictionary<string, Job> jobs;
        
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="JobManager"/> class.
        /// </summary>
        /// <param name="jobsPollingPeriod">
        /// The jobs polling period.
        /// </param>
        public JobManager(int jobsPollingPeriod = 5000)
        {
            this.jobsSync = new object();
            // A due time of zero makes the first poll run at once, on a pool thread, before the
            // jobs dictionary below is assigned; the poll locks and iterates an empty or not yet
            // assigned field, and any exception is caught and logged.
            this.jobsPollTimer = new Timer(this.PollJobTimerCallback, null, 0, jobsPollingPeriod);

            this.jobs = new Dictionary<string, Job>();
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The dispose.
        /// </summary>
        public void Dispose()
        {
            this.jobsPollTimer.Dispose();
        }

        /// <summary>
        /// The schedule job.
        /// </summary>
        /// <param name="scheduledJob">
        /// The scheduled job.
        /// </param>
        public void ScheduleJob(ScheduledJob scheduledJob)
        {
            // Public scheduling never sets stop-after-last-trigger and always takes the lock, so
            // it cannot race a poll that is enumerating the dictionary.
            this.ScheduleJob(scheduledJob.Name, scheduledJob.Callback, scheduledJob.Trigger, false, true);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The schedule job.
        /// </summary>
        /// <param name="jobName">
        /// The job name.
        /// </param>
        /// <param name="callback">
        /// The callback.
        /// </param>
        /// <param name="trigger">
        /// The trigger.
        /// </param>
        /// <param name="stopAfterLastTrigger">
        /// The stop after last trigger.
        /// </param>
        /// <param name="shouldLock">
        /// A flag to determine whether jobs collection should wait for even processed job or just add new one after it.
        /// </param>
        private void ScheduleJob(string jobName, Action callback, IJobTrigger trigger, bool stopAfterLastTrigger, bool shouldLock)
        {
            Logger.Debug(string.Format("Scheduling job \"{0}\", trigger: \"{1}\".", jobName, trigger));

            if (shouldLock)
            {
                lock (this.jobsSync)
                {
                    // The recursive call passes shouldLock false so the lock is taken once; the
                    // return keeps the body from running a second time outside it.
                    this.ScheduleJob(jobName, callback, trigger, stopAfterLastTrigger, false);
                    return;
                }
            }

            if (this.jobs.ContainsKey(jobName))
            {
                // A repeated name only replaces the trigger; the existing callback is kept, so
                // rescheduling cannot swap in a different callback.
                this.jobs[jobName].Trigger = trigger;
                return;
            }

            var job = new Job
                          {
                              Run = false,
                              Name = jobName,
                              Callback = callback,
                              Trigger = trigger,
                              StopAfterLastTrigger = stopAfterLastTrigger
                          };

            this.jobs.Add(jobName, job);
        }

        /// <summary>
        /// Executes the job with the specified name right away.
        /// </summary>
        /// <param name="jobName">
        /// The job name.
        /// </param>
        public void ExecuteJobNow(string jobName)
        {
            Logger.Debug(string.Format("Execute job manually \"{0}\".", jobName));

            if (this.jobs.ContainsKey(jobName))
            {
                // Lookup is done without the jobs lock, and an unknown name is ignored without
                // error.
                this.jobs[jobName].ExecuteJobManually();
            }
        }
        
        /// <summary>
        /// The poll job timer callback.
        /// </summary>
        /// <param name="state">
        /// State as an object.
        /// </param>
        private void PollJobTimerCallback(object state)
        {
            lock (this.jobsSync)
            {
                try
                {
                    foreach (var job in this.jobs.Values)
                    {
                        // A job may be queued again on every poll while its earlier work item has
                        // not yet set Run; the worker's own Run check drops such duplicates.
                        if (!job.Run)
                        {
                            // ReSharper disable once AssignNullToNotNullAttribute
                            ThreadPool.QueueUserWorkItem(this.JobWorkerCallback, job);
                        }
                    }
                }
                catch (Exception exception)
                {
                    Logger.Debug(string.Format("An error occurred while polling the jobs, {0}.", exception));
                }
            }
        }

        /// <summary>
        /// The job worker callback.
        /// </summary>
        /// <param name="state">
        /// State as an object.
        /// </param>
        private void JobWorkerCallback(object state)
        {
            var job = state as Job;

            if (job == null)
            {
                return;
            }

            // Run is checked and set without a lock, so this guard is only best effort against two
            // workers starting the same job.
            if (job.Run)
            {
                return;
            }

            job.Run = true;
            job.IsCompleted = false;

            try
            {
                job.Callback();
                job.IsCompleted = true;
            }
            catch (Exception e)
            {
                Logger.Debug(string.Format("An error occurred while executing a job {0}, {1}.", job.Name, e));
            }
            finally
            {
                // A completed run advances the trigger to its next time; a failed one asks the
                // trigger for a retry time instead.
                job.Trigger = job.IsCompleted ? job.Trigger.Next() : job.Trigger.Retry();

                // Removal takes the jobs lock because the poll callback enumerates the dictionary
                // under the same lock.
                if (ShouldJobStop(job))
                {
                    lock (this.jobsSync)
                    {
                        this.jobs.Remove(job.Name);
                    }
                }

                // Run is cleared last, after the trigger is updated, so the next poll sees the new
                // schedule before the job becomes eligible again.
                job.Run = false;
            }
        }
        
        /// <summary>
        /// Checks if the job shoud be stopped
        /// </summary>
        /// <param name="job">job of element</param>
        /// <returns>True if job is completed else false</returns>
        private static bool ShouldJobStop(Job job)
        {
            // A job ends when it opted to stop after its last trigger and its next time is still
            // ahead, or when its next time is DateTime.MaxValue, which works as never.
            return (job.NextExecutionTime > DateTime.Now && job.StopAfterLastTrigger)
                   || job.NextExecutionTime.Equals(DateTime.MaxValue);
        }
        
        #endregion
    }
}
