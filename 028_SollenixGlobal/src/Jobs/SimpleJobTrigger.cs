/*
 * Works out when a job should next run. The first run is the start date plus a millisecond delay,
 * and later runs land on whole multiples of the period counted from that start. The failure period
 * is used when the last try failed.
 */
using Sollenix.Commons.Utils;
using System;

namespace Sollenix.Global.Jobs
{
	public class SimpleJobTrigger : IJobTrigger, SolleNix.Utils.Jobs.IJobTrigger
	{
		public DateTime GetNext(bool isLastTrySuccess) 
		{
			lock (this.SyncRoot) 
			{
				if (this.StartDate < DateTime.Now) 
				{
					int num;
					if (!isLastTrySuccess)
					{
						num = this.FailedJobPeriod;
					} 
					else 
					{
						num = this.Period;
					}

					int num1 = num;
					// A period of -1 means the job does not repeat, so control falls through to
					// DateTime.MaxValue.
					if (num1 != -1) 
					{
						TimeSpan now = DateTime.Now.Subtract(this.StartDate);
						// For example, with start 10:00:00, period 60000 and now 10:02:30:
						// 150000/60000 truncates to 2, so the next run is start plus 180000 ms,
						// which is 10:03:00.
						long num2 = (long)(now.TotalMilliseconds / (double)num1);
						return this.StartDate.AddMilliseconds((double)((num2 + (long)1) * ((long)num1)));
					} 
				}
				else
				{
					return this.StartDate;
				}
				
				return DateTime.MaxValue;
			}
		}

		private DateTime StartDate;

		private readonly int FailedJobPeriod;

		private readonly object SyncRoot;

		private int Period;

		public void SetStartTime(DateTime executionTime) 
		{
			StartDate = executionTime;
		}

		public SimpleJobTrigger(DateTime startDate, int dueTime, int period, int failedJobPeriod) 
		{
			this.SyncRoot = new object();
			this.Period = period;
			// A failure period of 0 reuses the normal period.
			this.FailedJobPeriod = (failedJobPeriod == 0 ? period : failedJobPeriod);
			this.StartDate = startDate.AddMilliseconds((double)dueTime);
		}
	}
}
