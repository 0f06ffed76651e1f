namespace Sollenix.Commons.Utils
{
    using System;
    using System.Threading;

    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Base.Resources;

    /// <summary>
    /// Thread that invokes provided <see cref="tickCallback"/> callback. Example: send ping to server, get new filter version and etc.
    /// </summary>
    public sealed class PollingThread : IDisposable
    {
        /// <summary>
        /// Delegate that is called once periodically.
        /// </summary>
        private readonly Action tickCallback;

        /// <summary>
        /// Time between calls to <see cref="tickCallback"/>.
        /// </summary>
        private readonly TimeSpan pollingInterval;

        /// <summary>
        /// Maximum time Stop waits for the worker to exit before leaving the events undisposed.
        /// </summary>
        private readonly TimeSpan stopJoinTimeout;
        /// <summary>
        /// Not checked; zero or negative means the first tick runs at once.
        /// </summary>
        private readonly TimeSpan initialDelay;

        private readonly Thread pollingThread;

        /// <summary>
        /// The thread is created here but only runs after Start.
        /// </summary>
        public PollingThread(Action tickCallback, TimeSpan pollingInterval, TimeSpan stopJoinTimeout, TimeSpan initialDelay, String threadName = null)
        {
            if (tickCallback == null)
            {
                throw new ArgumentNullException("tickCallback");
            }

            // A zero interval would make the loop tick without any pause, so it is rejected.
            if (pollingInterval <= TimeSpan.Zero)
            {
                throw new ArgumentOutOfRangeException("pollingInterval", AbstractResources.NonPositiveTimeSpanAsArgumentMessage);
            }

            if (stopJoinTimeout <= TimeSpan.Zero)
            {
                throw new ArgumentOutOfRangeException("stopJoinTimeout", AbstractResources.NonPositiveTimeSpanAsArgumentMessage);
            }

            this.tickCallback = tickCallback;
            this.pollingInterval = pollingInterval;
            this.stopJoinTimeout = stopJoinTimeout;
            this.initialDelay = initialDelay;
            // A background thread does not keep the process alive on exit.
            this.pollingThread = new Thread(PollingIteration) { IsBackground = true, Name = threadName ?? "PollingThread" };
        }

        /// <summary>
        /// If never started, starts <see cref="pollingThread"/>. Do nothing otherwise.
        /// </summary>
        public void Start()
        {
            lock (this.lockObject)
            {
                // A stopped instance can never be restarted, because the Thread object cannot be
                // started twice.
                if (this.started || this.isStopTriggered)
                {
                    Logger.Info(PollingThreadResources.StartCalled, this.pollingThread.Name, this.started, this.isStopTriggered);
                    return;
                }

                this.started = true;
                this.pollingThread.Start();
            }
        }

        /// <summary>
        /// If not already paused, pauses <see cref="tickCallback"/> invokations.
        /// </summary>
        public void Pause()
        {
            lock (this.lockObject)
            {
                // After disposal the events cannot be touched, so the call does nothing.
                if (this.isDisposed)
                {
                    return;
                }

                // The worker blocks before its next tick; a tick already running is not
                // interrupted.
                this.pauseSyncEvent.Reset();
            }
        }

        /// <summary>
        /// Resumes <see cref="tickCallback"/> invokations.
        /// </summary>
        public void Resume()
        {
            lock (this.lockObject)
            {
                if (this.isDisposed)
                {
                    return;
                }

                this.pauseSyncEvent.Set();
            }
        }

        /// <summary>
        /// Triggers <see cref="pollingThread"/> termination (without guarantee) and releases unmanaged resources.
        /// </summary>
        public void Stop()
        {
            // A second or later Stop is a no-op.
            if (!this.TriggerStop())
            {
                return;
            }

            // If the worker is still running, or Stop is called from the worker, the events are
            // left to the worker's finally block to dispose.
            if (!this.JoinPollingThread())
            {
                return;
            }

            this.ReleaseResources();
        }

        /// <summary>
        /// Same as Stop, including its timeout behaviour.
        /// </summary>
        public void Dispose()
        {
            this.Stop();
        }

        #region non-API methods

        /// <summary>
        /// Triggers worker thread termination (without guarantee) and releases unmanaged resources.
        /// </summary>
        /// <returns>Returns true if resources could be safely released.</returns>
        private bool TriggerStop()
        {
            lock (this.lockObject)
            {
                // The stop flag is set only once; later calls just log.
                if (this.isStopTriggered)
                {
                    Logger.Info(PollingThreadResources.StopCalled, this.pollingThread.Name);
                    return false;
                }

                this.isStopTriggered = true;

                if (this.isDisposed)
                {
                    Logger.Warn(PollingThreadResources.StopCalledAfterDispose, this.pollingThread.Name);
                    return false;
                }

                // Terminate immediately so threads can exit gracefully.
                this.pauseSyncEvent.Set();
                // Wakes the worker from its initial delay or the interval wait, both of which use
                // this event.
                this.initialSleepSyncEvent.Set();
                return true;
            }
        }

        /// <summary>
        /// Waits until polling thread is stopped.
        /// </summary>
        /// <returns>Returns true if polling thread had been stopped within <see cref="stopJoinTimeout"/> and resources could be safely released, and false otherwise.</returns>
        private bool JoinPollingThread()
        {
            // A thread never started or already finished needs no join.
            if (!this.pollingThread.IsAlive)
            {
                return true;
            }

            // Joining the current thread would deadlock, so it returns false and leaves the
            // release to the finally block.
            if (Thread.CurrentThread == this.pollingThread)
            {
                Logger.Warn(PollingThreadResources.ManagedThreadTryingToStopItself, this.pollingThread.Name);
                return false;
            }

            if (!this.pollingThread.Join(this.stopJoinTimeout))
            {
                // Stop returns even if the worker keeps running.
                Logger.Warn(PollingThreadResources.ManagedThreadDidNotStopInTime, this.pollingThread.Name, (int)this.stopJoinTimeout.TotalMilliseconds);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Releases unmanaged resources.
        /// </summary>
        private void ReleaseResources()
        {
            // Guarded by the lock and the flag, because both Stop and the worker's finally can get
            // here.
            lock (this.lockObject)
            {
                if (this.isDisposed)
                {
                    return;
                }

                // The flag is set before disposing, so Pause and Resume under the lock never use
                // disposed events.
                this.isDisposed = true;
                this.pauseSyncEvent.Dispose();
                this.initialSleepSyncEvent.Dispose();
            }
        }

        /// <summary>
        /// Worker loop: optional delay, then wait while paused, tick, and wait for the interval
        /// until stopped.
        /// </summary>
        private void PollingIteration()
        {
            try
            {
                // delay
                if (this.initialDelay > TimeSpan.Zero && this.initialSleepSyncEvent.WaitOne(this.initialDelay))
                {
                    // The event was set during the delay, so stop was requested.
                    return;
                }

                while (!this.isStopTriggered)
                {
                    // Blocks while paused; TriggerStop sets this event so a paused worker can
                    // exit.
                    this.pauseSyncEvent.WaitOne();
                    // Checked again because stop may be the reason the pause wait ended.
                    if (this.isStopTriggered)
                    {
                        return;
                    }

                    try
                    {
                        // Exceptions from a tick are logged and the loop goes on; only a thread
                        // abort ends it.
                        this.tickCallback();
                    }
                    catch (ThreadAbortException ex)
                    {
                        Logger.Warn("Abort requested by {0}. {1}", this.pollingThread.Name, ex);
                        throw;
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(PollingThreadResources.ManagedThreadExceptionOccured, this.pollingThread.Name, ex);
                    }

                    // The interval wait ends early when stop sets the event.
                    if (this.initialSleepSyncEvent.WaitOne(this.pollingInterval))
                    {
                        // Termination signaled.
                        return;
                    }

                    // Sleep finished without termination signaling - start another iteration.
                }
            }
            finally
            {
                // In case ThreadAbortException or some other unexpected exception was thrown.
                this.ReleaseResources();
            }
        }

        #endregion

        #region fields

        /// <summary>
        /// Event that is manually set when thread is a started or stopped and reset when the thread is paused. The thread isn't allowed to work when this event is reset.
        /// </summary>
        private readonly ManualResetEvent pauseSyncEvent = new ManualResetEvent(true);

        /// <summary>
        /// Event that is manually set when thread termination is required.
        /// This event may be used to immediately terminate thread's sleep when stopping.
        /// </summary>
        private readonly ManualResetEvent initialSleepSyncEvent = new ManualResetEvent(false);

        /// <summary>
        /// Guards started, isDisposed and access to the events; isStopTriggered is also read
        /// without the lock.
        /// </summary>
        private readonly object lockObject = new object();

        /// <summary>
        /// Is the thread was started (wether the thread is alive, is defined by thread controls).
        /// </summary>
        private bool started;

        /// <summary>
        /// Was <see cref="TriggerStop"/> methods called.
        /// </summary>
        private volatile bool isStopTriggered;

        /// <summary>
        /// Are pauseSyncEvent and initialSleepSyncEvent disposed.
        /// </summary>
        private bool isDisposed;

        #endregion
    }
}
