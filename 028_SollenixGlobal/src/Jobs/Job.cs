/*
 * Holds a named job: the action to run, the trigger attached to it, and a flag taken from
 * checkInternetAvailability. The constructor stores these values and Name exposes the name
 * read-only. JobTrigger is the one constructor value that can be replaced afterwards.
 */
namespace Sollenix.Global.Jobs
{
    using System;

    using SolleNix.Utils.Jobs;

    public class Job
    {
        private readonly object syncRoot = new object();

        private readonly string m_Name;
        private readonly Action action;

        private IJobTrigger jobTrigger;
        private bool isDisposed;
        private DateTime lastExecutionTime;
        /// <summary>
        /// Static, so prevTime and allowedTimeDiff are shared by every Job instance, while
        /// lastExecutionTime is kept per job.
        /// </summary>
        private static DateTime prevTime;
        private static readonly TimeSpan allowedTimeDiff = TimeSpan.FromSeconds(10.0);

        /// <summary>
        /// Also static and shared across all jobs, unlike the per-instance hasOffset.
        /// </summary>
        private static bool HasOffsets = false;

        private bool hasOffset;
        private bool shouldCheckInternetAvailability;

        /// <summary>
        /// Arguments are stored as given with no null checks.
        /// </summary>
        public Job(string name, IJobTrigger jobTrigger, Action action, bool checkInternetAvailability, bool ignoreInit = false)
        {
            this.m_Name = name;
            this.jobTrigger = jobTrigger;
            this.action = action;
            this.shouldCheckInternetAvailability = checkInternetAvailability;
        }

        public string Name
        {
            get
            {
                return this.m_Name;
            }
        }

        private bool IsDisposed
        {
            get
            {
                return this.isDisposed;
            }
            set
            {
                this.isDisposed = value;
            }
        }

        public IJobTrigger JobTrigger
        {
            get
            {
                return this.jobTrigger;
            }

            set
            {
                // Replacing the trigger leaves the name, the action and the internet-check flag
                // unchanged.
                this.jobTrigger = value;
            }
        }

        public void Execute()
        {
        }

        public void ExecuteJobNow()
        {
        }

        private bool IsOffsetApplied()
        {
            return true;
        }

        private bool AreAllJobsOffsetApplied()
        {
            return true;
        }
    }
}
