namespace SolleNix.Utils.Base.Threading
{
    using System;
    using System.Collections.Concurrent;
    using System.Threading;
    using SolleNix.Utils.Base.Logging;

    /// <summary>
    /// A small pool of background worker threads that run submitted actions in order of
    /// submission; an action that throws is logged and the worker goes on.
    /// </summary>
    public static class FastThreadPool
    {
        private static readonly BlockingCollection<Action> Tasks = new BlockingCollection<Action>();
        private static readonly FastThreadPoolWorkerState[] States = new FastThreadPoolWorkerState[Math.Max(2, Environment.ProcessorCount)];

        static FastThreadPool()
        {
            for (int i = 0; i < States.Length; i++)
            {
                int index = i;
                new Thread(() => Work(index)) { IsBackground = true, Name = "FastThreadPool #" + index }.Start();
            }
        }

        /// <summary>
        /// Queues the action; a free worker runs it.
        /// </summary>
        public static void SubmitTask(Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            Tasks.Add(action);
        }

        private static void Work(int index)
        {
            foreach (var action in Tasks.GetConsumingEnumerable())
            {
                States[index] = FastThreadPoolWorkerState.Working;
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Logger.Error("FastThreadPool task failed: {0}", e);
                }
                finally
                {
                    States[index] = FastThreadPoolWorkerState.Idle;
                }
            }

            States[index] = FastThreadPoolWorkerState.Stopping;
        }
    }
}
