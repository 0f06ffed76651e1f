using System;

namespace Sollenix.Commons.Threading
{
    /// <summary>
    /// Computes when a <see cref="Job"/> of the <see cref="JobManager"/> runs next; its period can be changed while it is scheduled.
    /// </summary>
    public interface IJobTrigger
    {
        /// <summary>
        /// Next time may differ depending on the last attempt's outcome.
        /// </summary>
        DateTime GetNext(bool isLastTrySuccess);

        void SetStartTime(DateTime executionTime);

        void ChangeExecutingPeriod(int newPeriod);
    }
}
