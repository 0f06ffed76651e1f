/*
 * Contract that gives a job's next run time from whether the last try succeeded.
 */
using System;

namespace SolleNix.Utils.Jobs
{
    public interface IJobTrigger
    {
        DateTime GetNext(bool isLastTrySuccess);

        void SetStartTime(DateTime executionTime);
    }
}
