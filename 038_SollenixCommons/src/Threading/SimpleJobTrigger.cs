/*
 * Computes job run times on a fixed grid of Period milliseconds, anchored at a first execution
 * time, and switches to a separate period after a failed run. GetNext returns the first time
 * itself until that time passes, then the next grid point after now.
 */
using System;

namespace Sollenix.Commons.Threading
{
	public class SimpleJobTrigger : IJobTrigger
	{
		private const int NEAR_SECONDS_EXECUTE = 10;
		private DateTime m_FirstExecutionDateTime;
		private readonly int m_FailedJobPeriod;
		private readonly object m_SyncRoot = new object();
		
		private int Period { get; set; }

		public SimpleJobTrigger(DateTime startDate, int dueTime, int period, int failedJobPeriod)
		{
			Period = period;
			// A failed-job period of 0 means failures keep the normal period.
			m_FailedJobPeriod = (failedJobPeriod == 0) ? period : failedJobPeriod;
			m_FirstExecutionDateTime = startDate.AddMilliseconds(dueTime);
		}

		public SimpleJobTrigger(int dueTime, int period) : this(DateTime.Now, dueTime, period, 0)
		{
		}

		public SimpleJobTrigger(int dueTime, int period, int failedJobPeriod) : this(DateTime.Now, dueTime, period, failedJobPeriod)
		{
		}

		public DateTime GetNext(bool isLastTrySuccess)
		{
			lock (m_SyncRoot)
			{
				if (DateTime.Now <= m_FirstExecutionDateTime)
				{
					return m_FirstExecutionDateTime;
				}

				var activePeriod = (isLastTrySuccess) ? Period : m_FailedJobPeriod;

				// A period of -1 returns DateTime.MaxValue, so the job stays idle unless it is
				// forced or given a new trigger.
				if (activePeriod == -1)
				{
					return DateTime.MaxValue;
				}

				var span = DateTime.Now.Subtract(m_FirstExecutionDateTime);
				// Example: with the first time at T and a period of 60000, at T+150000 n is 2 and
				// the result is T+180000. Grid points missed by a late run are skipped.
				var n = (long)(span.TotalMilliseconds / activePeriod); // n >= 0
				return m_FirstExecutionDateTime.AddMilliseconds((n + 1) * activePeriod);
			}
		}

		public void SetStartTime(DateTime executionTime)
		{
			m_FirstExecutionDateTime = executionTime;
		}

		public DateTime GetSoon()
		{
			// Always ten seconds from the current time.
			return DateTime.Now.AddSeconds(NEAR_SECONDS_EXECUTE);
		}

		public void ChangeExecutingPeriod(int newPeriod)
		{
			Period = newPeriod;
		}
	}
}
