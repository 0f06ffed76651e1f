/*
 * Helpers that run actions later on thread-pool threads, debounce repeated calls by key, and block
 * the caller until work, a condition or a hub message arrives. The timer-based helpers each create
 * a one-shot System.Timers.Timer whose Elapsed handler stops and disposes it before calling the
 * action, so the action never runs on the caller's thread. Defer keeps its pending timers in a
 * shared dictionary keyed by string and locks that dictionary, so a newer call replaces an older
 * one with the same key.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Timers;
using TinyMessenger;
using Timer = System.Timers.Timer;
using System.Globalization;

namespace SolleNix.Utils.Threading
{
    public static class ThreadingUtils
    {
        private static readonly List<Timer> TimersToCollect = new List<Timer>();

        public static void Delay(Action action, TimeSpan delay)
        {
            var delayTimer = new Timer(delay.TotalMilliseconds);
            // Elapsed repeats by default because AutoReset is true, so the handler stops the timer
            // first to make the action run only once.
            delayTimer.Elapsed += delegate
                                   {
                                       delayTimer.Stop();
                                       delayTimer.Dispose();
                                       action();
                                   };

            delayTimer.Start();
        }

        /// <summary>
        /// Runs the action once after the delay unless the token is cancelled first.
        /// </summary>
        public static void Delay(Action action, TimeSpan delay, CancellationToken token)
        {
            // If the token is cancelled during the delay, the delay task ends Canceled and
            // OnlyOnRanToCompletion skips the action; passing the token to ContinueWith also
            // cancels a continuation that has not started.
            System.Threading.Tasks.Task.Delay(delay, token).ContinueWith(t => action(), token,
                System.Threading.Tasks.TaskContinuationOptions.OnlyOnRanToCompletion, System.Threading.Tasks.TaskScheduler.Default);
        }

        /// <summary>
        /// Runs the functions on the thread pool and waits for all of them at most the given milliseconds;
        /// true when all finished in time.
        /// </summary>
        public static bool WaitAll(int millisecondsTimeout, params Func<bool>[] functions)
        {
            var tasks = Array.ConvertAll(functions, f => System.Threading.Tasks.Task.Run(f));
            // Returns false on timeout while the unfinished tasks keep running; a function that
            // throws makes WaitAll throw an AggregateException, and the bool results themselves
            // are ignored.
            return System.Threading.Tasks.Task.WaitAll(tasks, millisecondsTimeout);
        }

        private static readonly Dictionary<string, Timer> Defers = new Dictionary<string, Timer>();

        public static void Defer(Action action, string key, TimeSpan delay)
        {
            lock (Defers)
            {
                Timer existingTimer;
                // A pending timer for the key is cancelled, so each call restarts the wait: with a
                // 1 s delay, calls at 0 s and 0.5 s run the action once, at about 1.5 s.
                if (Defers.TryGetValue(key, out existingTimer))
                {
                    existingTimer.Stop();
                    existingTimer.Dispose();
                    Defers.Remove(key);
                }
            }

            var deferTimer = new Timer(delay.TotalMilliseconds);
            Defers.Add(key, deferTimer);
            deferTimer.Elapsed += delegate
                                   {
                                       deferTimer.Stop();
                                       deferTimer.Dispose();
                                       // The entry is removed before the action runs, so a Defer
                                       // call with the same key from inside the action starts a
                                       // fresh timer.
                                       lock (Defers)
                                       {
                                           if (Defers.ContainsKey(key))
                                               Defers.Remove(key);
                                       }
                                       action();
                                   };

            deferTimer.Start();
        }

        public static bool WaitFor(Func<bool> condition, TimeSpan timeout)
        {
            var start = DateTime.UtcNow;
            // The condition is checked at least once, then polled in a tight loop with no pause;
            // the timeout is only tested after a false result, so even a zero timeout gives one
            // check.
            while (!condition())
            {
                if (DateTime.UtcNow.Subtract(start) > timeout)
                    return false;
            }
            return true;
        }

        public static bool WaitForMessageArrive<TMessage>(ITinyMessengerHub hub, TimeSpan timeout)
            where TMessage : class, ITinyMessage
        {
            AutoResetEvent autoResetEvent = new AutoResetEvent(false);
            // Any TMessage published between subscribing and the end of the timeout sets the
            // event, even one published before WaitOne starts.
            hub.Subscribe<TMessage>(message => autoResetEvent.Set());

            return autoResetEvent.WaitOne(timeout);
        }

        public static void SetDefaultCulture(CultureInfo culture)
        {
            // Only the calling thread's cultures change; other threads keep theirs.
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = culture;
        }
    }
}
