/*
 * Runs delegates one at a time on a single background worker thread owned by one process-wide
 * instance. BeginInvoke queues a DispatcherOperation and releases the semaphore once for it. The
 * worker waits on the semaphore, takes one operation off the queue, runs it with DynamicInvoke and
 * stores either its result or its exception. Invoke is BeginInvoke followed by a wait; it turns
 * the operation's final status into a return value or an exception.
 */
using System;
using System.Globalization;
using System.Threading;
using Sollenix.Commons.Lang;

namespace Sollenix.Commons.Threading
{
    public class Dispatcher : IDisposable
    {
        #region Public methods

        public void Dispose()
        {
            int index;
            DispatcherOperation op;

            lock (m_SyncRoot)
            {
                Logger.Verbose("Disposing dispatcher instance");
                Logger.Verbose("Stopping dispatcher worker thread");

                // The flag is set before the extra release. The worker then leaves the loop after
                // the operation it is running or, if it was waiting, after the one it takes on
                // waking.
                m_IsStopped = true;
                m_Semaphore.Release();
                // Join holds the lock until the worker ends, so Dispose must not be called from
                // the worker thread, and BeginInvoke callers block meanwhile.
                m_WorkerThread.Join();
                m_Semaphore.Dispose();

                Logger.Verbose("Aborting all pending operations");

                // The count is read once, so the loop dequeues exactly the operations left behind;
                // each one gets Aborted status without being run.
                var pendingCount = m_Queue.Count;
                for (index = 0; index < pendingCount; index++)
                {
                    op = m_Queue.Dequeue();

                    if (op != null)
                    {
                        op.Status = DispatcherOperationStatus.Aborted;
                    }
                }

                Logger.Verbose("Dispatcher has been disposed successfully");
            }
        }

        public bool CheckAccess()
        {
            return Thread.CurrentThread == m_WorkerThread;
        }

        public object Invoke(Delegate method, object[] parameters)
        {
            return Invoke(method, parameters, DispatcherPriority.Normal);
        }

        public object Invoke(Delegate method, object[] parameters, DispatcherPriority priority)
        {
            // An Invoke on the worker thread would wait for an operation queued behind the one the
            // worker is running, which could never complete, so it is refused.
            if (CheckAccess())
            {
                throw new AccessViolationException("You are already in dispatcher worker thread");
            }

            Logger.Verbose("Invoking {0} synchronously in the dispatcher worker thread", method.Method.Name);

            var op = BeginInvoke(method, parameters, priority);
            op.Wait();

            Logger.Verbose("Operation has been completed, checking its status");

            // Completed gives the result. Aborted rethrows the stored error or, when none was
            // stored (as for operations aborted by Dispose), throws an ApplicationException.
            switch (op.Status)
            {
                case DispatcherOperationStatus.Completed:
                    Logger.Verbose("Operation has been completed successfully, returning result object");

                    return op.Result;

                case DispatcherOperationStatus.Aborted:
                    Logger.Verbose("Operation has been completed abnormally, throwing exception");

                    if (op.Error != null)
                    {
                        throw op.Error;
                    }
                    throw new ApplicationException("Operation has been aborted");

                case DispatcherOperationStatus.Executing:
                default:
                    Logger.Error("Dispatcher logic error, operation must have either Completed or Aborted status");
                    throw new InvalidOperationException("Dispatcher operation has invalid status (it should be Completed or Aborted");
            }
        }

        public DispatcherOperation BeginInvoke(Delegate method, object[] parameters)
        {
            return BeginInvoke(method, parameters, DispatcherPriority.Normal);
        }

        /// <summary>
        /// Enqueueing and releasing happen under one lock, so each queued operation is matched by
        /// exactly one semaphore release.
        /// </summary>
        public DispatcherOperation BeginInvoke(Delegate method, object[] parameters, DispatcherPriority priority)
        {
            lock (m_SyncRoot)
            {
                var op = new DispatcherOperation(method, parameters, priority);

                m_Queue.Enqueue(op);
                m_Semaphore.Release();

                Logger.Verbose("Operation {0} is enqueued to the dispatcher queue", method.Method.Name);

                return op;
            }
        }

        /// <summary>
        /// The typed Action and Func wrappers pack their arguments into the object array
        /// DynamicInvoke takes, or pass null when there are none. InvokeFunc casts the object
        /// result back to TResult.
        /// </summary>
        public void InvokeAction(Action action)
        {
            Invoke(action, null);
        }

        public void InvokeAction<T>(Action<T> action, T parameter)
        {
            Invoke(action, new object[] { parameter });
        }

        public void InvokeAction<T1, T2>(Action<T1, T2> action, T1 parameter1, T2 parameter2)
        {
            Invoke(action, new object[] { parameter1, parameter2 });
        }

        public void InvokeAction<T1, T2, T3>(Action<T1, T2, T3> action, T1 parameter1, T2 parameter2, T3 parameter3)
        {
            Invoke(action, new object[] { parameter1, parameter2, parameter3 });
        }

        public DispatcherOperation BeginInvokeAction(Action action)
        {
            return BeginInvoke(action, null);
        }

