using System;

namespace Sollenix.Service.Jobs
{
    /// <summary>
    /// Job service.
    /// </summary>
    public interface IJobService : IDisposable
    {
        /// <summary>
        /// Starts scheduled jobs.
        /// </summary>
        void ScheduleJobs();

        /// <summary>
        /// Manually start specific job.
        /// </summary>
        /// <param name="jobName">Job name.</param>
        void ExecuteJobNow(string jobName);
    }
}
