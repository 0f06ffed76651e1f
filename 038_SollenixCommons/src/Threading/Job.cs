/*
 * Wraps a named action with a trigger and runs it when polled, but only once the cached next
 * execution time has passed. Each run records success or failure and asks the trigger for the
 * following time, so the trigger can pick its normal or failure period.
 */
using System;

namespace Sollenix.Commons.Threading
{
	internal class Job
	{
		#region Fields

		private readonly string m_Name;
		private readonly Action m_Action;

		private IJobTrigger m_JobTrigger;
		private DateTime m_NextExecutionTime;
		private readonly object m_SyncRoot = new object();

		private bool m_IsLastTrySuccess = true;

		#endregion

		#region .ctor

		internal Job(string name, IJobTrigger jobTrigger, Action action)
		{
			m_Name = name;
			m_Action = action;
			m_JobTrigger = jobTrigger;
			// The first time is computed as if a previous run had succeeded.
			m_NextExecutionTime = jobTrigger.GetNext(m_IsLastTrySuccess);
		}

		#endregion

		#region Public properties

		public string Name
		{
			get { return m_Name; }
		}

		public IJobTrigger JobTrigger
		{
			get { return m_JobTrigger; }
			set
			{
				lock (m_SyncRoot)
				{
					m_JobTrigger = value;
					m_NextExecutionTime = m_JobTrigger.GetNext(m_IsLastTrySuccess);
				}
			}
		}

		#endregion

		#region Public EventHandlers

		public void Execute()
		{
			lock (m_SyncRoot)
			{
				// A poll before the due time does nothing. The lock also keeps overlapping polls
				// from running the action twice at once.
				if (DateTime.Now < m_NextExecutionTime)
				{
					return;
				}

				try
				{
					Lang.Logger.Verbose("Executing job {0}", m_Name);
					m_Action.Invoke();
					m_IsLastTrySuccess = true;

					Lang.Logger.Verbose("Job {0} has been executed successfully", m_Name);
				}
				catch
				{
					m_IsLastTrySuccess = false;

					// The exception still reaches the caller, but the finally block reschedules
					// the job before it leaves this method.
					throw;
				}
				finally
				{
					m_NextExecutionTime = m_JobTrigger.GetNext(m_IsLastTrySuccess);
				}
			}
		}

		#endregion

		#region Internal method

		public void ExecuteJobNow()
		{
			lock (m_SyncRoot)
			{
				// Does not run the action; it only makes the next Execute call due.
				m_NextExecutionTime = DateTime.Now;
			}
		}

		public void ChangePeriod(int newPeriod)
		{
			// The new period reaches the cached time only when GetNext is next called, after the
			// following run.
			m_JobTrigger.ChangeExecutingPeriod(newPeriod);
		}

		#endregion
	}
}