        public DispatcherOperation BeginInvokeAction<T>(Action<T> action, T parameter)
        {
            return BeginInvoke(action, new object[] { parameter });
        }

        public DispatcherOperation BeginInvokeAction<T1, T2>(Action<T1, T2> action, T1 parameter1, T2 parameter2)
        {
            return BeginInvoke(action, new object[] { parameter1, parameter2 });
        }

        public DispatcherOperation BeginInvokeAction<T1, T2, T3>(Action<T1, T2, T3> action, T1 parameter1, T2 parameter2, T3 parameter3)
        {
            return BeginInvoke(action, new object[] { parameter1, parameter2, parameter3 });
        }

        public TResult InvokeFunc<TResult>(Func<TResult> func)
        {
            return (TResult)Invoke(func, null);
        }

        public TResult InvokeFunc<T1, TResult>(Func<T1, TResult> func, T1 parameter1)
        {
            return (TResult)Invoke(func, new object[] { parameter1 });
        }

        public TResult InvokeFunc<T1, T2, TResult>(Func<T1, T2, TResult> func, T1 parameter1, T2 parameter2)
        {
            return (TResult)Invoke(func, new object[] { parameter1, parameter2 });
        }

        public TResult InvokeFunc<T1, T2, T3, TResult>(Func<T1, T2, T3, TResult> func, T1 parameter1, T2 parameter2, T3 parameter3)
        {
            return (TResult)Invoke(func, new object[] { parameter1, parameter2, parameter3 });
        }

        public DispatcherOperation BeginInvokeFunc<TResult>(Func<TResult> func)
        {
            return BeginInvoke(func, null);
        }

        public DispatcherOperation BeginInvokeFunc<T1, TResult>(Func<T1, TResult> func, T1 parameter1)
        {
            return BeginInvoke(func, new object[] { parameter1 });
        }

        public DispatcherOperation BeginInvokeFunc<T1, T2, TResult>(Func<T1, T2, TResult> func, T1 parameter1, T2 parameter2)
        {
            return BeginInvoke(func, new object[] { parameter1, parameter2 });
        }

        public DispatcherOperation BeginInvokeFunc<T1, T2, T3, TResult>(Func<T1, T2, T3, TResult> func, T1 parameter1, T2 parameter2, T3 parameter3)
        {
            return BeginInvoke(func, new object[] { parameter1, parameter2, parameter3 });
        }

        /// <summary>
        /// The setter applies the value as both the culture and the UI culture of the worker
        /// thread, so queued operations format and load resources with it.
        /// </summary>
        public CultureInfo CurrentCulture
        {
            get
            {
                return m_WorkerThread.CurrentCulture;
            }
            set
            {
                m_WorkerThread.CurrentCulture = value;
                m_WorkerThread.CurrentUICulture = value;
            }
        }

        #endregion

        #region Private methods

        private void DoWorkLoop()
        {
            DispatcherOperation op;

            // m_IsStopped is checked only between operations, so a stop takes effect after the
            // current wait and operation.
            while (!m_IsStopped)
            {
                // Each wake-up matches one BeginInvoke or the release from Dispose; a null from
                // the queue is skipped.
                m_Semaphore.WaitOne();

                op = m_Queue.Dequeue();

                if (op != null)
                {
                    Logger.Verbose("Invoking operation {0} in the dispatcher queue", op.Method.Method.Name);

                    // Result or Error is recorded below, and Invoke relies on these to decide what
                    // to return or throw.
                    op.Status = DispatcherOperationStatus.Executing;

                    try
                    {
                        var result = op.Method.DynamicInvoke(op.Parameters);

                        Logger.Verbose("Operation has been completed successfully, setting result object");

                        op.Result = result;
                    }
                    catch (Exception ex)
                    {
                        Logger.Verbose("Operation invokation has thrown an exception: {0}", ex);

                        // DynamicInvoke wraps an exception thrown by the target in
                        // TargetInvocationException, so the stored error is usually that wrapper
                        // with the original exception as its InnerException.
                        op.Error = ex;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Private, so the only instance is INSTANCE, built when the class initialises; the worker
        /// starts at once.
        /// </summary>
        private Dispatcher()
        {
            Logger.Verbose("Creating new dispatcher instance");

            m_Queue = new DispatcherOperationQueue();

            // IsBackground keeps the worker from holding the process open when Dispose is never
            // called.
            m_WorkerThread = new Thread(DoWorkLoop)
            {
                IsBackground = true,
                Name = "Service dispatcher worker"
            };
            m_WorkerThread.Start();

            Logger.Verbose("Dispatcher instance is created and started");
        }

        #region Private fields

        private static readonly Dispatcher INSTANCE = new Dispatcher();

        private readonly DispatcherOperationQueue m_Queue;

        /// <summary>
        /// Starts at zero so the worker blocks until the first operation is queued.
        /// </summary>
        private readonly Semaphore m_Semaphore = new Semaphore(0, int.MaxValue);

        private readonly object m_SyncRoot = new object();

        private readonly Thread m_WorkerThread;

        private bool m_IsStopped;
        #endregion

        #region Public properties

        public static Dispatcher Instance
        {
            get
            {
                return INSTANCE;
            }
        }

        #endregion
    }
}
