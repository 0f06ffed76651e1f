/*
 * Debounces actions by key: each Throttle call replaces any pending timer for that key, so the
 * action runs once, the delay after the last call. One static lock guards the shared timer
 * dictionary and also wraps each action's run, so actions for different keys never run at the same
 * time.
 */
using System;
using System.Collections.Generic;
using System.Timers;

namespace SolleNix.Utils.Threading
{
    public abstract class ThrottleEvent
    {
        private static readonly Object _changeBasicDnsNameLockObject = new Object();

        private static readonly Dictionary<string, Timer> _throttleTimers = new Dictionary<string, Timer>();

        public static void Throttle(string key, Action action, TimeSpan delay)
        {
            lock (_changeBasicDnsNameLockObject)
            {
                if (_throttleTimers.ContainsKey(key))
                {
                    // Disposing the timer stops it, so the replaced action is dropped.
                    _throttleTimers[key].Dispose();
                    _throttleTimers.Remove(key);
                }

                var throtteTimer = new Timer(delay.TotalMilliseconds);
                _throttleTimers.Add(key, throtteTimer);
                throtteTimer.Elapsed += delegate(Object sender, ElapsedEventArgs args)
                                        {
                                            lock (_changeBasicDnsNameLockObject)
                                            {
                                                throtteTimer.Stop();
                                                throtteTimer.Dispose();

                                                if (_throttleTimers.ContainsKey(key))
                                                    _throttleTimers.Remove(key);

                                                // The action runs while the lock is held; Monitor
                                                // locks are reentrant, so the action can call
                                                // Throttle itself.
                                                action();
                                            }
                                        };

                throtteTimer.Start();
            }
        }
    }
}
