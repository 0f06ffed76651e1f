/*
 * Tracks one queued delegate call with its priority, status, result or error, and lets callers
 * block until it ends. The producing side sets Result or Error through internal setters, and each
 * one moves Status to Completed or Aborted. That status change sets the event, then disposes and
 * drops it, so Wait on a finished operation returns at once. Status, Result and Error are read and
 * written under one lock.
 */
using System;
using System.Threading;

namespace Sollenix.Commons.Threading
{
	/// <summary>
	/// Represents operation in a dispatcher queue.
	/// </summary>
	public sealed class DispatcherOperation
	{
		private readonly object m_SyncRoot = new object();

		private readonly Delegate m_Method;
		private readonly Object[] m_Parameters;

		private readonly DispatcherPriority m_Priority;
		private DispatcherOperationStatus m_DispatcherOperationStatus;
		private Exception m_Error;

		private Object m_Result;
		/// <summary>
		/// Starts unsignalled and becomes null once the operation is finished, which Wait treats as
		/// done.
		/// </summary>
		private AutoResetEvent m_WaitHandle;

		internal DispatcherOperation(Delegate method, object[] parameters, DispatcherPriority priority)
		{
			m_Method = method;
			m_Parameters = parameters;
			m_Priority = priority;
			m_DispatcherOperationStatus = DispatcherOperationStatus.Pending;
			m_WaitHandle = new AutoResetEvent(false);
		}

		internal Delegate Method
		{
			get { return m_Method; }
		}

		internal Object[] Parameters
		{
			get { return m_Parameters; }
		}

		public DispatcherPriority Priority
		{
			get { return m_Priority; }
		}

		public DispatcherOperationStatus Status
		{
			get
			{
				lock (m_SyncRoot)
				{
					return m_DispatcherOperationStatus;
				}
			}
			internal set
			{
				lock (m_SyncRoot)
				{
					m_DispatcherOperationStatus = value;

					switch (value)
					{
						case DispatcherOperationStatus.Completed:
						case DispatcherOperationStatus.Aborted:
							m_WaitHandle.Set();
							m_WaitHandle.Dispose();
							m_WaitHandle = null;
							break;
					}
				}
			}
		}

		/// <summary>
		/// Returns the result of a dispatcher operation, if the operation has completed.
		/// </summary>
		public Object Result
		{
			get
			{
				lock (m_SyncRoot)
				{
					return m_Result;
				}
			}
			internal set
			{
				lock (m_SyncRoot)
				{
					// Only the first non-null result is kept; a later set returns early and leaves
					// Status alone.
					if (m_Result != null)
					{
						return;
					}

					m_Result = value;
					Status = DispatcherOperationStatus.Completed;
				}
			}
		}

		public Exception Error
		{
			get
			{
				lock (m_SyncRoot)
				{
					return m_Error;
				}
			}
			internal set
			{
				lock (m_SyncRoot)
				{
					// As with Result, the first non-null error is kept and marks the operation
					// Aborted.
					if (m_Error != null)
					{
						return;
					}

					m_Error = value;
					Status = DispatcherOperationStatus.Aborted;
				}
			}
		}

		public bool Wait()
		{
			try
			{
				// Copied to a local because the status setter can null the field at any moment. If
				// the handle is disposed before WaitOne, the ObjectDisposedException means the
				// operation finished, so true is returned.
				WaitHandle waitHandle = m_WaitHandle;
				return waitHandle == null || waitHandle.WaitOne();
			}
			catch (ObjectDisposedException)
			{
				return true;
			}
		}

		public bool Wait(int timeout)
		{
			try
			{
				WaitHandle waitHandle = m_WaitHandle;
				// Returns false only when the timeout in milliseconds passes before the operation
				// finishes.
				return waitHandle == null || waitHandle.WaitOne(timeout);
			}
			catch (ObjectDisposedException)
			{
				return true;
			}
		}
	}
}
