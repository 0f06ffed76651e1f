/*
 * Runs queued actions one at a time, in order, on a single background thread. Enqueue adds a task
 * unless an equal one is already waiting, and releases the semaphore once per added task. The
 * worker waits on the semaphore, dequeues one task and runs it, then logs any exception and
 * carries on. Dispose stops the loop by clearing the flag and releasing the semaphore one extra
 * time.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Sollenix.Commons.Lang;

namespace Sollenix.Commons.Threading
{
	public class TaskQueue : IDisposable
	{
		/// <summary>
		/// The count equals the number of queued tasks plus the Dispose wake-up. A Release past
		/// 1000 throws SemaphoreFullException.
		/// </summary>
		private readonly Semaphore m_Semaphore = new Semaphore(0, 1000);
		private readonly object m_SyncRoot = new object();
		private readonly Queue<Task> m_Tasks = new Queue<Task>();
		private readonly Thread m_WorkerThread;

		private bool m_IsStarted;

		public TaskQueue() : this(ThreadPriority.Normal)
		{
		}

		public TaskQueue(ThreadPriority workerThreadPriority)
		{
			m_IsStarted = true;
			m_WorkerThread = new Thread(DoWorkLoop) {IsBackground = true, Priority = workerThreadPriority};
			m_WorkerThread.Start();
		}

		public void Dispose()
		{
			lock (m_SyncRoot)
			{
				try
				{
					m_IsStarted = false;
					m_Semaphore.Release();

					// Gives a running action one second to finish before the thread is aborted.
					if (!m_WorkerThread.Join(1000))
					{
						m_WorkerThread.Abort();
					}

					m_Semaphore.Close();
				}
				catch (Exception e)
				{
					Logger.Warn("Error disposing task queue: {0}", e);
				}
			}
		}

		public void Enqueue(Action<object> action, Object argument)
		{
			lock (m_SyncRoot)
			{
				Enqueue(new Task(action, argument));
			}
		}

		public void Enqueue(Action action)
		{
			lock (m_SyncRoot)
			{
				Enqueue(new Task(action));
			}
		}

		public int Count
		{
			get
			{
				lock (m_SyncRoot)
				{
					return m_Tasks.Count;
				}
			}
		}

		private void Enqueue(Task task)
		{
			lock (m_SyncRoot)
			{
				// Contains uses Task.Equals, so enqueueing the same delegate and argument again
				// while the first is still waiting adds nothing and does not signal the worker.
				if (!m_Tasks.Contains(task))
				{
					Logger.Verbose("Enqueuing task");
					m_Tasks.Enqueue(task);
					m_Semaphore.Release();
				}
			}
		}

		private Task Dequeue()
		{
			lock (m_SyncRoot)
			{
				return m_Tasks.Dequeue();
			}
		}

		private void DoWorkLoop()
		{
			while (m_IsStarted)
			{
				m_Semaphore.WaitOne();

				// The flag is checked again after waking, because the Dispose release wakes the
				// worker without a task.
				if (!m_IsStarted) { return; }

				try
				{
					Task task = Dequeue();
					if (task != null)
					{
						// A task built with an argument runs with it, even if that argument is
						// null.
						if (task.ActionWithArgument != null)
						{
							task.ActionWithArgument(task.Argument);
						}
						else
						{
							task.ActionWithoutArgument();
						}
					}
				}
				catch (Exception e)
				{
					Logger.Error("Error executing action: {0}", e);
				}
			}
		}
	}
}
