namespace SolleNix.Utils.Interop
{
    using System;
    using System.Collections.Concurrent;
    using System.Threading;

    /// <summary>
    /// Runs work handed over from native callbacks on one background thread, one item after the
    /// other in the order it came, as a message window's queue does.
    /// </summary>
    public static class InternalWindow
    {
        private static readonly BlockingCollection<Action> Queue = new BlockingCollection<Action>();

        static InternalWindow()
        {
            new Thread(() =>
            {
                foreach (var action in Queue.GetConsumingEnumerable())
                {
                    action();
                }
            })
            { IsBackground = true, Name = "InternalWindow" }.Start();
        }

        /// <summary>
        /// Queues the action, which gets the state, and returns at once. The action must catch
        /// its own exceptions, as an escaping one ends the queue's thread.
        /// </summary>
        public static void InvokeAsynchronously(Action<object> action, object state = null)
        {
            Queue.Add(() => action(state));
        }
    }
}
