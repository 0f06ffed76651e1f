/*
 * Declares a contract for working out when a job runs next.
 */
using System;

namespace Sollenix.Global.Jobs
{
    public interface IJobTrigger
    {
        /// <summary>
        /// Takes whether the previous attempt succeeded and returns a DateTime.
        /// </summary>
        DateTime GetNext(bool isLastTrySuccess);
        void SetStartTime(DateTime executionTime);
    }
}
