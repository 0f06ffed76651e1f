/*
 * Times named code sections by tick count. Start stores Environment.TickCount under a key made of
 * the message and that tick, then returns a scope. Disposing the scope calls Stop with the same
 * key, and Stop logs the elapsed milliseconds through Debug.WriteLine. Durations is static and
 * shared by all callers, and entries stay in it after Stop.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace SolleNix.Utils.Common
{
    public abstract class TimeWatcher
    {
        private class MeasurementScope : IDisposable
        {
            private readonly object _key;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Dispose()
            {
                Stop(_key.ToString());
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal MeasurementScope(string key)
            {
                _key = key;
            }
        }

        public static string BaseInit = "BaseInit";

        public static string SelectWorkingType = nameof(SelectWorkingType);

        private static readonly Dictionary<string, long> Durations = new Dictionary<string, long>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IDisposable Start(string counterKeyMessage)
        {
            var stopwatch = new Stopwatch();
            var tickStart = Environment.TickCount;

            stopwatch.Start();
            var returnedTime = new UIntPtr((uint)tickStart).ToUInt64();

            // Add throws if the same message is started twice within one tick, because the keys
            // would be identical.
            Durations.Add($"{counterKeyMessage} | {tickStart}", (long) returnedTime);
            Debug.WriteLine($"Start {counterKeyMessage}");

            return new MeasurementScope(counterKeyMessage+ " | " + tickStart);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Stop(string counterKeyMessage)
        {
            var nowtick = Environment.TickCount;
            var stopwatch = new Stopwatch();
            // Elapsed time is now minus the stored start, so 1250 - 1000 gives 250 ms. A key that
            // was never started throws KeyNotFoundException.
            var time = (ulong) (nowtick - Durations[counterKeyMessage]);

            Debug.WriteLine("Stop Time {0} spent {1}", counterKeyMessage, time);

            stopwatch.Stop();
        }
    }
}
