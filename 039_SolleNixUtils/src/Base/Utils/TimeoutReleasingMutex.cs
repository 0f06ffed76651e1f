namespace SolleNix.Utils.Base.Utils
{
    using System;
    using System.Threading;

    /// <summary>
    /// Holds a named system mutex (the service's upgrade mutex, which other processes look for) until Release is
    /// called or the timeout passes, whichever comes first. A mutex belongs to the thread that took it, so one
    /// thread of its own takes it, waits and gives it back.
    /// </summary>
    public sealed class TimeoutReleasingMutex
    {
        private readonly ManualResetEvent releaseEvent = new ManualResetEvent(false);

        /// <summary>
        /// Returns once the mutex is held, or once the timeout passed without getting it.
        /// </summary>
        public TimeoutReleasingMutex(string name, TimeSpan timeout)
        {
            using (var acquired = new ManualResetEvent(false))
            {
                var thread = new Thread(() =>
                {
                    using (var mutex = new Mutex(false, name))
                    {
                        bool owned;
                        try
                        {
                            owned = mutex.WaitOne(timeout);
                        }
                        catch (AbandonedMutexException)
                        {
                            owned = true;
                        }

                        acquired.Set();
                        if (owned)
                        {
                            releaseEvent.WaitOne(timeout);
                            mutex.ReleaseMutex();
                        }
                    }
                }) { IsBackground = true, Name = name };
                thread.Start();
                acquired.WaitOne();
            }
        }

        public void Release()
        {
            releaseEvent.Set();
        }
    }
}
