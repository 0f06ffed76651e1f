namespace Sollenix.Tests.Commons
{
    using System;
    using System.Threading;
    using NUnit.Framework;
    using Sollenix.Commons.Utils;

    [TestFixture]
    public class PollingThreadTests
    {
        [Test]
        public void TicksRepeatPastAFailingTickUntilStopped()
        {
            int ticks = 0;
            var thirdTick = new ManualResetEventSlim();
            var polling = new PollingThread(
                () =>
                {
                    if (Interlocked.Increment(ref ticks) == 3)
                    {
                        thirdTick.Set();
                    }

                    throw new InvalidOperationException("tick failed");
                },
                TimeSpan.FromMilliseconds(20),
                TimeSpan.FromSeconds(5),
                TimeSpan.Zero,
                "test-polling");

            polling.Start();
            Assert.IsTrue(thirdTick.Wait(TimeSpan.FromSeconds(5)));
            polling.Stop();
            int afterStop = Volatile.Read(ref ticks);
            Thread.Sleep(100);

            Assert.AreEqual(afterStop, Volatile.Read(ref ticks));
        }

        [Test]
        public void AZeroIntervalIsRefused()
        {
            Assert.Throws<ArgumentOutOfRangeException>(() => new PollingThread(() => { }, TimeSpan.Zero, TimeSpan.FromSeconds(1), TimeSpan.Zero));
        }
    }
}
