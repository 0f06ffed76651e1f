using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Threading;
using Microsoft.Win32;

namespace SolleNix.Utils.Workaround
{
    public static class WorkaroundUtils
    {
        private static DateTime LastWorkingSetResizeDate;
        private static Timer WorkingSetResizeTimer;

        /// <summary>
        /// Handles most common cases of huge memory consumption
        /// </summary>
        public static void ApplySystemWorkaroundsAsync()
        {
            // Each step has its own try so that one failure does not skip the other; the method
            // returns before either finishes.
            Task.Factory.StartNew(() =>
                                      {
                                          try
                                          {
                                              // illegal request leads to cryptic exceptions in futures, disabling this option
                                              SetHandleDispatcherRequestProcessingFailure();
                                          }
                                          catch (Exception)
                                          {
                                              //unable to set value, go on
                                          }

                                          try
                                          {
                                              SetSecurityProtocol();
                                          }
                                          catch //unable to set value, go on
                                          {
                                          }
                                      });
        }

        /// <summary>
        /// Microsoft reported a framework bug when a wrong opcode passed to dispathcher leads to requestedResource==null and exception is thrown.
        /// This bug is not yet fixed, so by default this is handled as fatal error and kills application. If we don't want to wait for new .net framework
        /// to be released with this bug fix, we can temporary switch it off before the details are announced by Microsoft
        /// </summary>
        public static void SetHandleDispatcherRequestProcessingFailure()
        {
            //initialize subkey if needs. do nothnig if unable to create subkey
            var subKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\.NETFramework", true);
            if (subKey == null)
                return;

            //apply new value. do nothing if unable to create value
            subKey.SetValue("HandleDispatcherRequestProcessingFailure", 0);
        }

        private static void SetOutOfProcSTAProviderExpirationTimeout()
        {
            // initialize subkey if needs. do nothnig if unable to create subkey
            var subKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v3.5", true);
            if (subKey == null)
                return;

            // apply new value. do nothing if unable to create value
            subKey.SetValue("OutOfProcSTAProviderExpirationTimeout", 2147483647); // magic number is limit value for this parameter
        }

        /// <summary>
        /// Schedules working set resize in specified interval
        /// Useful to workaround .NET CLR bug
        /// </summary>
        public static void ScheduleWorkingSetResize()
        {
            // Only one timer is ever created per process; later calls return without rescheduling.
            if (WorkingSetResizeTimer != null)
                return;

            // The first call has LastWorkingSetResizeDate at its default, so the difference is
            // huge and the timeout clamps to zero, firing at once.
            var adjustTimeout =
                (TimeSpan.FromHours(1) - (DateTime.Now - LastWorkingSetResizeDate)).TotalMilliseconds; // we need to adjust timeout so there will be only 1 Timer for all application instances
            if (adjustTimeout < 0)
                adjustTimeout = 0;

            // Both values are cast to int; one hour is 3,600,000 ms, well within range.
            WorkingSetResizeTimer = new Timer(HandleWorkingSetResizeTimer, null,
                (int)adjustTimeout,
                (int)TimeSpan.FromHours(1).TotalMilliseconds);
        }

        public static void SetSecurityProtocol()
        {
            try
            {
                // This replaces the whole protocol set, so any protocol not listed, including the
                // previous defaults, is turned off.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            catch { } // just ignore - if we can't do anything, so let it be = /
        }

        private static void HandleWorkingSetResizeTimer(object state)
        {
            // Recorded before the resize so a rescheduled timer waits out the rest of the hour
            // from this tick.
            LastWorkingSetResizeDate = DateTime.Now;
            DoWorkingSetResize();
        }

        private static void DoWorkingSetResize()
        {
            // LongRunning keeps the ten iterations, with their 500 ms sleeps (about five seconds
            // in total), off the shared thread pool.
            Task.Factory.StartNew(() =>
                                      {
                                          // do this 10 times with timeouts between calls ad framework does
                                          for (var i = 0; i < 10; i++)
                                          {
                                              try
                                              {
                                                  // Failures here are swallowed separately so the
                                                  // collection below still runs.
                                                  SetOutOfProcSTAProviderExpirationTimeout();  //.NET 3.5 bug workaround
                                              }
                                              catch (Exception)
                                              {
                                                  // do nothing
                                              }

                                              try
                                              {
                                                  // Finalizers run between two collection points, so
                                                  // objects they release can be reclaimed by the next
                                                  // iteration.
                                                  GC.Collect();
                                                  GC.WaitForPendingFinalizers();
                                                  Thread.Sleep(500); // prevents huge CPU loads, too

                                                  SetProcessWorkingSetSize();
                                              }
                                              catch (Exception)
                                              {
                                                  // do nothing
                                              }
                                          }
                                      }, TaskCreationOptions.LongRunning);
        }

        private static void SetProcessWorkingSetSize()
        {
            using (var currentProcess = Process.GetCurrentProcess())
            {
                // Assigning the current value back is the whole purpose; the resize itself comes
                // from the set call, not from changing the size.
                currentProcess.MaxWorkingSet = currentProcess.MaxWorkingSet;
            }
        }

        /// <summary>
        /// Replaces ~ to ~~, because some methods throws exception with ~ symbol in URL
        /// </summary>
        public static string ReplaceTildeWithTildeOperator(string originalStringWithTilde)
        {
            // Example: "a~1b" becomes "a~~1b" after the first Replace, then "a~1~1b" after the
            // second. Throws if the input is null.
            return originalStringWithTilde.Replace("~", "~~").Replace("~~1", "~1~1");
        }

        public static CultureInfo GetAppropriateCultureInfoForCurrentCalendar()
        {
            var supportedCulture = CultureInfo.CreateSpecificCulture("en-US");
            var specificCulture = CultureInfo.CurrentCulture;

            // Falls back to en-US when no current culture or calendar is available.
            if (specificCulture == null || specificCulture.Calendar == null) return supportedCulture;

            // Calendars are compared by their ToString text, which is the type name, so two
            // instances of the same calendar type count as a match.
            var isCalendarSupported = specificCulture.OptionalCalendars.Any(calendar => specificCulture.Calendar.ToString() == calendar.ToString());

            return isCalendarSupported ? specificCulture : supportedCulture;
        }
    }
}
