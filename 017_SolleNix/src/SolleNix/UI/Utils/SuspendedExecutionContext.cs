/*
 * Keeps one action to run later on the thread pool. ResumeExecution schedules it, and Reset drops
 * it. Every step locks the same object, so the action, the clearing and Reset never overlap, and
 * after one successful run the action is cleared.
 */
namespace Sollenix.UI.Utils
{
    using System;
    using SolleNix.Utils.Base.Threading;
    using Commons.Model.GeneralInterfaces;

    public class SuspendedExecutionContext : IStateful
    {
        private Action m_SuspendedAction;
        private readonly object m_SyncRoot = new object();

        public SuspendedExecutionContext(Action suspendedAction)
        {
            m_SuspendedAction = suspendedAction;
        }

        public void ResumeExecution()
        {
            lock (m_SyncRoot)
            {
                if (m_SuspendedAction == null)
                {
                    return;
                }

                // Only schedules the work. Repeated calls before it runs may queue several tasks,
                // but the later ones find the action already cleared.
                FastThreadPool.SubmitTask(ResumeExecutionInner);
            }
        }

        private void ResumeExecutionInner()
        {
            lock (m_SyncRoot)
            {
                m_SuspendedAction?.Invoke();
                // Runs only if the action did not throw. An exception leaves it set for another
                // resume.
                Reset();
            }
        }

        public void Reset()
        {
            lock (m_SyncRoot)
            {
                m_SuspendedAction = null;
            }
        }
    }
}
