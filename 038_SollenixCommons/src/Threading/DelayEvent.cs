/*
 * Runs an action once after a quiet period. Each Delay call restarts a one-shot timer, so only the
 * last call's timeout counts. The action then runs on a thread-pool thread, and any exception it
 * throws is logged.
 */
using System;
using System.Threading;
using Sollenix.Commons.Lang;

namespace Sollenix.Commons.Threading
{
    public class DelayEvent : IDisposable
    {
        #region Public methods

        public DelayEvent(Action action)
        {
            m_ActionToDelay = action;
            // The timer is created without a due time, so nothing runs until Delay is called.
            m_Timer = new Timer(Callback);
        }

        #endregion

        #region Public methods

        public void Dispose()
        {
            lock (m_SyncRoot)
            {
                m_Timer.Dispose();
            }
        }

        public void Delay(int timeout)
        {
            lock (m_SyncRoot)
            {
                m_Timer.Change(timeout, Timeout.Infinite);
            }
        }

        #endregion

        #region Private methods

        private void Callback(object state)
        {
            try
            {
                m_ActionToDelay();
            }
            catch (Exception ex)
            {
                Logger.Error("Error invoking delayed action: {0}", ex);
            }
        }

        #endregion

        #region Private fileds

        private readonly Action m_ActionToDelay;

        private readonly object m_SyncRoot = new object();

        private readonly Timer m_Timer;

        #endregion
    }
}
