/*
 * Exercises ThreadingUtils with a TinyMessengerHub. WaitForMessageArrive should return true when a
 * message is published after the wait starts, and false when none arrives before its timeout.
 * Defer with a shared key should run only the latest action.
 */
using System;
using System.Threading;
using NUnit.Framework;
using SolleNix.Utils.Orm;
using SolleNix.Utils.Threading;
using TinyMessenger;

namespace Sollenix.Tests.Utils
{
    [TestFixture]
    public class ThreadingTests
    {
        [Test]
        public void WaitForMessageArriveSeesAMessagePublishedLater()
        {
            var hub = new TinyMessengerHub();
            // Delay publishes after 50 ms, so the message lands while WaitForMessageArrive is
            // already waiting.
            ThreadingUtils.Delay(() => hub.Publish(new PreferenceChangedMessage(this, PreferenceChangeType.Updated, "key", 1)), TimeSpan.FromMilliseconds(50));

            Assert.IsTrue(ThreadingUtils.WaitForMessageArrive<PreferenceChangedMessage>(hub, TimeSpan.FromSeconds(5)));
        }

        [Test]
        public void WaitForMessageArriveTimesOutWithoutAMessage()
        {
            var hub = new TinyMessengerHub();
            Assert.IsFalse(ThreadingUtils.WaitForMessageArrive<PreferenceChangedMessage>(hub, TimeSpan.FromMilliseconds(100)));
        }

        [Test]
        public void DeferRunsOnlyTheLastActionOfAKey()
        {
            int value = 0;
            using (var done = new ManualResetEventSlim())
            {
                ThreadingUtils.Defer(() => { value = 1; done.Set(); }, "defer-test", TimeSpan.FromMilliseconds(300));
                ThreadingUtils.Defer(() => { value = 2; done.Set(); }, "defer-test", TimeSpan.FromMilliseconds(50));
                Assert.IsTrue(done.Wait(TimeSpan.FromSeconds(5)));
                // The wait ends once either action runs; sleeping past the first action's 300 ms
                // checks that it never fires later to overwrite the value.
                Thread.Sleep(400);
            }

            Assert.AreEqual(2, value);
        }
    }
}
