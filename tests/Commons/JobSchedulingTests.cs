using System;
using System.Threading;
using NUnit.Framework;
using Sollenix.Commons.Threading;

namespace Sollenix.Tests.Commons
{
    [TestFixture]
    public class JobSchedulingTests
    {
        [Test]
        public void ScheduledJobRunsOnTheManagersTimer()
        {
            using (var ran = new ManualResetEventSlim())
            using (var manager = new JobManager(50))
            {
                manager.ScheduleJob("job", () => ran.Set(), 200, 60000);
                Assert.IsTrue(ran.Wait(TimeSpan.FromSeconds(5)));
            }
        }

        [Test]
        public void TriggerGivesFirstPeriodMultipleAfterNowAndStopsOnMinusOne()
        {
            DateTime start = DateTime.Now.AddMilliseconds(-150500);
            var trigger = new SimpleJobTrigger(start, 0, 60000, -1);

            Assert.AreEqual(start.AddMilliseconds(180000), trigger.GetNext(true));
            Assert.AreEqual(DateTime.MaxValue, trigger.GetNext(false));

            trigger.ChangeExecutingPeriod(100000);
            Assert.AreEqual(start.AddMilliseconds(200000), trigger.GetNext(true));
        }

        [Test]
        public void DispatcherRunsQueuedWorkOnItsOwnThread()
        {
            Dispatcher dispatcher = Dispatcher.Instance;
            Assert.IsFalse(dispatcher.CheckAccess());
            Assert.IsTrue(dispatcher.InvokeFunc(() => dispatcher.CheckAccess()));
            Assert.AreEqual(5, dispatcher.InvokeFunc((int a, int b) => a + b, 2, 3));
        }
    }
}
