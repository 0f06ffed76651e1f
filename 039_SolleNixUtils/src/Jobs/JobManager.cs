using System;
using System.Collections.Generic;
using System.Threading;
using Sollenix.Global.Jobs;
using SolleNix.Utils.Base.Logging;

namespace SolleNix.Utils.Jobs
{
    /// <summary>
    /// Runs scheduled jobs: a timer polls every jobsPollingPeriod milliseconds and runs the jobs that are
    /// due; a failed run is retried after the job's FailedJobPeriod; a job that checks internet
    /// availability is put off while the check says no.
    /// Built by the Sollenix.Commons project (038), which holds ScheduledJob and SimpleJobTrigger (028).
    /// </summary>
    public class JobManager : IDisposable
    {
        private readonly Func<bool> isInternetAvailable;

        /// <summary>
        /// The constructor's bool: neither its callers nor the older job managers show what it means,
        /// so it is kept as given and nothing reads it.
        /// </summary>
        private readonly bool flag;

        private readonly int jobsPollingPeriod;
        private readonly Timer timer;
        private readonly object syncRoot = new object();
        private readonly Dictionary<string, Job> jobs = new Dictionary<string, Job>();

        public JobManager(Func<bool> isInternetAvailable, bool flag, int jobsPollingPeriod)
        {
            this.isInternetAvailable = isInternetAvailable;
            this.flag = flag;
            this.jobsPollingPeriod = jobsPollingPeriod;
            timer = new Timer(Poll, null, jobsPollingPeriod, jobsPollingPeriod);
        }

        public void ScheduleJob(ScheduledJob scheduledJob)
        {
            var trigger = new SimpleJobTrigger(DateTime.Now, scheduledJob.DueTime, scheduledJob.Period, scheduledJob.FailedJobPeriod);
            lock (syncRoot)
            {
                // Scheduling under an existing name replaces that job.
                jobs[scheduledJob.Name] = new Job(scheduledJob, trigger);
            }
        }

        /// <summary>
        /// Runs the job at once on the caller's thread, after a run of it that is under way.
        /// </summary>
        public void ExecuteJobNow(string jobName)
        {
            Job job;
            lock (syncRoot)
            {
                jobs.TryGetValue(jobName, out job);
            }

            if (job == null)
            {
                Logger.Info("Warning list of jobs don't contains job with name: {0}", jobName);
                return;
            }

            lock (job)
            {
                Execute(job);
            }
        }

        /// <summary>
        /// Restarts the poll timer so that the jobs that are due run at once.
        /// </summary>
        public void ResetTimer()
        {
            timer.Change(0, jobsPollingPeriod);
        }

        public void Dispose()
        {
            timer.Dispose();
        }

        private void Poll(object state)
        {
            List<Job> all;
            lock (syncRoot)
            {
                all = new List<Job>(jobs.Values);
            }

            foreach (var job in all)
            {
                // A job whose earlier run is still under way is left to the next poll.
                if (!Monitor.TryEnter(job))
                {
                    continue;
                }

                try
                {
                    if (DateTime.Now < job.NextExecutionTime)
                    {
                        continue;
                    }

                    if (job.Scheduled.CheckInternetAvailability && !isInternetAvailable())
                    {
                        Logger.Verbose("Internet is not available, job {0} is put off", job.Scheduled.Name);
                        job.NextExecutionTime = DateTime.Now.AddMinutes(JobConstants.INTERNET_NOT_AVAILABLE_DELAY_MIN);
                        continue;
                    }

                    Execute(job);
                }
                catch (Exception e)
                {
                    Logger.Error("Error polling job {0}: {1}", job.Scheduled.Name, e);
                }
                finally
                {
                    Monitor.Exit(job);
                }
            }
        }

        private static void Execute(Job job)
        {
            var success = false;
            try
            {
                Logger.Verbose("Executing job {0}", job.Scheduled.Name);
                job.Scheduled.Action();
                success = true;
            }
            catch (Exception e)
            {
                Logger.Error("Error executing job {0}: {1}", job.Scheduled.Name, e);
            }
            finally
            {
                // After a failure the trigger gives the next time on the FailedJobPeriod grid.
                job.NextExecutionTime = job.Trigger.GetNext(success);
            }
        }

        private class Job
        {
            public Job(ScheduledJob scheduled, IJobTrigger trigger)
            {
                Scheduled = scheduled;
                Trigger = trigger;
                NextExecutionTime = trigger.GetNext(true);
            }

            public ScheduledJob Scheduled { get; }

            public IJobTrigger Trigger { get; }

            public DateTime NextExecutionTime { get; set; }
        }
    }
}
