/*
 * Tests JobManager scheduling, running on demand, retrying after a failure, and holding back jobs
 * while the internet check reports offline.
 */
using System;
using System.Threading;
using NUnit.Framework;
using Sollenix.Global.Jobs;
using SolleNix.Utils.Jobs;

namespace Sollenix.Tests.Utils
{
    [TestFixture]
    public class JobManagerTests
    {
        [Test]
        public void ScheduledJobRunsWhenDueAndExecuteJobNowRunsItAtOnce()
        {
            var runs = 0;
            using (var ran = new ManualResetEventSlim())
            using (var manager = new JobManager(() => true, true, 20))
            {
                // The period is far longer than the test runs, so only the due run can happen by
                // itself.
                manager.ScheduleJob(new ScheduledJob
                {
                    Name = "job",
                    Action = () => { Interlocked.Increment(ref runs); ran.Set(); },
                    DueTime = 100,
                    Period = 600000
                });

                Assert.IsTrue(ran.Wait(TimeSpan.FromSeconds(5)));
                Assert.AreEqual(1, runs);

                manager.ExecuteJobNow("job");
                // The count is already 2 right after ExecuteJobNow returns, so the run happens
                // within that call.
                Assert.AreEqual(2, runs);
            }
        }

        [Test]
        public void FailedJobIsRetriedAfterItsFailedPeriodAndOfflineJobWaits()
        {
            var attempts = 0;
            var offlineRuns = 0;
            using (var retried = new ManualResetEventSlim())
            using (var manager = new JobManager(() => false, true, 20))
            {
                // CheckInternetAvailability is left unset here, and the test expects this job
                // never to run while offline.
                manager.ScheduleJob(new ScheduledJob
                {
                    Name = "offline",
                    Action = () => Interlocked.Increment(ref offlineRuns),
                    DueTime = 0,
                    Period = 600000
                });
                manager.ScheduleJob(new ScheduledJob
                {
                    Name = "failing",
                    CheckInternetAvailability = false,
                    Action = () =>
                    {
                        // Only the first attempt throws, so the second attempt sets the event.
                        if (Interlocked.Increment(ref attempts) == 1) throw new InvalidOperationException("first run fails");
                        retried.Set();
                    },
                    DueTime = 50,
                    Period = 600000,
                    FailedJobPeriod = 300
                });

                // The retry must come after the 300 failed-job period, well before the regular
                // period.
                Assert.IsTrue(retried.Wait(TimeSpan.FromSeconds(5)));
                Assert.AreEqual(2, attempts);
                Assert.AreEqual(0, offlineRuns);
            }
        }
    }
}
