/*
 * Runs named jobs from a System.Threading.Timer that polls every jobsPollingPeriod milliseconds,
 * 5000 by default. On each tick, DoWork copies the job names under the lock, then looks each job
 * up and calls Execute outside the lock, so a slow job does not block scheduling calls. A job
 * therefore starts on the first tick at or after its due time. The public methods look jobs up by
 * name, log an Info line when the name is missing, and log any error instead of throwing it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace Sollenix.Commons.Threading
{
	public class JobManager : IDisposable
	{
		#region Fields

		private readonly Timer m_Timer;

		private readonly object m_SyncRoot = new object();
		private readonly Dictionary<string, Job> m_JobsDictionary = new Dictionary<string, Job>();

		#endregion

		#region .ctors

		public JobManager(int jobsPollingPeriod = 5 * 1000, CultureInfo jobCulture = null)
		{
			JobManagerCulture = jobCulture;

			// The first tick also waits one full polling period.
			m_Timer = new Timer(DoWork, null, jobsPollingPeriod, jobsPollingPeriod);
		}

		public CultureInfo JobManagerCulture { get; set; }

		#endregion

		#region Public methods

		public void Dispose()
		{
			m_Timer.Dispose();
		}

		#endregion

		#region Public methods

		public void ScheduleJob(string name, Action action, int dueTime, int period)
		{
			ScheduleJob(name, action, new SimpleJobTrigger(dueTime, period));
		}

		public void ScheduleJob(string name, Action action, int dueTime, int period, int failedJobPeriod)
		{
			ScheduleJob(name, action, new SimpleJobTrigger(dueTime, period, failedJobPeriod));
		}

		public void ScheduleJob(string name, Action action, IJobTrigger jobTrigger)
		{
			lock (m_SyncRoot)
			{
				Job newTimer = new Job(name, jobTrigger, action);
				// Scheduling a name that already exists replaces the earlier job and its trigger.
				m_JobsDictionary[newTimer.Name] = newTimer;
			}
		}

		public void ExecuteJobNow(string jobName)
		{
			lock (m_SyncRoot)
			{
				try
				{
					if (m_JobsDictionary.ContainsKey(jobName))
					{
						var job = m_JobsDictionary[jobName];
						// Only marks the job due; it runs on the next timer tick.
						job.ExecuteJobNow();
					}
					else
					{
						Lang.Logger.Info("Warning list of jobs don't contains job with name: {0}", jobName);
					}
				}
				catch (Exception e)
				{
					Lang.Logger.Error("Error executing job {0}: {1}",  jobName, e);
				}
			}
		}

		public void ChangePeriod(string jobName, int newPeriod)
		{
			lock (m_SyncRoot)
			{
				try
				{
					if (m_JobsDictionary.ContainsKey(jobName))
					{
						var job = m_JobsDictionary[jobName];
						job.ChangePeriod(newPeriod);
					}
					else
					{
						Lang.Logger.Info("Warning list of jobs don't conteint job with name: {0}", jobName);
					}
				}
				catch (Exception e)
				{
					Lang.Logger.Error("Error changing job period for job {0}: {1}", jobName, e);
				}
			}
		}

		public void SetStartTime(string jobName, DateTime executionTime)
		{
			lock (m_SyncRoot)
			{
				try
				{
					if (m_JobsDictionary.ContainsKey(jobName))
					{
						var job = m_JobsDictionary[jobName];
						// Changes only the trigger's start time. The job's cached next time is
						// recomputed through GetNext after its next run.
						job.JobTrigger.SetStartTime(executionTime);
					}
					else
					{
						Lang.Logger.Info("Warning list of jobs don't contains job with name: {0}", jobName);
					}
				}
				catch (Exception e)
				{
					Lang.Logger.Error("Error executing job {0}: {1}", jobName, e);
				}
			}
		}

		#endregion

		#region Private methods

		private void DoWork(object state)
		{
			List<string> keys;
			lock (m_SyncRoot)
			{
				// Snapshot of the names, so the dictionary can change while jobs run.
				keys = new List<string>(m_JobsDictionary.Keys);
			}

			foreach (var name in keys)
			{
				try
				{
					Job job;
					bool found;
					lock (m_SyncRoot)
					{
						// Looks the name up again, so a job replaced since the snapshot runs in
						// its newest form.
						found = m_JobsDictionary.TryGetValue(name, out job);
					}

					if (found)
					{
						job.Execute();
					}
				}
				catch (Exception e)
				{
					// Failures are logged per job, so one exception does not stop the remaining
					// jobs in this tick.
					Lang.Logger.Error("Error executing job {0}: {1}", name, e);
				}
			}
		}
		#endregion
	}
}
